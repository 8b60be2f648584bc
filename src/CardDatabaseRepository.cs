/*
 * Loads every card data table once at construction and indexes its rows four ways: by card ID, in
 * chronological order, grouped under a reference card ID with variants sorted by
 * CardVariantComparer, and grouped by archetype ID. The archetype lists are filled by walking the
 * chronologically sorted set, so each list is in chronological order. The first entry of each
 * list, returned by GetLogicSourceOf and GetAllLogicSources, is therefore the earliest card of
 * that archetype. Lookups by card ID lowercase the input. Variant and archetype lookups fall back
 * to treating the given ID as a reference ID when no card carries it.
 */
using CardDatabase.DataAccess.Comparers;
using System.Collections.Generic;
using System.Linq;

namespace CardDatabase.DataAccess
{
    public class CardDatabaseRepository : ICardDatabaseRepository
    {
        private readonly ICardDataTablesProvider _cardDataTablesProvider;
        private readonly Dictionary<string, ICardDataRow> _cardIdToCardDataRowMappings;
        /// <summary>
        /// Ordered by CardDataRowChronologicalComparer. A row the comparer ranks equal to one
        /// already present is not added.
        /// </summary>
        private readonly SortedSet<ICardDataRow> _cachedChronologicallyOrderedCards;
        private readonly Dictionary<string, SortedList<CardDataRow, CardDataRow>> _referenceCardIdToCardVariantsMappings;
        private readonly Dictionary<int, List<CardDataRow>> _archetypeIdToOrderedArchetypesMappings;

        private readonly CardVariantComparer _cardVariantComparer = new CardVariantComparer();

        public static CardDatabaseRepository CreateDefault(string pathToCardDataTableFiles, IRarityManifest rarityManifest)
        {
            ICardDataTablesProvider cardDataTablesProvider = new EnglishNonSplitBytesFilesCardDataTablesProvider(pathToCardDataTableFiles, rarityManifest);
            return new CardDatabaseRepository(cardDataTablesProvider);
        }

        public CardDatabaseRepository(ICardDataTablesProvider cardDataTablesProvider)
        {
            this._cardDataTablesProvider = cardDataTablesProvider;
            this._cachedChronologicallyOrderedCards = new SortedSet<ICardDataRow>(
                new Comparers.CardDataRowChronologicalComparer(
                    new Comparers.SnapshotSortOrderProvider()
                ));
            this._cardIdToCardDataRowMappings = new Dictionary<string, ICardDataRow>();
            this._referenceCardIdToCardVariantsMappings = new Dictionary<string, SortedList<CardDataRow, CardDataRow>>();
            this._archetypeIdToOrderedArchetypesMappings = new Dictionary<int, List<CardDataRow>>();

            var dataTables = this._cardDataTablesProvider.GetCardDataTables();
            foreach (var dataTable in dataTables)
            {                
                foreach (var cardDataRow in dataTable.Rows)
                {
                    // The cardDataRow.CardID is unique to each variant of a card.
                    var cardDataRowId = cardDataRow.CardID;
                    this._cachedChronologicallyOrderedCards.Add(cardDataRow);
                    // Dictionary.Add throws if the same card ID appears in more than one table, so
                    // IDs must be unique across all tables, not only within one.
                    this._cardIdToCardDataRowMappings.Add(cardDataRowId, cardDataRow);

                    // After this loop, a mapping between every card's reference cardId {0} and every variant of that card sorted by variant type {1} will exist.
                    var referenceCardID = GetReferenceCardID(cardDataRow);
                    // A standard card is grouped under its own ID, so the standard card and its
                    // variants share one key.
                    this.AddCardVariant(referenceCardID, cardDataRow);
                }
            }

            // Variants of a card share the same archetype, so GetCardsSharingArchetype contains all variants of a card, instead of just the standard.
            foreach (CardDataRow cardDataRow in this._cachedChronologicallyOrderedCards)
            {
                // This pass must follow the first loop because it iterates the fully sorted set.
                // Building the archetype lists inside the first loop would order them by table
                // order instead.
                this.AddCardArchetype(cardDataRow);
            }
        }

        public IEnumerable<ICardDataRow> GetAllCardRowsInChronologicalOrder()
        {
            return this._cachedChronologicallyOrderedCards;
        }

        public ICardDataRow GetCardDataRow(string cardID)
        {
            // Keys are stored as given, so this lookup only finds IDs that are stored in
            // lowercase.
            cardID = cardID.ToLower();

            if (!this._cardIdToCardDataRowMappings.TryGetValue(cardID, out var cardRow))
            {
                throw new KeyNotFoundException($"Could not find card ID {cardID} in the Card Database Repository.");
            }

            return cardRow;
        }

        public bool TryGetCardDataRow(string cardID, out ICardDataRow cardDataRow)
        {
            return this._cardIdToCardDataRowMappings.TryGetValue(cardID.ToLower(), out cardDataRow);
        }

        public IEnumerable<ICardDataRow> GetCardVariants(string cardID)
        {
            string cardVariantReferenceCardID;
            // When the ID names a card, its reference ID is derived. Otherwise the input is taken
            // as a reference ID as given, and an unknown one makes the indexer below throw
            // KeyNotFoundException.
            if (this.TryGetCardDataRow(cardID, out var cardDataRow))
            {
                cardVariantReferenceCardID = this.GetReferenceCardID(cardDataRow);
            }
            else
            {
                cardVariantReferenceCardID = cardID;
            }
            return this._referenceCardIdToCardVariantsMappings[cardVariantReferenceCardID].Values;
        }

        public bool TryGetCardVariants(string cardId, out IEnumerable<ICardDataRow> cardVariantRows)
        {
            // Unlike GetCardVariants, this reports an unknown ID by returning false instead of
            // throwing.
            if (this.TryGetCardDataRow(cardId, out _))
            {
                cardVariantRows = this.GetCardVariants(cardId);
                return true;
            }
            else if (this._referenceCardIdToCardVariantsMappings.TryGetValue(cardId, out var results))
            {
                cardVariantRows = results.Values;
                return true;
            }
            else
            {
                cardVariantRows = null;
                return false;
            }
        }

        public IEnumerable<ICardDataRow> GetCardsSharingArchetype(string cardID)
        {
            if (this.TryGetCardDataRow(cardID, out var cardRow))
            {                
                var archetypeId = cardRow.ArchetypeID;
                if (!this._archetypeIdToOrderedArchetypesMappings.TryGetValue(archetypeId, out var archetypeLookupResult))
                {
                    throw new KeyNotFoundException($"Could not find an ordered archetypes entry for archetype ID {archetypeId} (cardID: {cardID}).");
                }
                return archetypeLookupResult;
            }
            else if (this._referenceCardIdToCardVariantsMappings.TryGetValue(cardID, out var variants))
            {
                // Takes the archetype of the first variant in CardVariantComparer order.
                return this._archetypeIdToOrderedArchetypesMappings[variants.First().Value.ArchetypeID];
            }
            else throw new KeyNotFoundException($"Could not find cards sharing an archtype with {cardID} (or its variants, if only non-Standard variants exist.)");
        }

        public IEnumerable<ICardDataRow> GetCardsSharingArchetype(ICardDataRow cardDataRow)
        {
            // The indexer throws KeyNotFoundException when the row's archetype was never indexed,
            // for example for a row not loaded by this repository.
            return this._archetypeIdToOrderedArchetypesMappings[cardDataRow.ArchetypeID];
        }

        public IEnumerable<ICardDataRow> GetAllLogicSources()
        {
            foreach (var cardArchetypes in this._archetypeIdToOrderedArchetypesMappings)
            {
                // Each list is non-empty because AddCardArchetype creates a list only while adding
                // a row to it, so First never throws here.
                yield return cardArchetypes.Value.First();
            }
        }
      
        /// <summary>
        /// Non-standard variants derive their reference ID from the second and third
        /// underscore-separated parts of LongFormID, so that field needs at least three parts.
        /// </summary>
        public string GetReferenceCardID(ICardDataRow cardDataRow)
        {
            if (cardDataRow.CardVariant == CardVariant.Standard)
            {
                return cardDataRow.CardID;
            }
            else
            {
                var split = cardDataRow.LongFormID.Split('_');
                // Example: "longFormID" == { 1_5385, 5385_2, jp } -> { 5385_2 }
                // Example: "longFormID" == { 1_168099, 168099_3, final } -> { 168099_3 }
                return split[1] + "_" + split[2];
            }
        }         

        /// <summary>
        /// SortedList.Add throws ArgumentException when CardVariantComparer ranks the new row equal
        /// to one already stored under the same reference ID.
        /// </summary>
        private void AddCardVariant(string referenceCardId, CardDataRow cardDataRow)
        {
            if (!this._referenceCardIdToCardVariantsMappings.ContainsKey(referenceCardId))
            {
                this._referenceCardIdToCardVariantsMappings.Add(referenceCardId, new SortedList<CardDataRow, CardDataRow>(this._cardVariantComparer));
            }
            this._referenceCardIdToCardVariantsMappings[referenceCardId].Add(cardDataRow, cardDataRow);
        }        

        private void AddCardArchetype(CardDataRow cardDataRow)
        {
            var archetypeId = cardDataRow.ArchetypeID;
            if (!this._archetypeIdToOrderedArchetypesMappings.ContainsKey(archetypeId))
            {
                this._archetypeIdToOrderedArchetypesMappings.Add(archetypeId, new List<CardDataRow>());
            }
            this._archetypeIdToOrderedArchetypesMappings[archetypeId].Add(cardDataRow);                      
        }

        public ICardDataRow GetLogicSourceOf(ICardDataRow cardDataRow)
        {
            // Follows the same earliest-card rule as GetAllLogicSources and throws
            // KeyNotFoundException for an archetype ID that was never indexed.
            return this._archetypeIdToOrderedArchetypesMappings[cardDataRow.ArchetypeID].First();
        }
    }
}
