namespace CardDatabase.DataAccess
{
    /// <summary>
    /// Card kind held in the byte "category" column; it replaces GeneralCardType.
    /// </summary>
    public enum CardCategory : byte
    {
        Pokemon,
        Trainer,
        Energy,
    }
}
