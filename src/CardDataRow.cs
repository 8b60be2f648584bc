using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using CardDatabase.DataAccess.CardFormat;

namespace CardDatabase.DataAccess
{
    /// <summary>
    /// A wrapper around a card data source data row providing access to card property data such as vintage / standard legality, rarity, and set name.
    /// </summary>
    public class CardDataRow : ICardDataRow
    {
        /// <summary>
        /// The lazy "+?" lets the ordinal group take as many characters as it can. For example,
        /// "SV1" splits into "SV" and "1", and "XY10-5" into "XY" and "10-5". With
        /// RegexOptions.IgnoreCase, lowercase IDs match as well.
        /// </summary>
        private const string CardSetRegularExpressionPattern = "^(?<seriesId>GUM|EC|DEBUG|[a-zA-Z]+?)(?<seriesOrdinal>([0-9]*(-5)?[A-Za-z]?|ALT|BSP))$";

        /// <summary>
        /// Normalizer object that provides methods to transform raw card data sent from the DS into a format suitable for display.
        /// </summary>
        static readonly ICardNotesBuilder CardNotesBuilder = new DefaultCardNotesBuilder(null, null);
        static readonly CardDataRowRichTextTransformer RichTextNormalizer = new CardDataRowRichTextTransformer(null);

        /// <summary>
        /// A regex used to parse card inventory set IDs, which consists of <c>{seriesId}{seriesOrdinal}</c>.
        /// </summary>
        static readonly Regex CardSetRegex = new Regex(CardSetRegularExpressionPattern, RegexOptions.IgnoreCase);
        private readonly DataRow sourceDataRow;
        private readonly ICardStageFactory cardStageFactory;
        private readonly Func<DateTimeOffset> timeTravelOffsetRetriever;
        private readonly string languageCode;
        private readonly ICardFormatBitArrayFlagsBuilder cardFormatFlagsBuilder;
        private readonly IFormatFlagsProvider formatFlagsProvider;
        private CardDataRowCacheItem cacheItem;

        /// <summary>
        /// Provider of rarity data which is used to determine client rarity sort order.
        /// </summary>
        private readonly IRarityManifest rarityManifest;

        /// <summary>
        /// The cache item is fetched on first use, keyed by CardID, and then held for the life of
        /// this instance. Every cached property below goes through this method.
        /// </summary>
        private CardDataRowCacheItem GetCacheItem()
        {
            if (cacheItem == null)
            {
                cacheItem = CardDataRowCacheItem.GetValuesCacheItem(CardID);
            }

            return cacheItem;
        }

        public CardDataRow(
            DataRow sourceDataRow,
            string cardSetID,
            IRarityManifest rarityManifest,
            ICardFormatBitArrayFlagsBuilder formatFlagsBuilder = null,
            ICardStageFactory cardStageFactory = null,
            IFormatFlagsProvider formatFlagsProvider = null,
            Func<DateTimeOffset> timeTravelOffsetRetriever = null)
        {
            this.sourceDataRow = sourceDataRow;
            this.cardStageFactory = cardStageFactory;
            // Without an injected clock, Craftable compares against the local current time.
            // Passing a different retriever shifts the moment a card counts as craftable.
            this.timeTravelOffsetRetriever = timeTravelOffsetRetriever ?? (() => DateTimeOffset.Now);
            // This must run before any action lookup, because GetActionInfos uses the language
            // code taken from the table name.
            languageCode = GetLanguageCodeFromSourceDataRow(sourceDataRow);
            CardSetID = cardSetID;
            (string seriesId, string seriesOrdinal) = GetSeriesNameAndOrdinal(CardSetID);
            CardSeriesID = seriesId;
            CardSeriesOrdinal = seriesOrdinal;
            this.rarityManifest = rarityManifest;
            this.cardFormatFlagsBuilder = formatFlagsBuilder ?? CardFormatBitArrayFlagsBuilder.Default;
            this.cardStageFactory = cardStageFactory ?? CardDatabase.DataAccess.CardStageFactory.Default;
            this.formatFlagsProvider = formatFlagsProvider ?? FormatFlagsProvider.Default;
            // Starting with no cache item means the first cached property triggers GetCacheItem's
            // lookup.
            cacheItem = null;
        }

        [Obsolete("Please use Cardset.SetCode instead")]
        public string CardSetID { get; }

        [Obsolete("Please use Cardset.SeriesCode instead")]
        public string CardSeriesID { get; }

        /// <summary>
        /// Cards with numbers greater than their set's expansion denominator are referred to
        /// as "over-numbered cards"; typically, they are "secret rares" and the like.  Some
        /// sets, like Black and White's <c>BCR</c> (Black Collection Reserve), set their
        /// expansion denominator to their maximum card number in order to ensure that
        /// all cards in those cards are included in the complete set.
        /// </summary>
        /// <returns>The expansion denominator (total count in set).</returns>
        public int ExpansionDenominator
        {
            get
            {
                // The value is cached even when it is 0, so a bad denominator is parsed only once.
                if (!GetCacheItem().ExpansionDenominator.HasValue)
                {
                    // Only digits and dots survive, so "/78" becomes "78". A dot is kept, so
                    // "78.0" fails int.TryParse and ends up as 0.
                    string denominatorString = Regex.Replace(sourceDataRow["EN Expansion Denominator"].ToString(), "[^0-9.]", string.Empty);
                    if (!int.TryParse(denominatorString, out int denominator))
                    {
                        // An empty or unparseable denominator becomes 0. As a result,
                        // IsUndernumbered is false for every card with a positive number.
                        denominator = 0;
                    }

                    GetCacheItem().ExpansionDenominator = denominator;
                }

                return GetCacheItem().ExpansionDenominator.Value;
            }
        }

        public bool IsTrainerOwned => CardFormatFlags.HasFlag(formatFlagsProvider.TrainerOwned);

        [Obsolete("Please use Cardset.SetSuffix instead")]
        public string CardSeriesOrdinal { get; }

        /// <summary>
        /// Gets the single letter energy type code for this card if it is an energy
        /// or a pokemon type if it is a pokemon card.  The single letter
        /// energy type codes are: G, R, W, L, P, F, D, M, Y, N, C
        /// </summary>
        /// <example>
        /// For example:
        /// A Darkness-typed Pokemon card returns "D"
        /// A Fighting Enery Card returns "F"
        /// An Item or Species Supporter returns "Item" or "Supporter"
        /// </example>
        public string CardTyping
        {
            get
            {
                // An empty type is never cached, so an empty column is read again on every access.
                if (string.IsNullOrEmpty(GetCacheItem().CardTyping))
                {
                    GetCacheItem().CardTyping = Convert.ToString(sourceDataRow["EN Type"]);
                }

                return GetCacheItem().CardTyping;
            }
        }

        /// <summary>
        /// Gets a three number ID string build from "Expansion Code Number-CardSeriesCardNumber-Denominator" (e.g. SV1-83-78) to determine the unique identifier of a card.
        /// </summary>
        public string CardID => (string)sourceDataRow["cardID"];

        public CardSet CardSet
        {
            get
            {
                if (GetCacheItem().CardSet == null)
                {
                    string seriesCode = (string)sourceDataRow["seriesCode"];
                    string setCode = (string)sourceDataRow["setCode"];
                    string setSuffix = (string)sourceDataRow["Set Suffix"];
                    GetCacheItem().CardSet = new CardSet(seriesCode, setCode, setSuffix);
                }

                return GetCacheItem().CardSet;
            }
        }

        /// <summary>
        /// Gets a string representation of which formats the card is legal in.
        /// For example, <c>STND #AT-BW GLC #VP</c> means that a card is legal in Standard rotation, both unlimited + limited Vintage, GLC and is a VP promo card
        /// </summary>
        public string CardFormatString => (string)sourceDataRow["EN Format"];

        public int OwnedQuantity
        {
            get => (int)sourceDataRow["quantity"];
            // The setter writes straight into the shared DataRow, so other readers of that row see
            // the new quantity.
            set => sourceDataRow["quantity"] = value;
        }

        /// <summary>
        /// Gets the number of the card in its given set
        /// </summary>
        public int CardNumber
        {
            get
            {
                if (!GetCacheItem().CardNumber.HasValue)
                {
                    // Non-digits are stripped, so "083a" becomes 83. An empty result or a value
                    // containing a dot makes Convert.ToInt32 throw a FormatException, and nothing
                    // is cached in that case.
                    GetCacheItem().CardNumber = Convert.ToInt32(Regex.Replace(sourceDataRow["EN Card #"].ToString(), "[^0-9.]", string.Empty));
                }

                return GetCacheItem().CardNumber.Value;
            }
        }

        public bool IsUltraBeast
        {
            get
            {
                if (!GetCacheItem().IsUltraBeast.HasValue)
                {
                    // The answer is cached once, so later changes to CardFormatFlags are not
                    // reflected.
                    if (this.CardFormatFlags.HasFlag(formatFlagsProvider.UltraBeast))
                    {
                        GetCacheItem().IsUltraBeast = true;
                    }
                    else
                    {
                        GetCacheItem().IsUltraBeast = false;
                    }
                }

                return GetCacheItem().IsUltraBeast.Value;
            }
        }

        public bool IsTera
        {
            get
            {
                if (!GetCacheItem().IsTera.HasValue)
                {
                    if (this.CardFormatFlags.HasFlag(formatFlagsProvider.Tera))
                    {
                        GetCacheItem().IsTera = true;
                    }
                    else
                    {
                        GetCacheItem().IsTera = false;
                    }
                }

                return GetCacheItem().IsTera.Value;
            }
        }

        /// <summary>
        /// Gets the weakness type of this card if applicable
        /// </summary>
        public string WeaknessType => (string)sourceDataRow["EN Weakness Type"];

        /// <summary>
        /// Gets the resistance type of this car of applicable
        /// </summary>
        public string ResistanceType => (string)sourceDataRow["EN Resistance Type"];
        public string RegulationsSymbol => (string)sourceDataRow["Regulations symbol"];
        public CardCategory Category => (CardCategory)sourceDataRow["category"];

        [Obsolete("This property is obsolete and will be removed. Instead, use the Category property.")]
        public GeneralCardType GeneralCardType
        {
            get
            {
                if (GetCacheItem().GeneralCardType.HasValue)
                {
                    return GetCacheItem().GeneralCardType.Value;
                }
                else
                {
                    // The energy checks run first, so a card flagged as both energy and trainer is
                    // classed as Energy.
                    if (this.IsBasicEnergy() || IsSpecialEnergy())
                    {
                        GetCacheItem().GeneralCardType = GeneralCardType.Energy;
                    }
                    else if (this.IsTrainerCard())
                    {
                        GetCacheItem().GeneralCardType = GeneralCardType.Trainer;
                    }
                    else
                    {
                        // Anything else is probably a pokemon
                        GetCacheItem().GeneralCardType = GeneralCardType.Pokemon;
                    }

                    return GetCacheItem().GeneralCardType.Value;
                }
            }
        }

        public ICardFormatFlags CardFormatFlags
        {
            get
            {
                // The flags are parsed from CardFormatString only once per cache item. Most
                // flag-based members depend on this value.
                var existingCacheItem = GetCacheItem().CardFormatFlags;
                if (existingCacheItem != null)
                {
                    return existingCacheItem;
                }
                else
                {
                    ICardFormatFlags cardFormatFlags = this.cardFormatFlagsBuilder.Build(this.CardFormatString);
                    GetCacheItem().CardFormatFlags = cardFormatFlags;
                    return cardFormatFlags;
                }
            }
        }

        public CardStage CardStage
        {
            get
            {
                if (GetCacheItem().CardStage == null)
                {
                    // Create may return null. In that case nothing is cached and the factory runs
                    // again on the next access.
                    GetCacheItem().CardStage = cardStageFactory.Create(CardFormatFlags);
                }

                // A null stage falls back to cardStageFactory.None, so callers never receive null.
                return GetCacheItem().CardStage ?? cardStageFactory.None;
            }
        }

        /// <summary>
        /// Sort value scaled within the closed interval [0.0, 1.0):
        /// - 0.0..<0.1 = Standard
        /// - 0.1..<0.2 = Parallel holofoil
        /// - 0.2..<0.3 = Poké Ball parallel holofoil
        /// - 0.3..<0.4 = Master Ball parallel holofoil
        /// - 0.4..<0.5 = Preconstructed deck
        /// - 0.5..<0.6 = Theme deck
        /// - 0.6..<0.7 = Alternate
        /// - 0.7..<0.8 = Yellow A (YPD)
        /// - 0.8..<0.9 = OP
        /// </summary>
        public float VariantSortValue
        {
            get
            {
                float raw;
                // CardVariant is read as flags elsewhere. A value combining several flags matches
                // no case and falls to the default, 0.
                switch (this.CardVariant)
                {
                    case CardVariant.Standard:
                        raw = 0;
                        break;
                    case CardVariant.ParallelHolo:
                        raw = 1;
                        break;
                    case CardVariant.PokeBallParallelHolo:
                        raw = 2;
                        break;
                    case CardVariant.MasterBallParallelHolo:
                        raw = 3;
                        break;
                    case CardVariant.PreconstructedDeck:
                        raw = 4;
                        break;
                    case CardVariant.ThemeDeck:
                        raw = 5;
                        break;
                    case CardVariant.Alternate:
                        raw = 6;
                        break;
                    case CardVariant.YellowA:
                        raw = 7;
                        break;
                    case CardVariant.OP:
                        raw = 8;
                        break;
                    default:
                        raw = 0;
                        break;
                }
                // ex. raw / (9 variants)
                return raw / 9f;
            }
        }

        /// <summary>
        /// Sort value scaled within the range [0, 255), with rarity having precedence over variant.
        /// The given rarity code is used to look up its value in the client rarity sort order; that value,
        /// when added to the value of <see cref="VariantSortValue"/>, results in a sort value in which
        /// the range (255, 256) will never be encountered, allowing clients to use the range [255, 256)
        /// to hard-code unusual rarities (e.g. [255, 256) for promos).
        /// </summary>
        public float RaritySortValue
        {
            get
            {
                if (!GetCacheItem().ClientRaritySortOrder.HasValue)
                {
                    // Only the integer rarity order is cached. The variant part is recomputed from
                    // the row on each call.
                    GetCacheItem().ClientRaritySortOrder = this.GetClientRaritySortOrder();
                }

                // With a rarity order of 200 and a ParallelHolo variant, the result is 200 + 0.111
                // = 200.111. An unknown rarity yields int.MaxValue as a float, so those cards sort
                // last.
                return GetCacheItem().ClientRaritySortOrder.Value + VariantSortValue;
            }
        }

        /// <summary>
        /// Gets the rarity of the card
        /// </summary>
        public Rarity Rarity
        {
            get
            {
                if (GetCacheItem().Rarity == null)
                {
                    string compSeaRarityCode = (string)sourceDataRow["CompSea Rarity Code"];
                    string dustRarityCode = (string)sourceDataRow["Dust Rarity Code"];
                    string localizationRarityCode = (string)sourceDataRow["Loc Rarity Code"];
                    // This looks up the manifest separately rather than reading the cached
                    // ClientRaritySortOrder, so the lookup may run twice.
                    int clientRaritySortOrder = this.GetClientRaritySortOrder();

                    GetCacheItem().Rarity = new Rarity(compSeaRarityCode, dustRarityCode, localizationRarityCode, clientRaritySortOrder);
                }

                return GetCacheItem().Rarity;
            }
        }

        /// <summary>
        /// Gets the cards release date in "yy-mm-dd" format
        /// </summary>
        public string ReleaseDate => Convert.ToString(sourceDataRow["Release Date"]);

        public double OAReleaseDate => Convert.ToDouble(sourceDataRow["OA Release Date"]);

        /// <summary>
        /// Gets the complete series of notions applicable to this card
        /// </summary>
        /// <example>
        /// "ukn" "irs" "dex"
        /// </example>
        public string CardNotes
        {
            get
            {
                // An empty result is not cached, so cards with no notes rebuild them on every
                // access.
                if (string.IsNullOrEmpty(GetCacheItem().CardNotes))
                {
                    GetCacheItem().CardNotes = CardDataRow.CardNotesBuilder.BuildNotes(this);
                }

                return GetCacheItem().CardNotes;
            }
        }

        public string CondensedCardNotes
        {
            get
            {
                // An empty result is not cached, so cards with no condensed notes rebuild them on
                // every access.
                if (string.IsNullOrEmpty(GetCacheItem().CondensedCardNotes))
                {
                    GetCacheItem().CondensedCardNotes = CardDataRow.CardNotesBuilder.BuildCondensedNotes(this);
                }

                return GetCacheItem().CondensedCardNotes;
            }
        }

        /// <summary>
        /// Determines if the current card is a Pokémon card
        /// </summary>
        public bool IsPokemonCard()
        {
            return this.Category == CardCategory.Pokemon;
        }

        /// <summary>
        /// Determines if the current card is a trainer card
        /// </summary>
        public bool IsTrainerCard()
        {
            // ItemPokemon counts as a trainer here, but CalculatePrizeCardValue does not treat it
            // as one.
            return this.CardFormatFlags.HasFlag(formatFlagsProvider.Item)
                || this.CardFormatFlags.HasFlag(formatFlagsProvider.ItemPokemon)
                || this.CardFormatFlags.HasFlag(formatFlagsProvider.Supporter)
                || this.CardFormatFlags.HasFlag(formatFlagsProvider.Tool)
                || this.CardFormatFlags.HasFlag(formatFlagsProvider.Stadium);
        }

        /// <summary>
        /// Determines if the current card is a special energy card
        /// </summary>
        public bool IsSpecialEnergy()
        {
            return this.CardFormatFlags.HasFlag(formatFlagsProvider.SpecialEnergy);
        }

        /// <summary>
        /// Determines if the current card is a basic energy card
        /// </summary>
        public bool IsBasicEnergy()
        {
            return this.CardFormatFlags.HasFlag(formatFlagsProvider.BasicEnergy);
        }

        /// <summary>
        /// Cards with numbers greater than their set's expansion denominator are
        /// considered to be "overnumbered."
        /// </summary>
        public bool IsUndernumbered => this.CardNumber <= this.ExpansionDenominator;

        /// <summary>
        /// As per Pokemon's own inventory tracking guidelines, some cards "count" as parts
        /// of a particular set.  In example, the Mega EX box topper which features Centiskorch
        /// indicates the card's set code as <c>SM3</c>, but features an expansion code and a denominator of 111.
        /// </summary>
        public bool IsPartOfMainSet(string mainSetId, int mainSetExpansionDenominator)
        {
            // All four conditions must hold. Any variant other than Standard, or any overnumbered
            // card, is excluded even when the set code matches. mainSetId must not be null.
            return mainSetId.Equals(this.CardSet.SetCode, StringComparison.OrdinalIgnoreCase)
                && this.ExpansionDenominator == mainSetExpansionDenominator
                && this.IsUndernumbered
                && this.CardVariant == CardVariant.Standard;
        }

        /// <summary>
        /// Gets the English card name (non-localized)
        /// </summary>
        public string EnglishCardName => (string)sourceDataRow["EN Card Name"];

        /// <summary>
        /// Convert.ToString turns a DBNull cell into an empty string instead of throwing.
        /// </summary>
        public string LocalizedCardName => Convert.ToString(sourceDataRow["LocalizedCardName"]);

        /// <summary>
        /// Gets the localized card name encoded with Rainier compact rich text
        /// </summary>
        public string LocalizedRichTextCardName
        {
            get
            {
                // Only null triggers a rebuild, so an empty transformed name stays cached.
                if (GetCacheItem().RichTextEncodedLocalizedCardName == null)
                {
                    GetCacheItem().RichTextEncodedLocalizedCardName = RichTextNormalizer.TransformRainierRichTextForCardName(this.LocalizedCardName, this.CardFormatFlags);
                }

                return GetCacheItem().RichTextEncodedLocalizedCardName;
            }
        }

        public int EnergySortIndex
        {
            get
            {
                if (!GetCacheItem().EnergySortIndex.HasValue)
                {
                    // The card's own type letter wins first. The flag-based fallbacks below only
                    // apply when the type matched none of these letters.
                    switch (this.CardTyping)
                    {
                        case "G":
                            GetCacheItem().EnergySortIndex = 0;
                            break;
                        case "R":
                            GetCacheItem().EnergySortIndex = 1;
                            break;
                        case "W":
                            GetCacheItem().EnergySortIndex = 2;
                            break;
                        case "L":
                            GetCacheItem().EnergySortIndex = 3;
                            break;
                        case "P":
                            GetCacheItem().EnergySortIndex = 4;
                            break;
                        case "F":
                            GetCacheItem().EnergySortIndex = 5;
                            break;
                        case "D":
                            GetCacheItem().EnergySortIndex = 6;
                            break;
                        case "M":
                            GetCacheItem().EnergySortIndex = 7;
                            break;
                        case "Y":
                            GetCacheItem().EnergySortIndex = 8;
                            break;
                        case "N":
                            GetCacheItem().EnergySortIndex = 9;
                            break;
                        case "C":
                            GetCacheItem().EnergySortIndex = 10;
                            break;
                    }
                }

                // Special energy is checked before basic energy, so a card carrying both flags
                // gets 11 and never reaches the name scan.
                if (this.CardFormatFlags.HasFlag(formatFlagsProvider.SpecialEnergy) && !GetCacheItem().EnergySortIndex.HasValue)
                {
                    GetCacheItem().EnergySortIndex = 11;
                }

                if (this.CardFormatFlags.HasFlag(formatFlagsProvider.BasicEnergy) && !GetCacheItem().EnergySortIndex.HasValue)
                {
                    // For basic energy without a type letter, the English name is scanned in the
                    // order G, R, W, L, P, F, D, M, Y, N, C. The first symbol found wins.
                    if (EnglishCardName.Contains("{G}"))
                        GetCacheItem().EnergySortIndex = 0;
                    else if (EnglishCardName.Contains("{R}"))
                        GetCacheItem().EnergySortIndex = 1;
                    else if (EnglishCardName.Contains("{W}"))
                        GetCacheItem().EnergySortIndex = 2;
                    else if (EnglishCardName.Contains("{L}"))
                        GetCacheItem().EnergySortIndex = 3;
                    else if (EnglishCardName.Contains("{P}"))
                        GetCacheItem().EnergySortIndex = 4;
                    else if (EnglishCardName.Contains("{F}"))
                        GetCacheItem().EnergySortIndex = 5;
                    else if (EnglishCardName.Contains("{D}"))
                        GetCacheItem().EnergySortIndex = 6;
                    else if (EnglishCardName.Contains("{M}"))
                        GetCacheItem().EnergySortIndex = 7;
                    else if (EnglishCardName.Contains("{Y}"))
                        GetCacheItem().EnergySortIndex = 8;
                    else if (EnglishCardName.Contains("{N}"))
                        GetCacheItem().EnergySortIndex = 9;
                    else if (EnglishCardName.Contains("{C}"))
                        GetCacheItem().EnergySortIndex = 10;
                }

                // A card with no recognized type, neither energy flag, and no symbol in its name
                // gets -1, which sorts it before index 0.
                return GetCacheItem().EnergySortIndex ?? -1;
            }
        }

        public bool IsParallelHolo
        {
            get
            {
                if (!GetCacheItem().IsParallelHolo.HasValue)
                {
                    // The variant column is treated as a flag set, so any of the three holo flags
                    // makes the card a parallel holo.
                    CardVariant variantVal = (CardVariant)Convert.ToUInt32(sourceDataRow["variant"]);
                    GetCacheItem().IsParallelHolo = variantVal.HasFlag(CardVariant.ParallelHolo) || variantVal.HasFlag(CardVariant.PokeBallParallelHolo) || variantVal.HasFlag(CardVariant.MasterBallParallelHolo);
                }

                return GetCacheItem().IsParallelHolo.Value;
            }
        }

        public ParallelHoloVariant ParallelHoloVariant
        {
            get
            {
                // This is not cached and reads the row on each call. If several holo flags are
                // set, PokeBall takes precedence, then MasterBall, then Regular.
                CardVariant variantVal = (CardVariant)Convert.ToUInt32(sourceDataRow["variant"]);
                if (variantVal.HasFlag(CardVariant.PokeBallParallelHolo))
                {
                    return ParallelHoloVariant.PokeBall;
                }
                else if (variantVal.HasFlag(CardVariant.MasterBallParallelHolo))
                {
                    return ParallelHoloVariant.MasterBall;
                }
                else if (variantVal.HasFlag(CardVariant.ParallelHolo))
                {
                    return ParallelHoloVariant.Regular;
                }

                return ParallelHoloVariant.Unknown;
            }
        }

        public CardVariant CardVariant
        {
            get
            {
                return (CardVariant)Convert.ToUInt32(sourceDataRow["variant"]);
            }
        }

        /// <summary>
        /// Gets the weakness amount in +### format
        /// </summary>
        /// <example>
        /// +10
        /// </example>
        public int WeaknessAmount
        {
            get
            {
                if (!GetCacheItem().WeaknessAmount.HasValue)
                {
                    // The sign is stripped, so "+20" yields 20. The property returns a magnitude,
                    // and Convert.ToString turns DBNull into an empty string.
                    var numericPortion = Regex.Replace(Convert.ToString(sourceDataRow["Weakness Amount"]), "[^0-9.]", string.Empty);
                    // An empty value gives 0. A value that still contains a dot, such as "2.5",
                    // makes Convert.ToInt32 throw a FormatException.
                    var parsedAmount = string.IsNullOrEmpty(numericPortion) ? 0 : Convert.ToInt32(numericPortion);
                    GetCacheItem().WeaknessAmount = parsedAmount;
                }

                return GetCacheItem().WeaknessAmount.Value;
            }
        }

        /// <summary>
        /// Gets the resistance amount in -### format
        /// </summary>
        /// <example>
        /// -10
        /// </example>
        public int ResistanceAmount
        {
            get
            {
                if (!GetCacheItem().ResistanceAmount.HasValue)
                {
                    // The direct cast throws an InvalidCastException on a DBNull cell, unlike the
                    // Convert.ToString used for weakness. "-30" yields 30.
                    var numericPortion = Regex.Replace((string)sourceDataRow["Resistance Amount"], "[^0-9.]", string.Empty);
                    var parsedAmount = string.IsNullOrEmpty(numericPortion) ? 0 : Convert.ToInt32(numericPortion);
                    GetCacheItem().ResistanceAmount = parsedAmount;
                }

                return GetCacheItem().ResistanceAmount.Value;
            }
        }

        /// <summary>
        /// A suffix ending in "bsp", in any case, marks the card as a promo even without the Promo
        /// flag. SetSuffix must not be null.
        /// </summary>
        public bool IsPromo => CardFormatFlags.HasFlag(formatFlagsProvider.Promo) ||
            this.CardSet.SetSuffix.EndsWith("bsp", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Gets the hit points of the current card
        /// </summary>
        public int HP => (int)sourceDataRow["HP"];

        /// <summary>
        /// Gets the card that the current card evolves from or an empty string if it doesn't evolve from anything
        /// </summary>
        public string EvolvesFrom => (string)sourceDataRow["EN Evolves From"];

        /// <summary>
        /// Gets the first card in the pre-evolution line for pokemon or supporter cards that tutor pokemon cards, or the name of card itself if there is no pre-evolution line.
        /// </summary>
        public string BaseEvolution => (string)sourceDataRow["baseEvolution"];

        /// <summary>
        /// Gets the retreat cost
        /// </summary>
        public int RetreatCost => (int)sourceDataRow["Retreat"];

        /// <summary>
        /// Gets the ID of the pre-built theme deck this card cames in, or -1 for cards not in theme decks.
        /// </summary>
        public int ArchetypeID
        {
            get => (int)sourceDataRow["archetypeID"];
            set => sourceDataRow["archetypeID"] = value;
        }

        public string LongFormID => (string)sourceDataRow["longFormID"];
        public string EvolvesInto => (string)sourceDataRow["evolvesInto"];
        public string FoilEffect => (string)sourceDataRow["Foil Effect"];
        public string FoilMask
        {
            get
            {
                return (string)sourceDataRow["Foil Mask"];
            }
        }

        public string VariantSuffix => (string)sourceDataRow["Variant Suffix"];
        public bool IsFoil
        {
            get
            {
                if (!GetCacheItem().IsFoil.HasValue)
                {
                    // Only the exact, case-sensitive string "NonFoil" means non-foil. Null, empty,
                    // or any other value counts as foil.
                    GetCacheItem().IsFoil = FoilEffect != "NonFoil";
                }

                return GetCacheItem().IsFoil.Value;
            }
        }

        /// <summary>
        /// Gets the unique index of the card from its associated set
        /// </summary>
        /// <remarks>This number also appears on the actual card itself, e.g. 001/149</remarks>
        public string DisplayCardNumber => (string)sourceDataRow["CompSea Card Number"];

        /// <summary>
        /// Gets a value indicating whether the card is hidden until owned
        /// </summary>
        public bool HiddenUntilOwned => (bool)sourceDataRow["HiddenUntilOwned"];

        /// <summary>
        /// Gets the date the card was added to the Crafting Pool or <see cref="DateTimeOffset.MaxValue"/> if unseen
        /// </summary>
        public DateTimeOffset CraftableDate
        {
            get
            {
                // Tables without this column yield DateTimeOffset.MaxValue, meaning never
                // craftable.
                if (!this.sourceDataRow.Table.Columns.Contains("CraftableDateUnixTime"))
                {
                    return DateTimeOffset.MaxValue;
                }

                long unixTime;
                try
                {
                    // A DBNull cell makes Convert.ToInt64 throw an InvalidCastException, which is
                    // caught below. Values outside the Unix range still throw later, from
                    // FromUnixTimeSeconds.
                    unixTime = Convert.ToInt64(this.sourceDataRow["CraftableDateUnixTime"]);
                }
                catch (InvalidCastException)
                {
                    return DateTimeOffset.MaxValue;
                }

                return DateTimeOffset.FromUnixTimeSeconds(unixTime);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the card is ever part of the Crafting Pool
        /// </summary>
        public bool IsEverCraftable
        {
            get
            {
                // Without the column, a card is reported as never craftable instead of throwing.
                if (!sourceDataRow.Table.Columns.Contains("CraftableDateUnixTime"))
                {
                    // Missing CraftableDateUnixTime means the user isn't able to
                    // view crafting pool data for some reason...
                    return false;
                }

                long unixTime;
                try
                {
                    unixTime = Convert.ToInt64(sourceDataRow["CraftableDateUnixTime"]);
                }
                catch (InvalidCastException)
                {
                    // A DBNull date means the card is treated as never part of the pool.
                    return false;
                }

                DateTime craftableDate = DateTimeOffset.FromUnixTimeSeconds(unixTime).UtcDateTime;
                // 9999-12-31 00:00 UTC is the sentinel for never craftable. Only that exact
                // instant counts. Any other date, including one far in the future, still makes the
                // card count as craftable at some point.
                var maxUtcDateTime = new DateTime(9999, 12, 31, 0, 0, 0, DateTimeKind.Utc);
                return craftableDate != maxUtcDateTime;
            }
        }

        public bool Craftable
        {
            get
            {
                if (!sourceDataRow.Table.Columns.Contains("CraftableDateUnixTime"))
                {
                    // Missing CraftableDateUnixTime means the user isn't able to
                    // view crafting pool data for some reason...
                    return false;
                }

                long unixTime;
                try
                {
                    unixTime = Convert.ToInt64(sourceDataRow["CraftableDateUnixTime"]);
                }
                catch (InvalidCastException)
                {
                    return false;
                }

                // UtcDateTime has DateTimeKind.Utc, so its implicit conversion to DateTimeOffset
                // in the comparison below uses a zero offset.
                DateTime craftableDate = DateTimeOffset.FromUnixTimeSeconds(unixTime).UtcDateTime;
                // The card becomes craftable exactly at its date, because the comparison is
                // inclusive. A sentinel date stays in the future for any realistic clock.
                if (this.timeTravelOffsetRetriever.Invoke() >= craftableDate)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Calculates the amount of prize cards that should be taken by taking a pokemon out when the pokemon with the given card data type is taken out.
        /// </summary>
        /// <returns>0 for energy and trainer cards, 3 for TAG TEAM, VMAX, V-UNION and Mega Evolution ex, 2 for EX, ex, Tera, GX, V and VSTAR, 1 for everything else</returns>
        public int CalculatePrizeCardValue()
        {
            // Energy and trainer flags are checked first, so such a card returns 0 even if it also
            // carries a multi-prize flag.
            if (this.CardFormatFlags.HasFlag(formatFlagsProvider.BasicEnergy) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.SpecialEnergy) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.Item) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.Supporter) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.Tool) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.Stadium))
            {
                return 0;
            }

            // The three-prize flags are checked before the two-prize ones, so a card flagged as
            // both VMAX and V gives 3.
            if (this.CardFormatFlags.HasFlag(formatFlagsProvider.TagTeam) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.VMAX) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.VUNION) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.MegaEvolutionEx))
            {
                return 3;
            }

            if (this.CardFormatFlags.HasFlag(formatFlagsProvider.EX) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.ex) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.Tera) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.GX) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.V) ||
                this.CardFormatFlags.HasFlag(formatFlagsProvider.VSTAR))
            {
                return 2;
            }

            // An Item Pokémon without a rule-box flag gives 1, except for the two names below.
            // Those are matched by exact, case-sensitive English name.
            if (this.CardFormatFlags.HasFlag(formatFlagsProvider.ItemPokemon))
            {
                if (this.EnglishCardName == "Lillie's Poké Doll" || this.EnglishCardName == "Robo Substitute")
                {
                    return 0;
                }
            }

            return 1;
        }

        /// <summary>
        /// Gets the English action name for the given action index
        /// </summary>
        /// <param name="actionIndex">Which action to look up</param>
        /// <returns>The action name, or empty string</returns>
        public string GetEnglishActionName(int actionIndex)
        {
            // The "as string" cast turns a DBNull cell into null, not an empty string. An unknown
            // column name throws from the DataRow indexer.
            return sourceDataRow[CardColumnNames.EnglishActionName(actionIndex)] as string;
        }

        /// <summary>
        /// Gets the localized action name for the given action index
        /// </summary>
        /// <param name="actionIndex">Which action to look up</param>
        /// <param name="languageCode">The language to look up the translated name for</param>
        /// <returns>The local action name, or empty string</returns>
        public string GetLocalizedActionName(int actionIndex, string languageCode)
        {
            return sourceDataRow[CardColumnNames.LocalizedActionName(actionIndex, languageCode)] as string;
        }

        /// <summary>
        /// Gets the English action text for the given action index
        /// </summary>
        /// <param name="actionIndex">Which action to look up</param>
        /// <returns>The English action text, or empty string</returns>
        public string GetEnglishActionText(int actionIndex)
        {
            return sourceDataRow[CardColumnNames.EnglishActionText(actionIndex)] as string;
        }

        /// <summary>
        /// Gets the localized action text for the given action index
        /// </summary>
        /// <param name="actionIndex">Which action to look up</param>
        /// <param name="languageCode">The language to look up the translated text for</param>
        /// <returns>The local action text, or empty string</returns>
        public string GetLocalizedActionText(int actionIndex, string languageCode)
        {
            return sourceDataRow[CardColumnNames.LocalizedActionText(actionIndex, languageCode)] as string;
        }

        /// <summary>
        /// Gets the localized, rich text formatted text associated with the action, or <c>null</c> if no valid action exists at that index
        /// </summary>
        /// <param name="actionIndex"><inheritdoc cref="GetLocalizedActionText(int, string)" path="/param[@name='actionIndex']"/></param>
        /// <param name="languageCode"><inheritdoc cref="GetLocalizedActionText(int, string)" path="/param[@name='languageCode']"/></param>
        /// <returns>The requested action text.</returns>
        public string GetLocalizedRichTextActionText(int actionIndex, string languageCode)
        {
            // All four slots are transformed together and cached for the language passed; a call
            // with another language code transforms them again for that language.
            if (this.GetCacheItem().RichTextEncodedActionTexts == null || this.GetCacheItem().RichTextEncodedActionTextsLanguageCode != languageCode)
            {
                this.GetCacheItem().RichTextEncodedActionTexts = new string[4];
                this.GetCacheItem().RichTextEncodedActionTextsLanguageCode = languageCode;
                string[] actionTexts = this.GetCacheItem().RichTextEncodedActionTexts;
                for (int idx = 0; idx < 4; idx++)
                {
                    actionTexts[idx] = RichTextNormalizer.TransformRainierRichTextForAttackText(GetLocalizedActionText(idx, languageCode));
                }
            }

            // actionIndex must be 0 to 3, or the array access throws IndexOutOfRangeException.
            return GetCacheItem().RichTextEncodedActionTexts[actionIndex];
        }

        /// <summary>
        /// Gets the localized rich text action name for the given action index
        /// </summary>
        /// <param name="actionIndex"><inheritdoc cref="GetLocalizedActionText(int, string)" path="/param[@name='actionIndex']"/></param>
        /// <param name="languageCode"><inheritdoc cref="GetLocalizedActionText(int, string)" path="/param[@name='languageCode']"/></param>
        public string GetLocalizedRichTextActionName(int actionIndex, string languageCode)
        {
            // Action names are built in the same way as the texts. They are cached for all four
            // slots with the last call's language, and actionIndex must be 0 to 3.
            if (this.GetCacheItem().RichTextEncodedActionNames == null || this.GetCacheItem().RichTextEncodedActionNamesLanguageCode != languageCode)
            {
                this.GetCacheItem().RichTextEncodedActionNames = new string[4];
                this.GetCacheItem().RichTextEncodedActionNamesLanguageCode = languageCode;
                string[] actionNames = this.GetCacheItem().RichTextEncodedActionNames;
                for (int idx = 0; idx < 4; idx++)
                {
                    actionNames[idx] = RichTextNormalizer.TransformRainierRichTextForAttackName(GetLocalizedActionName(idx, languageCode));
                }
            }

            return GetCacheItem().RichTextEncodedActionNames[actionIndex];
        }

        /// <summary>
        /// Gets the cost associated with the action at the given index
        /// </summary>
        /// <param name="actionIndex">Which action to look up</param>
        /// <returns>The action cost</returns>
        public string GetActionCost(int actionIndex)
        {
            return sourceDataRow[CardColumnNames.ActionCost(actionIndex)] as string;
        }

        /// <summary>
        /// Gets the damage associated with the action at the given index
        /// </summary>
        /// <param name="actionIndex">Which action to look up</param>
        /// <returns>The action damage</returns>
        public string GetActionDamage(int actionIndex)
        {
            return sourceDataRow[CardColumnNames.ActionDamage(actionIndex)] as string;
        }

        /// <summary>
        /// Gets the action ID associated with a source as an integer
        /// </summary>
        /// <param name="actionIndex">Which action to look up</param>
        /// <returns>Given action ID</returns>
        public int GetActionID(int actionIndex)
        {
            // A DBNull cell converts to 0 instead of throwing.
            return Convert.ToInt32(sourceDataRow[CardColumnNames.ActionID(actionIndex)]);
        }

        /// <summary>
        /// Gets the action type associated with a source as an integer
        /// </summary>
        /// <param name="actionIndex">Which action to look up</param>
        /// <returns>Given action type</returns>
        public int GetActionType(int actionIndex)
        {
            return Convert.ToInt32(sourceDataRow[CardColumnNames.ActionType(actionIndex)]);
        }

        /// <summary>
        /// Gets the underlying <see cref="DataRow"/> provided in the constructor.  This accessor is obsolete.
        /// </summary>
        [Obsolete("CardDataRow should not provide an accessor to the underlying DataRow in the future.")]
        public DataRow GetDeprecatedSourceDataRow() => sourceDataRow;

        public string GetArchetypeString()
        {
            // A new generator is created on every call, so nothing is reused between cards.
            return new ArchetypeStringGenerator().GenerateUniqueArchetypeString(this);
        }

        private string GetLanguageCodeFromSourceDataRow(DataRow dataRow)
        {
            // Language code is the last element after the _ in the table name
            // A table named "Cards_FR" gives "FR". A name without an underscore is returned whole.
            return dataRow.Table.TableName.Split('_').Last();
        }

        private static (string seriesId, string seriesOrdinal) GetSeriesNameAndOrdinal(string cardSetId)
        {
            // A null cardSetId makes Regex.Match throw ArgumentNullException before the range
            // check below.
            var match = CardSetRegex.Match(cardSetId);
            if (!match.Success)
            {
                throw new ArgumentOutOfRangeException("Invalid card set ID: " + cardSetId);
            }

            // The series ID is lowercased, so "SV1" is stored as "sv". The ordinal keeps its
            // original case.
            string seriesIdPortion = match.Groups["seriesId"].Value.ToLower();
            string ordinalPortion = match.Groups["seriesOrdinal"].Value;
            return (seriesIdPortion, ordinalPortion);
        }

        /// <summary>
        /// Looks up the client rarity sort order for the card's rarity code, if it is configured in the rarity manifest.
        /// </summary>
        /// <returns>Client rarity sort order in the range [0, int.MaxValue).  Normally, will be within [0, 255].</returns>
        private int GetClientRaritySortOrder()
        {
            string localizationRarityCode = (string)sourceDataRow["Loc Rarity Code"];
            // A rarity code missing from the manifest keeps int.MaxValue, which places that card
            // after every configured rarity.
            int clientRaritySortOrder = int.MaxValue; // default to max value
            if (this.rarityManifest.TryGetRarityFromCode(localizationRarityCode, out var rarityDefinition))
            {
                clientRaritySortOrder = rarityDefinition.RaritySortValue;
            }

            return clientRaritySortOrder;
        }

        /// <summary>
        /// Gets the card group ID
        /// </summary>
        public string GroupID => (string)sourceDataRow["Group ID"];

        [Obsolete("Use the parameterless version of GetActionInfos which will use the current language code.")]
        public IEnumerable<ActionInfo> GetActionInfos(string languageCode = "EN")
        {
            // The languageCode argument is ignored; the language taken from the table name is
            // always used.
            return this.GetActionInfos();
        }

        /// <summary>
        /// Returns an enumerable of the actions present on this card.
        /// </summary>
        public IEnumerable<ActionInfo> GetActionInfos()
        {
            // Cards have four fixed action slots. A slot is yielded only when its English name or
            // English text is non-empty, so the localized fields may be empty for a yielded
            // action.
            for (int i = 0; i < 4; ++i)
            {
                string englishActionName = this.GetEnglishActionName(i);
                string localizedActionName = this.GetLocalizedActionName(i, this.languageCode);
                string englishActionText = this.GetEnglishActionText(i);
                string localizedActionText = this.GetLocalizedActionText(i, this.languageCode);
                if (!string.IsNullOrEmpty(englishActionText) || !string.IsNullOrEmpty(englishActionName))
                {
                    string actionCost = this.GetActionCost(i);
                    string actionDamage = this.GetActionDamage(i);
                    // The action ID is read only for yielded slots, so an empty slot's ID column
                    // never affects the result.
                    int actionSourceId = this.GetActionID(i);
                    yield return new ActionInfo(englishActionName, localizedActionName, englishActionText, localizedActionText, actionCost, actionDamage, actionSourceId);
                }
            }
        }

        /// <summary>
        /// An immutable description of an action present on this card.
        /// </summary>
        public sealed class ActionInfo : IEquatable<ActionInfo>
        {
            public ActionInfo(string englishName, string localizedName, string englishDescription, string localizedDescription, string cost, string damage, int actionSourceId)
            {
                this.EnglishName = englishName;
                this.LocalizedName = localizedName;
                this.EnglishDescription = englishDescription;
                this.LocalizedDescription = localizedDescription;
                this.Cost = cost;
                this.Damage = damage;
                this.ActionSourceId = actionSourceId;
            }

            public string EnglishName { get; }
            public string LocalizedName { get; }
            public string EnglishDescription { get; }
            public string LocalizedDescription { get; }
            public string Cost { get; }
            public string Damage { get; }
            public int ActionSourceId { get; }

            /// <summary>
            /// An implicit action is an action which exists only to carry effect text,
            /// and has no associated cost.  Only trainer cards have implicit actions.
            /// </summary>
            public bool IsImplicitAction => string.IsNullOrEmpty(this.EnglishName) && string.IsNullOrEmpty(this.Cost);

            public bool Equals(ActionInfo other)
            {
                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                if (other is null)
                {
                    return false;
                }

                // Ordinal comparison makes equality case- and culture-sensitive. GetHashCode uses
                // the same comparer so that equal instances hash alike.
                var comparer = StringComparer.Ordinal;
                return
                    comparer.Equals(this.EnglishName, other.EnglishName) &&
                    comparer.Equals(this.LocalizedName, other.LocalizedName) &&
                    comparer.Equals(this.EnglishDescription, other.EnglishDescription) &&
                    comparer.Equals(this.LocalizedDescription, other.LocalizedDescription) &&
                    comparer.Equals(this.Cost, other.Cost) &&
                    comparer.Equals(this.Damage, other.Damage) &&
                    this.ActionSourceId == other.ActionSourceId;
            }

            public override bool Equals(object obj) => this.Equals(obj as ActionInfo);

            public override int GetHashCode()
            {
                // This combines field hashes in order, first multiplying the current hash by 31 then
                // adding the next field's hash (or zero if it is null) to obtain the final
                // hash code, starting the hash value with a seed of 17.
                int hash = 17;
                var comparer = StringComparer.Ordinal;
                // unchecked lets the multiply-and-add wrap on overflow instead of throwing, even
                // if the project enables overflow checking.
                unchecked
                {
                    hash = (hash * 31) + (this.EnglishName != null ? comparer.GetHashCode(this.EnglishName) : 0);
                    hash = (hash * 31) + (this.LocalizedName != null ? comparer.GetHashCode(this.LocalizedName) : 0);
                    hash = (hash * 31) + (this.EnglishDescription != null ? comparer.GetHashCode(this.EnglishDescription) : 0);
                    hash = (hash * 31) + (this.LocalizedDescription != null ? comparer.GetHashCode(this.LocalizedDescription) : 0);
                    hash = (hash * 31) + (this.Cost != null ? comparer.GetHashCode(this.Cost) : 0);
                    hash = (hash * 31) + (this.Damage != null ? comparer.GetHashCode(this.Damage) : 0);
                    hash = (hash * 31) + this.ActionSourceId.GetHashCode();
                }

                return hash;
            }

            /// <summary>
            /// object.Equals handles null on either side before calling the typed Equals, so two
            /// null operands compare equal.
            /// </summary>
            public static bool operator ==(ActionInfo left, ActionInfo right) => object.Equals(left, right);
            public static bool operator !=(ActionInfo left, ActionInfo right) => !(left == right);
        }
    }
}
