/*
 * Read access to the loaded cards: every card in release order, single cards by ID, a card's
 * printing variants, cards sharing its archetype, and the logic-source and reference-ID mappings.
 * Lookups by ID also come in a Try form.
 */
using System.Collections.Generic;

namespace CardDatabase.DataAccess
{
    public interface ICardDatabaseRepository
    {
        IEnumerable<ICardDataRow> GetAllCardRowsInChronologicalOrder();
        ICardDataRow GetCardDataRow(string cardID);
        bool TryGetCardDataRow(string cardID, out ICardDataRow cardDataRow);
        IEnumerable<ICardDataRow> GetCardVariants(string cardID);
        bool TryGetCardVariants(string cardId, out IEnumerable<ICardDataRow> cardVariantRows);
        IEnumerable<ICardDataRow> GetCardsSharingArchetype(string cardID);
        IEnumerable<ICardDataRow> GetCardsSharingArchetype(ICardDataRow cardDataRow);
        IEnumerable<ICardDataRow> GetAllLogicSources();
        string GetReferenceCardID(ICardDataRow cardDataRow);
        ICardDataRow GetLogicSourceOf(ICardDataRow cardDataRow);
    }
}
