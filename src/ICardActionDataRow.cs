namespace CardDatabase.DataAccess
{
    /// <summary>
    /// One attack of a card, with its values read from the parent card.
    /// </summary>
    public interface ICardActionDataRow
    {
        string CardID { get; }
        ICardDataRow ParentCard { get; }
        int ActionIndex { get; }
        int ActionId { get; }
        string Name { get; }
        string RichTextName { get; }
        string Text { get; }
        string RichTextText { get; }
        string Cost { get; }
        string Damage { get; }
        int Type { get; }
    }
}
