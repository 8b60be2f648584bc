namespace CardDatabase.DataAccess
{
    /// <summary>
    /// Card lookup by ID across the set tables; gives null when no table holds the card's set.
    /// </summary>
    public interface IQueryableCardDatabase
    {
        CardDataRow GetCardById(string cardId);
    }
}
