namespace CardDatabase.DataAccess.Utilities
{
    /// <summary>
    /// Names one attack of a card; the library's caller supplies it.
    /// </summary>
    public interface IAttackHashValueSource
    {
        string CardId { get; }
        int AttackIndex { get; }
    }
}
