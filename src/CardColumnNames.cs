/*
 * Names the columns of the card data table, composing English-prefixed names from the "EN" code
 * and building per-action and per-language names through helper methods. Most action columns share
 * one numbering rule in GetLocalizedColumnName: the first action, index 0, has no number, and
 * later ones carry the index plus one.
 */
namespace CardDatabase.DataAccess
{
    public static class CardColumnNames
    {
        private const string EnglishLanguageCode = "EN";

        /// <summary>
        /// This is the key column that BytesCardDataTableProvider makes the primary key, so its
        /// values must be unique within a table.
        /// </summary>
        public const string CardID = "cardID";

        public const string OwnedQuantity = "quantity";

        /// <summary>
        /// Constants prefixed with EnglishLanguageCode resolve to names such as "EN Type" and "EN
        /// Card Name". Other languages are reached only through the methods below.
        /// </summary>
        public const string CardEnergyType = EnglishLanguageCode + " Type";

        public const string CardFormat = EnglishLanguageCode + " Format";

        public const string CardNumber = EnglishLanguageCode + " Card #";

        public const string IsUltraBeast = "Ultra Beast?";

        public const string WeaknessType = EnglishLanguageCode + " Weakness Type";

        public const string ResistanceType = EnglishLanguageCode + " Resistance Type";

        public const string RegulationsSymbol = "Regulations symbol";

        public const string ComputerSearchRarityCode = "CompSea Rarity Code";

        public const string DustRarityCode = "Dust Rarity Code";

        public const string LocRarityCode = "Loc Rarity Code";

        public const string ReleaseDate = "Release Date";

        public const string OAReleaseDate = "OA Release Date";

        public const string EnglishCardName = EnglishLanguageCode + " Card Name";

        public const string LocalizedCardName = "LocalizedCardName";

        public const string Variant = "variant";

        public const string WeaknessAmount = "Weakness Amount";

        public const string ResistanceAmount = "Resistance Amount";

        public const string HP = "HP";

        public const string EvolvesFrom = EnglishLanguageCode + " Evolves From";

        public const string BaseEvolution = "baseEvolution";

        public const string RetreatCost = "Retreat";

        public const string ArchetypeID = "archetypeID";

        public const string EvolvesInto = "evolvesInto";

        public const string LongFormID = "longFormID";

        public const string Category = "category";

        public const string GroupID = "Group ID";

        public const string Craftable = "Craftable";

        public const string ExpansionDenominator = EnglishLanguageCode + " Expansion Denominator";

        public const string FoilEffect = "Foil Effect";

        public const string FoilMask = "Foil Mask";

        public const string DisplayCardNumber = "CompSea Card Number";

        public const string VariantSuffix = "Variant Suffix";

        public const string SetCode = "setCode";

        public const string SeriesCode = "seriesCode";

        public const string SetSuffix = "Set Suffix";

        public const string HiddenUntilOwned = "HiddenUntilOwned";

        public const string CraftableDate = "CraftableDateUnixTime";

        public const string AdditionalSearchText = "extraSearchText";

        /// <summary>
        /// Unlike the other action columns, this one numbers by the raw index, so index 0 gives
        /// "attackID0" while ActionType(0) gives "attackType1".
        /// </summary>
        public static string ActionID(int actionIndex) => $"attackID{actionIndex}";

        public static string ActionType(int actionIndex) => $"attackType{actionIndex + 1}";

        /// <summary>
        /// EnglishActionName(i) equals LocalizedActionName(i, "EN"), since both route through the
        /// same helper.
        /// </summary>
        public static string EnglishActionName(int actionIndex) => GetLocalizedActionNameColumnName(EnglishLanguageCode, actionIndex);

        /// <summary>
        /// For languageCode "EN" this yields the same name as EnglishCardName.
        /// </summary>
        public static string LocalizedCardNameForLanguage(string languageCode) => $"{languageCode} Card Name";

        public static string LocalizedActionName(int actionIndex, string languageCode) => GetLocalizedActionNameColumnName(languageCode, actionIndex);

        /// <summary>
        /// Cost is always read from the English-prefixed column, whatever the language. For
        /// example, ActionCost(1) gives "EN Cost 2".
        /// </summary>
        public static string ActionCost(int actionIndex) => GetLocalizedColumnName(EnglishLanguageCode, "Cost", actionIndex);

        public static string EnglishActionText(int actionIndex) => GetLocalizedActionTextColumnName(EnglishLanguageCode, actionIndex);

        public static string LocalizedActionText(int actionIndex, string languageCode) => GetLocalizedActionTextColumnName(languageCode, actionIndex);

        /// <summary>
        /// Damage columns carry no language prefix but follow the same numbering: index 0 gives
        /// "Damage" and index 2 gives "Damage 3".
        /// </summary>
        public static string ActionDamage(int actionIndex)
        {
            if (actionIndex == 0)
            {
                return "Damage";
            }
            else
            {
                return $"Damage {actionIndex + 1}";
            }
        }

        /// <summary>
        /// Name and text columns differ only in the common part passed to GetLocalizedColumnName.
        /// </summary>
        private static string GetLocalizedActionNameColumnName(string languageCode, int actionIndex) => 
            GetLocalizedColumnName(languageCode, "Attack Name", actionIndex);

        private static string GetLocalizedActionTextColumnName(string languageCode, int actionIndex) => 
            GetLocalizedColumnName(languageCode, "Attack Text", actionIndex);

        /// <summary>
        /// For example, languageCode "FR" with commonPart "Attack Text" gives "FR Attack Text" at
        /// index 0 and "FR Attack Text 2" at index 1.
        /// </summary>
        private static string GetLocalizedColumnName(string languageCode, string commonPart, int actionIndex)
        {
            if (actionIndex == 0)
            {
                return $"{languageCode} {commonPart}";
            }
            else
            {
                return $"{languageCode} {commonPart} {actionIndex + 1}";
            }
        }
    }
}
