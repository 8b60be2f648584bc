/*
 * Groups a card's identity, set and variant fields, its battle fields and per-slot attack
 * accessors; GetDeprecatedSourceDataRow still hands out the underlying DataRow.
 */
using System.Data;
using CardDatabase.DataAccess.CardFormat;

namespace CardDatabase.DataAccess
{
    /// <summary>
    /// A card's data as the repositories, comparers, notes builder, archetype generator and attack
    /// rows read it.
    /// </summary>
    public interface ICardDataRow
    {
        string CardID { get; }
        string LongFormID { get; }
        CardSet CardSet { get; }
        /// <summary>
        /// The tests expect a letter suffix to be dropped, so "078a" reads as 78.
        /// </summary>
        int CardNumber { get; }
        CardVariant CardVariant { get; }
        bool IsParallelHolo { get; }
        ParallelHoloVariant ParallelHoloVariant { get; }
        string VariantSuffix { get; }
        int ArchetypeID { get; }
        string ReleaseDate { get; }
        string RegulationsSymbol { get; }

        string EnglishCardName { get; }
        int HP { get; }
        string CardTyping { get; }
        string CardFormatString { get; }
        ICardFormatFlags CardFormatFlags { get; }
        string EvolvesFrom { get; }
        string EvolvesInto { get; }
        string BaseEvolution { get; }
        string WeaknessType { get; }
        /// <summary>
        /// The tests expect "×2" to read as 2, a resistance of "-30" as 30, and 0 when the column
        /// is empty.
        /// </summary>
        int WeaknessAmount { get; }
        string ResistanceType { get; }
        int ResistanceAmount { get; }
        int RetreatCost { get; }
        /// <summary>
        /// The tests expect 0 for Items and basic Energy, 1 for a plain Basic, 2 for ex and 3 for
        /// VMAX; Robo Substitute, an Item-Pokemon, gives 0.
        /// </summary>
        int CalculatePrizeCardValue();

        /// <summary>
        /// actionIndex is the zero-based attack slot; in the tests, slot 2 is filled from columns
        /// such as "EN Attack Text 3" and "attackID2".
        /// </summary>
        string GetEnglishActionName(int actionIndex);
        string GetEnglishActionText(int actionIndex);
        string GetLocalizedActionName(int actionIndex, string languageCode);
        string GetLocalizedActionText(int actionIndex, string languageCode);
        string GetLocalizedRichTextActionName(int actionIndex, string languageCode);
        string GetLocalizedRichTextActionText(int actionIndex, string languageCode);
        string GetActionCost(int actionIndex);
        string GetActionDamage(int actionIndex);
        int GetActionID(int actionIndex);
        int GetActionType(int actionIndex);

        DataRow GetDeprecatedSourceDataRow();
    }
}
