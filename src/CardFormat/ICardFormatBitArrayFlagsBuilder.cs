/*
 * Builds the set of format flags for a card from its format-character string.
 */
namespace CardDatabase.DataAccess.CardFormat
{
    public interface ICardFormatBitArrayFlagsBuilder
    {
        ICardFormatFlags Build(string cardFormatString);
    }
}
