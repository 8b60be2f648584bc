/*
 * Turns one card data row into readable note text, in either a condensed form or a full form. The
 * condensed builder sorts a card only by letters found in CardFormatString. The full builder sorts
 * a card by CardFormatFlags through the injected flags provider, and reads letters only for the
 * stage name and the trainer subtype. Both builders walk the row's four action slots. A
 * flag-to-label table is built once in the constructor from the provider and is read whenever a
 * card's property labels are listed.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CardDatabase.DataAccess.CardFormat;

namespace CardDatabase.DataAccess
{
    public class DefaultCardNotesBuilder : ICardNotesBuilder
    {
        private readonly ICardFormatManifest cardFormatManifest;
        /// <summary>
        /// Printed in the full notes for a missing weakness, resistance, evolves-from, base
        /// evolution or evolves-into value.
        /// </summary>
        private const string EmptyValuePlaceholder = "<empty>";

        private readonly IFormatFlagsProvider formatFlagsProvider;

        /// <summary>
        /// Maps each provider flag to the label printed for it. It is filled once in the
        /// constructor and only read afterwards.
        /// </summary>
        private readonly Dictionary<FormatFlag, string> formatFlagsToPropertiesMappings;

        public DefaultCardNotesBuilder(ICardFormatManifest? cardFormatManifest = null,
            IFormatFlagsProvider? formatFlagsProvider = null)
        {
            // Each null argument falls back to its shared default instance.
            this.cardFormatManifest = cardFormatManifest ?? CardFormatManifest.Default;
            this.formatFlagsProvider = formatFlagsProvider ?? FormatFlagsProvider.Default;
            // This must run after formatFlagsProvider is assigned, because building the pairs
            // reads the provider's flag values.
            this.formatFlagsToPropertiesMappings = BuildFormatFlagsToPropertiesMappings();
        }

        private Dictionary<FormatFlag, string> BuildFormatFlagsToPropertiesMappings()
        {
            // ToDictionary throws an ArgumentException if the provider returns the same flag value
            // for two labels, so every flag listed below must be distinct.
            return GetFlagToPropertyNamePairs().ToDictionary(item => item.flag, item => item.propertyName);
        }

        /// <summary>
        /// The label text is copied verbatim into the notes, so the BREAK flag prints "Break" while
        /// the others print as written here.
        /// </summary>
        private IEnumerable<(FormatFlag flag, string propertyName)> GetFlagToPropertyNamePairs()
        {
            yield return (formatFlagsProvider.GX, "GX");
            yield return (formatFlagsProvider.TagTeam, "TAG TEAM");
            yield return (formatFlagsProvider.ex, "ex");
            yield return (formatFlagsProvider.Tera, "TERA");
            yield return (formatFlagsProvider.EX, "EX");
            yield return (formatFlagsProvider.PrismStar, "PRISM STAR");
            yield return (formatFlagsProvider.BREAK, "Break");
            yield return (formatFlagsProvider.UltraBeast, "ULTRA BEAST");
            yield return (formatFlagsProvider.SingleStrike, "SINGLE STRIKE");
            yield return (formatFlagsProvider.RapidStrike, "RAPID STRIKE");
            yield return (formatFlagsProvider.VUNION, "V-UNION");
            yield return (formatFlagsProvider.FusionStrike, "FUSION STRIKE");
            yield return (formatFlagsProvider.MegaEvolutionEx, "Mega Evolution ex");
        }

        /// <summary>
        /// Always starts with the card id on its own line. A non-empty stage name selects the
        /// Pokémon layout, and an empty one selects the trainer layout.
        /// </summary>
        public string BuildCondensedNotes(ICardDataRow cardDataRow)
        {
            var notes = cardDataRow.CardID + "\n";
            var stageString = GetFriendlyStageNameFromCardFormatString(cardDataRow);
            // An empty stage means none of the stage letters matched, so any card without one,
            // energy included, takes the trainer layout below.
            if (stageString != string.Empty)
            {
                notes =
                    $"{notes}{cardDataRow.EnglishCardName} — {cardDataRow.HP} HP — [{cardDataRow.CardTyping}] — {stageString}";
                var formatString = cardDataRow.CardFormatString;
                // Labels are appended in the order their letters appear, and repeated letters
                // repeat the label. For example, format "1GE" gives "Stage 1 — GX — EX". Letters
                // with no case are skipped.
                foreach (var c in formatString)
                {
                    switch (c)
                    {
                        case 'G':
                            notes += " — GX";
                            break;
                        case 'U':
                            notes += " — TAG TEAM";
                            break;
                        case 'E':
                            notes += " — EX";
                            break;
                        case 'P':
                            notes += " — PRISM STAR";
                            break;
                        case 'B':
                            notes += " — BREAK";
                            break;
                        case 'M':
                            notes += " — MEGA";
                            break;
                    }
                }

                notes += "\n";
                if (!string.IsNullOrEmpty(cardDataRow.EvolvesFrom))
                {
                    notes = notes + "evolvesFrom: " + cardDataRow.EvolvesFrom + "\n";
                }

                if (!string.IsNullOrEmpty(cardDataRow.EvolvesInto))
                {
                    notes = notes + "evolvesInto: " + cardDataRow.EvolvesInto + "\n";
                }

                // Stops at the first slot whose name and text are both empty, so later slots are
                // never read even if they hold data.
                for (var actionTextIndex = 0; actionTextIndex < 4; actionTextIndex++)
                {
                    var englishActionName = cardDataRow.GetEnglishActionName(actionTextIndex);
                    var englishActionText = cardDataRow.GetEnglishActionText(actionTextIndex);
                    if (!string.IsNullOrEmpty(englishActionText) || !string.IsNullOrEmpty(englishActionName))
                    {
                        var actionCost = cardDataRow.GetActionCost(actionTextIndex);
                        if (!string.IsNullOrEmpty(actionCost))
                        {
                            notes = notes + "[" + actionCost + "] ";
                        }

                        // The damage is appended even when it is empty, giving for example
                        // "Tackle: ".
                        notes = notes + englishActionName + ": " + cardDataRow.GetActionDamage(actionTextIndex);
                        if (!string.IsNullOrEmpty(englishActionText))
                            notes = notes + "\n" + englishActionText;
                        notes += "\n";
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                notes = notes + cardDataRow.EnglishCardName + " — Trainer — ";
                // The first letter found in the order S, I, A, K, T decides the subtype. If none
                // is present, the line ends with "Trainer — " and nothing after it.
                if (cardDataRow.CardFormatString.Contains("S"))
                {
                    notes += "Supporter";
                }
                else if (cardDataRow.CardFormatString.Contains("I"))
                {
                    notes += "Item";
                }
                else if (cardDataRow.CardFormatString.Contains("A"))
                {
                    notes += "Stadium";
                }
                else if (cardDataRow.CardFormatString.Contains("K"))
                {
                    notes += "TrainerItemPokemon";
                }
                else if (cardDataRow.CardFormatString.Contains("T"))
                {
                    notes += "Tool";
                }

                notes += "\n";
                // Unlike the Pokémon loop, this loop does not stop at an empty slot. Every
                // non-empty text among the four slots is printed.
                for (var actionTextIndex = 0; actionTextIndex < 4; actionTextIndex++)
                {
                    var englishActionText = cardDataRow.GetEnglishActionText(actionTextIndex);
                    if (!string.IsNullOrEmpty(englishActionText))
                    {
                        notes = notes + englishActionText + "\n";
                    }
                }
            }

            return notes;
        }

        /// <summary>
        /// This overload always throws, whatever arguments it gets.
        /// </summary>
        public string BuildNotes(ICardDataRow cardDataRow, IEnumerable<string> cardIdsSharingArchetype)
        {
            throw new NotSupportedException(
                "Consolidating card ids sharing an archetype is not supported in the DefaultCardNotesBuilder.");
        }

        /// <summary>
        /// The body is chosen from the flags: trainer, then special energy, then basic energy, and
        /// Pokémon when none of those is set. Every row therefore gets exactly one of the four
        /// bodies before the shared footer is added.
        /// </summary>
        public string BuildNotes(ICardDataRow cardDataRow)
        {
            var cardNotesBuilder = new StringBuilder();
            if (IsPokemonCard(cardDataRow))
            {
                var stageString = GetFriendlyStageNameFromCardFormatString(cardDataRow);
                cardNotesBuilder.AppendLine(
                    $"{cardDataRow.EnglishCardName} — {cardDataRow.HP} HP — [{cardDataRow.CardTyping}]");

                // The stage shares a line with the property labels that AppendCardProperties
                // writes next. For example, "Stage 1" with GX set gives "Stage 1 GX", and with no
                // labels the line is just "Stage 1 ".
                cardNotesBuilder.Append(stageString + " ");

                AppendCardProperties(cardNotesBuilder, cardDataRow);

                // The flags are printed using their own ToString output.
                cardNotesBuilder.AppendLine($"Format Flags: {cardDataRow.CardFormatFlags}");

                cardNotesBuilder.AppendLine();
                // All four slots are checked here with no early stop. Each printed action is
                // followed by a blank line.
                for (var actionTextIndex = 0; actionTextIndex < 4; actionTextIndex++)
                {
                    var englishActionName = cardDataRow.GetEnglishActionName(actionTextIndex);
                    var englishActionText = cardDataRow.GetEnglishActionText(actionTextIndex);
                    if (!string.IsNullOrEmpty(englishActionText) || !string.IsNullOrEmpty(englishActionName))
                    {
                        var actionCost = cardDataRow.GetActionCost(actionTextIndex);
                        if (!string.IsNullOrEmpty(actionCost))
                        {
                            cardNotesBuilder.Append("[" + actionCost + "] ");
                        }

                        // The action id goes in parentheses after the name, for example
                        // "Tackle(12): 20".
                        cardNotesBuilder.AppendLine(
                            $"{englishActionName}({cardDataRow.GetActionID(actionTextIndex)}): {cardDataRow.GetActionDamage(actionTextIndex)}");
                        // A text that is only whitespace is dropped here, while the condensed form
                        // keeps any non-empty text.
                        if (!string.IsNullOrWhiteSpace(englishActionText))
                            cardNotesBuilder.AppendLine(englishActionText ?? "");
                        cardNotesBuilder.AppendLine();
                    }
                }

                cardNotesBuilder.AppendLine(
                    $"Weakness: {GetWeaknessValueString(cardDataRow)}\tResistance: {GetResistanceValueString(cardDataRow)}");
                cardNotesBuilder.AppendLine(
                    $"Evolves From: {GetEvolvesFromString(cardDataRow)}\tBase Evolution: {GetBaseEvolutionString(cardDataRow)}\tEvolves Into: {GetEvolvesIntoString(cardDataRow)}");
                cardNotesBuilder.AppendLine(
                    $"Retreat cost: {cardDataRow.RetreatCost}\tPrize Card Value: {cardDataRow.CalculatePrizeCardValue()}");
            }
            else if (IsTrainerCard(cardDataRow))
            {
                cardNotesBuilder.AppendLine(cardDataRow.EnglishCardName ?? "");
                // This throws when no subtype letter is present, even though the card was classed
                // as a trainer by its flags. Here T is checked before A, the reverse of the
                // condensed form.
                cardNotesBuilder.AppendLine("Trainer - " + GetTrainerTypeString(cardDataRow));
                AppendCardProperties(cardNotesBuilder, cardDataRow);
                cardNotesBuilder.AppendLine($"Format Flags: {cardDataRow.CardFormatFlags}");

                cardNotesBuilder.AppendLine();
                for (var actionTextIndex = 0; actionTextIndex < 4; actionTextIndex++)
                {
                    var englishActionText = cardDataRow.GetEnglishActionText(actionTextIndex);
                    if (!string.IsNullOrEmpty(englishActionText))
                    {
                        cardNotesBuilder.AppendLine(englishActionText);
                    }
                }

                // The value is printed bare, without the "Evolves Into:" label, and only when it
                // is set.
                if (!string.IsNullOrEmpty(cardDataRow.EvolvesInto))
                {
                    cardNotesBuilder.AppendLine(GetEvolvesIntoString(cardDataRow));
                }
            }
            else if (IsSpecialEnergy(cardDataRow))
            {
                cardNotesBuilder.AppendLine(cardDataRow.EnglishCardName ?? "");
                cardNotesBuilder.AppendLine("Special Energy");
                AppendCardProperties(cardNotesBuilder, cardDataRow);
                cardNotesBuilder.AppendLine($"Format Flags: {cardDataRow.CardFormatFlags}");

                cardNotesBuilder.AppendLine();
                for (var actionTextIndex = 0; actionTextIndex < 4; actionTextIndex++)
                {
                    var englishActionText = cardDataRow.GetEnglishActionText(actionTextIndex);
                    if (!string.IsNullOrEmpty(englishActionText))
                    {
                        cardNotesBuilder.AppendLine(englishActionText);
                    }
                }
            }
            else if (IsBasicEnergy(cardDataRow))
            {
                cardNotesBuilder.AppendLine(cardDataRow.EnglishCardName ?? "");
                cardNotesBuilder.AppendLine("Basic Energy");
                cardNotesBuilder.AppendLine($"Format Flags: {cardDataRow.CardFormatFlags}");
                cardNotesBuilder.AppendLine();
            }

            // This footer is written for every card kind.
            cardNotesBuilder.AppendLine($"archetypeID: {cardDataRow.ArchetypeID}");
            if (!string.IsNullOrEmpty(cardDataRow.RegulationsSymbol))
            {
                cardNotesBuilder.AppendLine($"Regulation Mark: {cardDataRow.RegulationsSymbol}");
            }

            // This throws if ReleaseDate cannot be parsed, so one bad date makes the whole call
            // fail.
            cardNotesBuilder.AppendLine($"Release Date: {GetDateOnlyString(cardDataRow.ReleaseDate)}");
            // AppendLine ends lines with Environment.NewLine. Removing every "\r", including any
            // inside card text, makes the result use "\n" line endings on every platform, matching
            // the condensed form.
            return cardNotesBuilder.ToString().Replace("\r", string.Empty);
        }

        /// <summary>
        /// Parses with the invariant culture and throws on a null or unparsable date. The output is
        /// month/day/year with slashes, so "2021-03-19" becomes "03/19/2021".
        /// </summary>
        private string GetDateOnlyString(string sourceDateString)
        {
            // Parses with the invariant culture and throws on a null or unparsable date; the output
            // is month/day/year with slashes, e.g. "2021-03-19" becomes "03/19/2021".
            return DateTime.Parse(sourceDateString, CultureInfo.InvariantCulture).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The first letter found in the order V, 0, 1, 2, ^, M, X wins, anywhere in the string.
        /// For example, "V2" gives "V" and "2^" gives "Stage 2". With no match the result is empty,
        /// which BuildCondensedNotes reads as a trainer.
        /// </summary>
        private string GetFriendlyStageNameFromCardFormatString(ICardDataRow cardDataRow)
        {
            string stageString = string.Empty;
            if (cardDataRow.CardFormatString.Contains("V"))
            {
                stageString = "V";
            }
            else if (cardDataRow.CardFormatString.Contains("0"))
            {
                stageString = "Basic";
            }
            else if (cardDataRow.CardFormatString.Contains("1"))
            {
                stageString = "Stage 1";
            }
            else if (cardDataRow.CardFormatString.Contains("2"))
            {
                stageString = "Stage 2";
            }
            else if (cardDataRow.CardFormatString.Contains("^"))
            {
                stageString = "VMAX";
            }
            else if (cardDataRow.CardFormatString.Contains("M"))
            {
                stageString = "MEGA";
            }
            else if (cardDataRow.CardFormatString.Contains("X"))
            {
                stageString = "V-UNION";
            }

            return stageString;
        }

        /// <summary>
        /// True when any one of the four trainer flags is set on the row.
        /// </summary>
        private bool IsTrainerCard(ICardDataRow cardDataRow)
        {
            return cardDataRow.CardFormatFlags.HasFlag(formatFlagsProvider.Item) ||
                   cardDataRow.CardFormatFlags.HasFlag(formatFlagsProvider.Supporter) ||
                   cardDataRow.CardFormatFlags.HasFlag(formatFlagsProvider.Tool) ||
                   cardDataRow.CardFormatFlags.HasFlag(formatFlagsProvider.Stadium);
        }

        /// <summary>
        /// Yields at most one regional label, matched by a case-insensitive name prefix, and then
        /// the label of every mapped flag set on the row. For example, "alolan Vulpix" with the GX
        /// flag yields ALOLAN, then GX. A null card name throws here.
        /// </summary>
        private IEnumerable<string> GetCardProperties(ICardDataRow cardDataRow)
        {
            if (cardDataRow.EnglishCardName.StartsWith("Alolan", StringComparison.OrdinalIgnoreCase))
            {
                yield return "ALOLAN";
            }
            else if (cardDataRow.EnglishCardName.StartsWith("Galarian", StringComparison.OrdinalIgnoreCase))
            {
                yield return "GALARIAN";
            }
            else if (cardDataRow.EnglishCardName.StartsWith("Hisuian", StringComparison.OrdinalIgnoreCase))
            {
                yield return "HISUIAN";
            }
            else if (cardDataRow.EnglishCardName.StartsWith("Paldean", StringComparison.OrdinalIgnoreCase))
            {
                yield return "PALDEAN";
            }

            foreach (KeyValuePair<FormatFlag, string> flagToPropertyString in this.formatFlagsToPropertiesMappings)
            {
                if (cardDataRow.CardFormatFlags.HasFlag(flagToPropertyString.Key))
                {
                    yield return flagToPropertyString.Value;
                }
            }
        }

        /// <summary>
        /// The current line is always finished, either with the labels joined by " — " or with a
        /// bare line break. This keeps the layout after the stage text the same either way.
        /// </summary>
        private void AppendCardProperties(StringBuilder cardNotesBuilder, ICardDataRow cardDataRow)
        {
            var properties = string.Join(" — ", GetCardProperties(cardDataRow));
            if (!string.IsNullOrEmpty(properties))
            {
                cardNotesBuilder.AppendLine(properties);
            }
            else
            {
                cardNotesBuilder.AppendLine();
            }
        }

        /// <summary>
        /// Returns the subtype for the first letter found in the order S, I, T, A, K. It throws
        /// ArgumentOutOfRangeException when none is present.
        /// </summary>
        private string GetTrainerTypeString(ICardDataRow cardDataRow)
        {
            if (cardDataRow.CardFormatString.Contains("S"))
            {
                return "Supporter";
            }
            else if (cardDataRow.CardFormatString.Contains("I"))
            {
                return "Item";
            }
            else if (cardDataRow.CardFormatString.Contains("T"))
            {
                return "Tool";
            }
            else if (cardDataRow.CardFormatString.Contains("A"))
            {
                return "Stadium";
            }
            else if (cardDataRow.CardFormatString.Contains("K"))
            {
                return "TrainerItemPokemon";
            }
            else
            {
                throw new ArgumentOutOfRangeException(
                    "Could not find the Trainer type from format string: " + cardDataRow.CardFormatString);
            }
        }

        /// <summary>
        /// Defined as the complement of the three other kinds, so a row with none of those flags
        /// counts as a Pokémon.
        /// </summary>
        private bool IsPokemonCard(ICardDataRow cardDataRow)
        {
            return !IsTrainerCard(cardDataRow) &&
                   !IsSpecialEnergy(cardDataRow) &&
                   !IsBasicEnergy(cardDataRow);
        }

        private bool IsSpecialEnergy(ICardDataRow cardDataRow)
        {
            return cardDataRow.CardFormatFlags.HasFlag(formatFlagsProvider.SpecialEnergy);
        }

        private bool IsBasicEnergy(ICardDataRow cardDataRow)
        {
            return cardDataRow.CardFormatFlags.HasFlag(formatFlagsProvider.BasicEnergy);
        }

        /// <summary>
        /// Joins the type and amount with an "x". For example, type "Fire" and amount 2 give
        /// "Firex2".
        /// </summary>
        private string GetWeaknessValueString(ICardDataRow cardDataRow)
        {
            if (string.IsNullOrEmpty(cardDataRow.WeaknessType))
            {
                return EmptyValuePlaceholder;
            }
            else
            {
                return
                    $"{cardDataRow.WeaknessType}x{cardDataRow.WeaknessAmount}";
            }
        }


        private string GetEvolvesFromString(ICardDataRow cardDataRow)
        {
            if (string.IsNullOrEmpty(cardDataRow.EvolvesFrom))
            {
                return EmptyValuePlaceholder;
            }
            else
            {
                return cardDataRow.EvolvesFrom;
            }
        }

        /// <summary>
        /// Splits the stored value on commas and drops empty entries. Each entry is reduced to the
        /// first piece SplitOnLast returns for "_", and that piece is trimmed. The names are then
        /// sorted with the default string comparer and rejoined with "," and no spaces.
        /// </summary>
        private string GetBaseEvolutionString(ICardDataRow cardDataRow)
        {
            if (string.IsNullOrEmpty(cardDataRow.BaseEvolution))
            {
                return EmptyValuePlaceholder;
            }
            else
            {
                var baseEvolutionCardNames = cardDataRow.BaseEvolution.Split(",".ToCharArray(),
                    StringSplitOptions.RemoveEmptyEntries);
                var cleansedBaseEvolutionNames = baseEvolutionCardNames
                    .Select(item => item.SplitOnLast("_").First().Trim())
                    .OrderBy(name => name);
                return string.Join(",", cleansedBaseEvolutionNames);
            }
        }

        /// <summary>
        /// Joins the type and amount with a "-". For example, type "Water" and amount 30 give
        /// "Water-30".
        /// </summary>
        private string GetResistanceValueString(ICardDataRow cardDataRow)
        {
            if (string.IsNullOrEmpty(cardDataRow.ResistanceType))
            {
                return EmptyValuePlaceholder;
            }
            else
            {
                return
                    $"{cardDataRow.ResistanceType}-{cardDataRow.ResistanceAmount}";
            }
        }

        private string GetEvolvesIntoString(ICardDataRow cardDataRow)
        {
            if (string.IsNullOrEmpty(cardDataRow.EvolvesInto))
            {
                return EmptyValuePlaceholder;
            }
            else
            {
                return cardDataRow.EvolvesInto;
            }
        }
    }
}
