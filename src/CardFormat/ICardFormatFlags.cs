namespace CardDatabase.DataAccess.CardFormat
{
    /// <summary>
    /// The set of formats a card carries.
    /// </summary>
    public interface ICardFormatFlags
    {
        bool HasFlag(FormatFlag formatFlag);
        bool HasExactlyOneOf(FormatFlag[] formatFlags, out FormatFlag matchingFlag);
    }
}
