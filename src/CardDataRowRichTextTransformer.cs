/*
 * Converts raw card-database rich text for card names, attack names and attack text into
 * sprite-tag markup. It strips a few HTML tags, then replaces keyword markers such as GX, EX, ex,
 * V, VMAX, VSTAR, V-UNION, prism star, TAG TEAM, ACE SPEC, BREAK, Mega, energy letters and gender
 * symbols. Each public Transform method runs a fixed chain of private replacement steps, and each
 * step takes the previous step's output, so the order decides what later steps can still match.
 * The card-name chain also reads ICardFormatFlags, tested against the injected
 * IFormatFlagsProvider, to pick the GX and lowercase-ex sprite variants.
 */
using CardDatabase.DataAccess.CardFormat;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CardDatabase.DataAccess
{
    public class CardDataRowRichTextTransformer
    {
        /// <summary>
        /// The four card-name GX sprites;
        /// TransformCardNameGxMarkersIntoAppropriateSpriteTagForCardFormat picks one of them from
        /// the card's format flags.
        /// </summary>
        private const string NormalGxSpriteTagInCardName = "<sprite name=\"gx0\">";
        private const string TagTeamGxSpriteTagInCardName = "<sprite name=\"gx1\">";
        private const string UltraBeastGxSpriteTagInCardName = "<sprite name=\"gx2\">";
        private const string TagTeamUltraBeastGxSpriteTagInCardName = "<sprite name=\"gx3\">";
        private const string ExInSpriteNameTag = "<sprite name=\"ex\">";

        private const string PrismStarInCardNameSpriteTag = "<sprite name=\"prism_star\">";
        private const string VCardNameSpriteTag = "<sprite name=\"v\">";
        private const string VMAXCardNameSpriteTag = "<sprite name=\"vMax\">";

        private const string VSTAREnglishCardNameSpriteTag = "<sprite name=\"vStar\">";
        private const string VSTAREnglishAttackNameSpriteTag = "<sprite name=\"vstar_atk\" tint=1>";
        private const string VSTARBrazilianPortugueseAttackNameSpriteTag = "<sprite name=\"vStar_PTBR\">";
        private const string VSTARItalianCardNameSpriteTag = "<sprite name=\"vStar_IT\">";
        private const string VSTARItalianAttackSpriteTag = "<sprite name=\"vstar_atk_it\" tint=1>";
        private const string VSTARSpanishAttackSpriteTag = "<sprite name=\"vstar_atk_es\" tint=1>";
        private const string VSTARBrazilianPortugueseAttackSpriteTag = "<sprite name=\"vstar_atk_es\" tint=1>";
        private const string VSTARBrazilianPortugueseCardNameSpriteTag = "<sprite name=\"vStar_PTBR\">";

        private const string VUNIONEnglishCardNameSpriteTag = "<sprite name=\"vUnion\">";
        private const string VUNIONSpanishCardNameSpriteTag = "<sprite name=\"vUnion_ES\">";
        private const string VUNIONItalianCardNameSpriteTag = "<sprite name=\"vUnion_IT\">";
        private const string VUNIONBrazilianPortugueseCardNameSpriteTag = "<sprite name=\"vUnion_PTBR\">";

        private const string MegaInCardNameSpriteTag = "<sprite name=\"mega\" tint=1>";
        /// <summary>
        /// {0} is filled with a name from energySpriteNameMappings, e.g. R becomes &lt;sprite
        /// name="fire" tint=1&gt;.
        /// </summary>
        private const string EnergySpriteTagFormat = "<sprite name=\"{0}\" tint=1>";

        private const string VAttackSpriteTag = "<sprite name=\"v_atk\" tint=1>";
        private const string VMAXAttackTextSpriteTag = "<sprite name=\"vMax_atk\" tint=1>";
        private const string PrismStarInAttacksSpriteTag = "<sprite name=\"prism_white\" tint=1>";
        private const string TagTeamSpriteTag = "<sprite name=\"tag_team\" tint=1>";
        private const string TagTeamFrenchAttackSpriteTag = "<sprite name=\"tag_team_atk_fr\" tint=1>";
        private const string TagTeamItalianAttackSpriteTag = "<sprite name=\"tag_team_atk_it\" tint=1>";
        private const string TagTeamSpanishAttackSpriteTag = "<sprite name=\"tag_team_atk_es\" tint=1>";
        private const string TagTeamBrazilianPortugueseAttackSpriteTag = "<sprite name=\"tag_team_atk_ptbr\" tint=1>";
        private const string AceSpecSpriteTag = "<sprite name=\"acespec\" tint=1>";
        private const string AceSpecFrenchAttackSpriteTag = "<sprite name=\"acespec_fr\" tint=1>";
        private const string AceSpecItalianAttackSpriteTag = "<sprite name=\"acespec_it\" tint=1>";
        private const string AceSpecSpanishAttackSpriteTag = "<sprite name=\"acespec_es\" tint=1>";
        private const string AceSpecGermanAttackSpriteTag = "<sprite name=\"acespec_de\" tint=1>";

        private const string BREAKEnglishCardNameSpriteTag = "<sprite name=\"break_EN\">";
        private const string BREAKBrazilianPortugueseCardNameSpriteTag = "<sprite name=\"break_EU\">";
        private const string BREAKBrazilianPortugueseAttackTextSpriteTag = "<sprite name=\"break_eu_atk\" tint=1>";
        private const string BREAKEnglishAttackTextSpriteTag = "<sprite name=\"break_en_atk\" tint=1>";

        private readonly IFormatFlagsProvider formatFlagsProvider;
        /// <summary>
        /// Matches one energy letter in braces such as {W}; the alternatives are exactly the keys
        /// of energySpriteNameMappings, so the dictionary lookup for a match always finds its key.
        /// </summary>
        private readonly Regex energyMatcher = new Regex(@"{(?<energyType>G|R|W|L|P|F|D|M|Y|N|C)}");
        private readonly Dictionary<string, string> energySpriteNameMappings = new Dictionary<string, string>
        {
            { "G", "grass" },
            { "R", "fire" },
            { "W", "water" },
            { "L", "lightning" },
            { "P", "psychic" },
            { "F", "fighting" },
            { "D", "darkness" },
            { "M", "metal" },
            { "Y", "fairy" },
            { "N", "dragon" },
            { "C", "colorless" }
        };

        public CardDataRowRichTextTransformer(IFormatFlagsProvider formatFlagsProvider = null)
        {
            // With no provider given, the flag tests use FormatFlagsProvider.Default.
            this.formatFlagsProvider = formatFlagsProvider ?? FormatFlagsProvider.Default;
        }

        /// <summary>
        /// There is no null guard: later steps call Regex.Replace and string methods on the text
        /// directly, so rawCardNameText and formatFlags must be non-null.
        /// </summary>
        public string TransformRainierRichTextForCardName(string rawCardNameText, ICardFormatFlags formatFlags)
        {
            var cardName = rawCardNameText;
            // Stripping runs first so that closing tags do not hide end-of-string checks, e.g.
            // "Zacian V</p>" only matches the " V$" rule once </p> is gone.
            cardName = StripComputerSearchMarkupTags(cardName);
            cardName = TransformCardNameGxMarkersIntoAppropriateSpriteTagForCardFormat(cardName, formatFlags);
            cardName = ReplacePrismStarInCardNameWithSpriteTag(cardName);
            // " V$" matches only a trailing V after a space, so names ending in VMAX or VSTAR are
            // left for the next two steps.
            cardName = ReplaceVInCardNameWithSpriteTag(cardName);
            cardName = ReplaceVMAXInCardNameWithSpriteTag(cardName);
            cardName = ReplaceVSTARInCardNameWithSpriteTag(cardName);
            cardName = ReplaceVUNIONInCardNameWithSpriteTag(cardName);
            // The EX regex is case-sensitive, so it leaves a lowercase "ex" suffix untouched for
            // the following step.
            cardName = ReplaceExCardNameWithSpriteTags(cardName);
            cardName = ReplaceExLowerInCardNameWithSpriteTag(cardName, formatFlags);
            cardName = ReplaceMegaTagInCardName(cardName);
            cardName = ReplaceEnergyTagWithEnergySpriteTag(cardName);
            cardName = ReplaceGenderCharacterWithSpriteTag(cardName);
            cardName = ReplaceBREAKInCardNameWithSpriteTag(cardName);
            // The trim removes spaces at either end, including a space added by dash handling.
            cardName = cardName.Trim();
            return cardName;
        }
        /// <summary>
        /// Null in gives null out, as in the attack-text pipeline; unlike that pipeline, this does
        /// not rewrite BREAK, and its result is trimmed.
        /// </summary>
        public string TransformRainierRichTextForAttackName(string rawAttackNameText)
        {
            if (rawAttackNameText == null)
            {
                return null;
            }

            var attackName = rawAttackNameText;
            attackName = StripComputerSearchMarkupTags(attackName);
            attackName = ReplaceExAndGxAttackWithSpriteTags(attackName);
            attackName = ReplaceExLowerInAttackWithSpriteTag(attackName);
            attackName = ReplaceVInAttackWithSpriteTag(attackName);
            attackName = ReplaceVMAXInAttackWithSpriteTag(attackName);
            attackName = ReplaceVSTARInAttackWithSpriteTag(attackName);
            attackName = ReplacePrismStarInAttackWithSpriteTag(attackName);
            attackName = ReplaceTagTeamInAttackWithSpriteTag(attackName);
            attackName = ReplaceAceSpecInAttackWithSpriteTag(attackName);
            attackName = ReplaceEnergyTagWithEnergySpriteTag(attackName);
            attackName = attackName.Trim();
            return attackName;
        }

        /// <summary>
        /// Uses the same steps as the attack-name chain, then also rewrites BREAK and TURBO; the
        /// result is not trimmed, so surrounding whitespace stays.
        /// </summary>
        public string TransformRainierRichTextForAttackText(string rawAttackText)
        {
            if (rawAttackText == null)
            {
                return null;
            }


            var attackText = rawAttackText;
            attackText = StripComputerSearchMarkupTags(attackText);
            attackText = ReplaceExAndGxAttackWithSpriteTags(attackText);
            attackText = ReplaceExLowerInAttackWithSpriteTag(attackText);
            attackText = ReplaceVInAttackWithSpriteTag(attackText);
            attackText = ReplaceVMAXInAttackWithSpriteTag(attackText);
            attackText = ReplaceVSTARInAttackWithSpriteTag(attackText);
            attackText = ReplacePrismStarInAttackWithSpriteTag(attackText);
            attackText = ReplaceTagTeamInAttackWithSpriteTag(attackText);
            attackText = ReplaceAceSpecInAttackWithSpriteTag(attackText);
            attackText = ReplaceEnergyTagWithEnergySpriteTag(attackText);
            attackText = ReplaceBREAKInAttackWithSpriteTag(attackText);
            return attackText;
        }


        private string ReplaceTagTeamInAttackWithSpriteTag(string richText)
        {
            // Braced forms are replaced before bare ones; in the other order "{TAG TEAM}" would
            // become the sprite tag still wrapped in braces. string.Replace here is ordinal and
            // case-sensitive.
            return richText?.Replace("{TAG TEAM}", TagTeamSpriteTag)
                .Replace("TAG TEAM", TagTeamSpriteTag)
                .Replace("{ESCOUADE}", TagTeamFrenchAttackSpriteTag)
                .Replace("ESCOUADE", TagTeamFrenchAttackSpriteTag)
                .Replace("{ALLEATI}", TagTeamItalianAttackSpriteTag)
                .Replace("ALLEATI", TagTeamItalianAttackSpriteTag)
                .Replace("{RELEVOS}", TagTeamSpanishAttackSpriteTag)
                .Replace("RELEVOS", TagTeamSpanishAttackSpriteTag)
                .Replace("{ALIADOS}", TagTeamBrazilianPortugueseAttackSpriteTag)
                .Replace("ALIADOS", TagTeamBrazilianPortugueseAttackSpriteTag);
        }

        /// <summary>
        /// Same braced-then-bare order as the TAG TEAM step, with each language's label mapped to
        /// its own sprite.
        /// </summary>
        private string ReplaceAceSpecInAttackWithSpriteTag(string richText)
        {
            return richText?.Replace("{ACE SPEC}", AceSpecSpriteTag)
                .Replace("ACE SPEC", AceSpecSpriteTag)
                .Replace("{HIGH-TECH}", AceSpecFrenchAttackSpriteTag)
                .Replace("HIGH-TECH", AceSpecFrenchAttackSpriteTag)
                .Replace("{ASSO TATTICO}", AceSpecItalianAttackSpriteTag)
                .Replace("ASSO TATTICO", AceSpecItalianAttackSpriteTag)
                .Replace("{AS TÁCTICO}", AceSpecSpanishAttackSpriteTag)
                .Replace("AS TÁCTICO", AceSpecSpanishAttackSpriteTag)
                .Replace("{ASS-KLASSE}", AceSpecGermanAttackSpriteTag)
                .Replace("ASS-KLASSE", AceSpecGermanAttackSpriteTag);
        }

        private string ReplacePrismStarInAttackWithSpriteTag(string richText)
        {
            return richText?.Replace("{*}", PrismStarInAttacksSpriteTag);
        }

        private string ReplaceVInAttackWithSpriteTag(string richText)
        {
            return richText?.Replace("{V}", VAttackSpriteTag);
        }

        private string ReplaceVMAXInAttackWithSpriteTag(string richText)
        {
            return richText?.Replace("{VMAX}", VMAXAttackTextSpriteTag);
        }

        /// <summary>
        /// Only braced forms are rewritten here; bare VSTAR text in an attack is kept.
        /// </summary>
        private string ReplaceVSTARInAttackWithSpriteTag(string richText)
        {
            return richText?.Replace("{VSTAR}", VSTAREnglishAttackNameSpriteTag)
                .Replace("{V ASTRO}", VSTARItalianAttackSpriteTag)
                .Replace("{V-ASTRO}", VSTARSpanishAttackSpriteTag);
        }

        private string ReplaceExAndGxAttackWithSpriteTags(string richText)
        {
            // Consumes optional <i> tags around an optional dash, optional braces, an uppercase GX
            // or EX, an optional period or comma, an optional trailing dash and an optional </i>;
            // the whole match, italic tags included, is replaced.
            const string rawAttackGxOrExPattern = @"((<i>)?(?<leadingChar>-?)(<i>)?{?(?<exorgx>GX|EX)}?(?<punctuationMark>(\.|,)?)(?<trailingChar>-?)(</i>)?)";

            return Regex.Replace(richText, rawAttackGxOrExPattern, (match) => ProcessGxOrExAttackMatch(match));
        }

        /// <summary>
        /// Exact, case-sensitive replacement of "{ex}"; the text must be non-null.
        /// </summary>
        public string ReplaceExLowerInAttackWithSpriteTag(string attackNameOrText)
        {
            return attackNameOrText.Replace("{ex}",
            "<sprite name=\"ex_lower_atk\" tint=1>");
        }

        private string ProcessGxOrExAttackMatch(Match match)
        {
            // Example: "-GX." gives leadingDash true and punctuation ".", so the result is a
            // space, <sprite name="gx_atk" tint=1>, then "."; "{EX}" gives <sprite name="ex_small"
            // tint=1>.
            string isGxOrEx = match.Groups["exorgx"].Value.ToLower();
            bool leadingDash = match.Groups["leadingChar"].Value == "-";
            bool trailingDash = match.Groups["trailingChar"].Value == "-";
            string punctuationCharacter = match.Groups["punctuationMark"].Value;

            string spriteSizeString = isGxOrEx == "ex" ? "small" : "atk";
            return $"{(leadingDash ? " " : string.Empty)}<sprite name=\"{isGxOrEx.ToLower()}_{spriteSizeString}\" tint=1>{punctuationCharacter}{(trailingDash ? " " : string.Empty)}";
        }

        private string ReplaceEnergyTagWithEnergySpriteTag(string richText)
        {
            // Matches are collected from the original text, but each one replaces every occurrence
            // of its symbol. For "{R}{R}" the first match converts both and the second finds
            // nothing left to change.
            var energyMatches = energyMatcher.Matches(richText);
            string converted = richText;

            foreach (Match match in energyMatches)
            {
                string energySymbol = match.Groups["energyType"].Value;
                string unityEnergySpriteName = energySpriteNameMappings[energySymbol];
                string unitySpriteTagForEnergy = string.Format(EnergySpriteTagFormat, unityEnergySpriteName);
                converted = converted.Replace("{" + energySymbol + "}", unitySpriteTagForEnergy);
            }

            return converted;
        }

        private string ReplaceGenderCharacterWithSpriteTag(string richText)
        {
            return richText?.Replace("♂", "<sprite name=\"male\" tint=1>")
                .Replace("♀", "<sprite name=\"female\" tint=1>");
        }

        private string StripBrTags(string richText)
        {
            // Only these two self-closing spellings are removed; a plain <br> is kept.
            return richText?.Replace("<br />", string.Empty)
                .Replace("<br/>", string.Empty);
        }

        private string StripComputerSearchMarkupTags(string richText)
        {
            string processed = richText;
            processed = StripTags(processed, "span");
            processed = StripTags(processed, "p");
            processed = StripTags(processed, "strong");
            processed = StripTags(processed, "em");
            processed = StripBrTags(processed);

            return processed;
        }

        private string StripTags(string richText, string tagTextOnly)
        {
            // Only bare tags with no attributes are removed; for example <span class="x"> stays.
            return richText?.Replace($"<{tagTextOnly}>", string.Empty)
                .Replace($"</{tagTextOnly}>", string.Empty);
        }

        private string TransformCardNameGxMarkersIntoAppropriateSpriteTagForCardFormat(string cardName, ICardFormatFlags formatFlags)
        {
            // The three-flag case is tested first because a tag-team ultra beast GX card also
            // passes both two-flag tests. TagTeam, UltraBeast and GX together give gx3; UltraBeast
            // and GX give gx2; TagTeam and GX give gx1; anything else gives gx0.
            string spriteTagForGXMarkupInCardName = NormalGxSpriteTagInCardName;
            if (IsTagTeamUltraBeastGX(formatFlags))
            {
                spriteTagForGXMarkupInCardName = TagTeamUltraBeastGxSpriteTagInCardName;
            }
            else if (IsUltraBeastGX(formatFlags))
            {
                spriteTagForGXMarkupInCardName = UltraBeastGxSpriteTagInCardName;
            }
            else if (IsTagTeamGX(formatFlags))
            {
                spriteTagForGXMarkupInCardName = TagTeamGxSpriteTagInCardName;
            }

            return ReplaceGxCardNameWithSpriteTags(cardName, spriteTagForGXMarkupInCardName);
        }

        private string ReplaceExCardNameWithSpriteTags(string richText)
        {
            // Unlike the attack pattern, this one has no punctuation group, so in "EX." the period
            // stays as ordinary text after the sprite.
            const string rawCardNameExPattern = @"((<i>)?(?<leadingChar>-?)(<i>)?{?(?<ex>EX)}?(?<trailingChar>-?)(</i>)?)";
            return Regex.Replace(richText, rawCardNameExPattern, (match) => ProcessExCardNameMatch(match));
        }

        public string ReplaceExLowerInCardNameWithSpriteTag(string input, ICardFormatFlags formatFlags)
        {
            // The Tera flag selects the tera variant of the lowercase-ex sprite.
            var spriteTag = formatFlags.HasFlag(formatFlagsProvider.Tera) ? "ex_lower_tera" : "ex_lower";

            // Only a suffix is handled: "Charizard ex" has length 12, so Substring(0, 9) keeps
            // "Charizard" and appends " <sprite name="ex_lower">". "Mew-ex" becomes "Mew <sprite
            // name="ex_lower">".
            if (input.EndsWith(" ex")
                || input.EndsWith("-ex"))
            {
                return input.Substring(0, input.Length - 3) + $" <sprite name=\"{spriteTag}\">";
            }
            return input;
        }

        private string ProcessExCardNameMatch(Match match)
        {
            bool leadingDash = match.Groups["leadingChar"].Value == "-";
            bool trailingDash = match.Groups["trailingChar"].Value == "-";

            // A dash becomes a space, e.g. "Mewtwo-EX" becomes "Mewtwo <sprite name="ex">".
            return $"{(leadingDash ? " " : string.Empty)}{ExInSpriteNameTag}{(trailingDash ? " " : string.Empty)}";
        }

        private string ReplacePrismStarInCardNameWithSpriteTag(string richText)
        {
            return richText?.Replace("{*}", PrismStarInCardNameSpriteTag);
        }

        private string ReplaceVInCardNameWithSpriteTag(string richText)
        {
            return Regex.Replace(richText, " V$", $" {VCardNameSpriteTag}");
        }

        private string ReplaceVMAXInCardNameWithSpriteTag(string richText)
        {
            // The dash form goes first so the dash turns into a space, e.g. "Eternatus-VMAX"
            // becomes "Eternatus <sprite name="vMax">". The inserted "vMax" differs in case, so
            // the ordinal bare-VMAX replace does not match it again.
            return richText?.Replace("-VMAX", $" {VMAXCardNameSpriteTag}")
                .Replace("VMAX", VMAXCardNameSpriteTag);
        }

        private string ReplaceVSTARInCardNameWithSpriteTag(string richText)
        {
            // Each dash-prefixed spelling is replaced before its bare spelling so the dash becomes
            // a space instead of staying before the sprite.
            return richText?.Replace("-VSTAR", $" {VSTAREnglishCardNameSpriteTag}")
                .Replace("VSTAR", VSTAREnglishCardNameSpriteTag)
                .Replace("-V ASTRO", $" {VSTARItalianCardNameSpriteTag}")
                .Replace("V ASTRO", VSTARItalianCardNameSpriteTag)
                .Replace("V-ASTRO", VSTARBrazilianPortugueseCardNameSpriteTag);
        }

        private string ReplaceVUNIONInCardNameWithSpriteTag(string richText)
        {
            // "-V-UNION" is handled before "V-UNION"; otherwise "X-V-UNION" would keep its leading
            // dash.
            return richText?.Replace("-V-UNION", $" {VUNIONEnglishCardNameSpriteTag}")
                .Replace("V-UNION", VUNIONEnglishCardNameSpriteTag)
                .Replace("V-UNIÓN", VUNIONSpanishCardNameSpriteTag)
                .Replace("-V UNIONE", $" {VUNIONItalianCardNameSpriteTag}")
                .Replace("V-UNIÃO", VUNIONBrazilianPortugueseCardNameSpriteTag);
        }

        private string ReplaceMegaTagInCardName(string cardName)
        {
            // Only a leading "M " or "M-" counts, e.g. "M Gardevoir" becomes the mega sprite, a
            // space, then "Gardevoir"; an M later in the name is untouched.
            return Regex.Replace(cardName, @"^M[- ]", $"{MegaInCardNameSpriteTag} ");
        }

        private string ReplaceGxCardNameWithSpriteTags(string rawCardNameText, string gxSpriteTag)
        {
            // Same shape as the card-name EX pattern, matching an uppercase GX with optional
            // italics, braces and dashes.
            const string rawCardNameGXPattern = @"((<i>)?(?<leadingChar>-?)(<i>)?{?(?<gx>GX)}?(?<trailingChar>-?)(</i>)?)";
            return Regex.Replace(rawCardNameText, rawCardNameGXPattern, (match) => ProcessGxCardNameMatch(match, gxSpriteTag));
        }

        private string ProcessGxCardNameMatch(Match match, string gxSpriteTag)
        {
            bool leadingDash = match.Groups["leadingChar"].Value == "-";
            bool trailingDash = match.Groups["trailingChar"].Value == "-";

            return $"{(leadingDash ? " " : string.Empty)}{gxSpriteTag}{(trailingDash ? " " : string.Empty)}";
        }

        private bool IsTagTeamUltraBeastGX(ICardFormatFlags formatFlags)
        {
            return formatFlags.HasFlag(formatFlagsProvider.TagTeam)
                && formatFlags.HasFlag(formatFlagsProvider.UltraBeast)
                && formatFlags.HasFlag(formatFlagsProvider.GX);
        }

        private bool IsUltraBeastGX(ICardFormatFlags formatFlags)
        {
            return formatFlags.HasFlag(formatFlagsProvider.UltraBeast)
                && formatFlags.HasFlag(formatFlagsProvider.GX);
        }

        private bool IsTagTeamGX(ICardFormatFlags formatFlags)
        {
            return formatFlags.HasFlag(formatFlagsProvider.TagTeam)
                && formatFlags.HasFlag(formatFlagsProvider.GX);
        }

        private string ReplaceBREAKInCardNameWithSpriteTag(string richText)
        {
            // Plain, case-sensitive replacement of BREAK and TURBO anywhere in the name with the
            // card-name BREAK sprites.
            return richText?.Replace("BREAK", BREAKEnglishCardNameSpriteTag)
                .Replace("TURBO", BREAKBrazilianPortugueseCardNameSpriteTag);
        }

        private string ReplaceBREAKInAttackWithSpriteTag(string richText)
        {
            // Same words as the card-name step, but mapped to the attack-text BREAK sprites.
            return richText?.Replace("BREAK", BREAKEnglishAttackTextSpriteTag)
                .Replace("TURBO", BREAKBrazilianPortugueseAttackTextSpriteTag);
        }
    }
}
