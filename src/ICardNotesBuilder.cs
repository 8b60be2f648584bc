/*
 * Builds the full and the condensed text notes for a card.
 */
namespace CardDatabase.DataAccess
{
    public interface ICardNotesBuilder
    {
        string BuildNotes(ICardDataRow cardDataRow);
        string BuildCondensedNotes(ICardDataRow cardDataRow);
    }
}
