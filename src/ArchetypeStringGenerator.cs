/*
 * Builds a string from a card's gameplay data: energy type, English name, HP, weakness,
 * resistance, and four attack names with their damages. A suffix is appended for the few cards
 * whose data would otherwise match another card's. The ICardDataRow and DataRow overloads both
 * reach the IArchetypeStringSource overload, going through the row's deprecated source DataRow and
 * then a DataRowArchetypeStringSource wrapper. Values are joined with no separators. Reordering
 * the appends or changing a sanitizer therefore changes the strings produced, and with them the
 * hashes that DeterministicHashValueGenerator derives.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using CardDatabase.DataAccess.Utilities;

namespace CardDatabase.DataAccess
{
	public class ArchetypeStringGenerator : IArchetypeStringGenerator
	{
		private const string EelektrikCardName = "Eelektrik";
		private const string DynamotorAttackName = "Dynamotor";
		private const string BasicEnergyVersionString = "_BasicEnergyVersion";

		private const string LegendaryStadiumLeftHalfStringSuffix = "_Left";
		private const string LegendaryStadiumRightHalfStringSuffix = "_Right";

		private const string LegendaryPyroductLeftHalfCardId = "me6_94";
		private const string LegendaryPyroductRightHalfCardId = "me6_95";
		private const string LegendarySummitLeftHalfCardId = "me6_96";
		private const string LegendarySummitRightHalfCardId = "me6_97";
		private const string LegendaryTrenchLeftHalfCardId = "me6_98";
		private const string LegendaryTrenchRightHalfCardId = "me6_99";
		/// <summary>
		/// Card IDs not listed here get no suffix from this map. Each stadium has one left and one
		/// right entry.
		/// </summary>
		private static readonly Dictionary<string, string> LegendaryStadiumHalfSuffixCardIds = new Dictionary<string, string> {
			{ LegendaryPyroductLeftHalfCardId, LegendaryStadiumLeftHalfStringSuffix },
			{ LegendaryPyroductRightHalfCardId, LegendaryStadiumRightHalfStringSuffix },
			{ LegendarySummitLeftHalfCardId, LegendaryStadiumLeftHalfStringSuffix },
			{ LegendarySummitRightHalfCardId, LegendaryStadiumRightHalfStringSuffix },
			{ LegendaryTrenchLeftHalfCardId, LegendaryStadiumLeftHalfStringSuffix },
			{ LegendaryTrenchRightHalfCardId, LegendaryStadiumRightHalfStringSuffix }
		};

		/// <summary>
		/// Converting to the underlying DataRow means both row types are read through the same
		/// column lookups.
		/// </summary>
		public string GenerateUniqueArchetypeString(ICardDataRow cardDataRow)
		{
			DataRow dataRow = cardDataRow.GetDeprecatedSourceDataRow();
			return GenerateUniqueArchetypeString(dataRow);
		}

		public string GenerateUniqueArchetypeString(DataRow dataRow)
		{
			DataRowArchetypeStringSource archetypeStringSource = new DataRowArchetypeStringSource(dataRow);
			return GenerateUniqueArchetypeString(archetypeStringSource);
		}

		/// <summary>
		/// Example: a "Lightning" "Pikachu" with HP 60, no weakness or resistance, and one attack
		/// "Gnaw" for "10" gives "LightningPikachu60Gnawdmg1=10dmg2=dmg3=dmg4=".
		/// </summary>
		public string GenerateUniqueArchetypeString(IArchetypeStringSource archetypeStringSource)
		{
			var enrichedProperties = new StringBuilder();
			enrichedProperties.Append(archetypeStringSource.CardEnergyType);
			enrichedProperties.Append(archetypeStringSource.EnglishCardName);
			enrichedProperties.Append(archetypeStringSource.HP);
			enrichedProperties.Append(archetypeStringSource.WeaknessType);
			enrichedProperties.Append(GetSanitizedWeaknessAmount(archetypeStringSource.WeaknessAmount));
			enrichedProperties.Append(archetypeStringSource.ResistanceType);
			enrichedProperties.Append(GetSanitizedResistanceAmount(archetypeStringSource.ResistanceAmount));

			//get action names
			for (int damageNum = 0; damageNum < 4; damageNum++)
			{
				// Only slots 0 to 3 are read, so the source's arrays must have at least four
				// entries or indexing throws.
				enrichedProperties.Append(archetypeStringSource.AttackNames[damageNum]);
				// The 1-based dmgN= labels keep each damage tied to its slot, even when attack
				// names are empty.
				enrichedProperties.Append($"dmg{damageNum + 1}={GetSanitizedDamageValue(archetypeStringSource.AttackDamages[damageNum])}");
			}

			// For most cards this is empty and adds nothing.
			var exceptionalDifferentiatingData = GetExceptionalDifferentiatingStringData(archetypeStringSource);
			enrichedProperties.Append(exceptionalDifferentiatingData);

			return enrichedProperties.ToString();
		}

		private string GetSanitizedWeaknessAmount(string originalValue)
		{
			// Both the multiplication sign and a lowercase x are removed, so "×2" and "x2" both
			// become "2". Null becomes empty.
			return originalValue?.Replace("×", string.Empty).Replace("x", string.Empty) ?? string.Empty;
		}

		private string GetSanitizedResistanceAmount(string originalValue)
		{
			// The Unicode minus and the subscript minus both become an ASCII hyphen, so "−30" and
			// "-30" produce the same text.
			return originalValue?.Replace("−", "-").Replace("₋", "-") ?? string.Empty;
		}

		private string GetSanitizedDamageValue(object originalValue)
		{
			// Anything that is not a string becomes empty. Unlike weakness, the multiplication
			// sign is kept as an x, e.g. "20×" becomes "20x".
			string originalValueAsString = originalValue as string ?? string.Empty;
			return originalValueAsString.Replace("×", "x");
		}

		private string GetExceptionalDifferentiatingStringData(IArchetypeStringSource archetypeStringSource)
		{
			// Eelektrik: versions of Dynamotor that attach a Basic Energy are told apart from the others.
			if (archetypeStringSource.EnglishCardName == EelektrikCardName)
			{
				// This name check is ordinal and case-sensitive.
				return GetEelektrikDifferentiatingString(archetypeStringSource);
			}

			// Legendary Stadiums (me6_94..me6_99): the Left/Right halves share all other data,
			// so a half-specific suffix keeps their archetype strings unique.
			if (LegendaryStadiumHalfSuffixCardIds.TryGetValue(archetypeStringSource.CardId, out var halfSuffix))
			{
				// This is "_Left" or "_Right", taken from the map above.
				return halfSuffix;
			}

			return string.Empty;
		}

		private string GetEelektrikDifferentiatingString(IArchetypeStringSource archetypeStringSource)
		{
			// Is the first attack Dynamotor?
			string firstAttackName = archetypeStringSource.AttackNames[0];
			// Only the first attack slot is examined; Dynamotor in a later slot adds no suffix.
			if (!IsDynamotorAbility(firstAttackName))
			{
				return string.Empty;
			}

			// Does its effect state the type of Energy Card the user will be attaching?
			string firstAttackDescription = archetypeStringSource.AttackDescriptions[0];
			if (SpecifiesBasicEnergyAttachment(firstAttackDescription))
			{
				// With this suffix, the Basic Energy version of Dynamotor gets a different string
				// from other Eelektrik cards with identical stats.
				return BasicEnergyVersionString;
			}

			return string.Empty;
		}

		/// <summary>
		/// The name only has to contain "Dynamotor" in any casing; for example, "dynamotor"
		/// matches.
		/// </summary>
		private bool IsDynamotorAbility(string abilityName)
		{
			// We use IndexOf instead of Contains, because older .NET versions do not support Contains(string, StringComparison).
			return abilityName.IndexOf(DynamotorAttackName, System.StringComparison.OrdinalIgnoreCase) >= 0;
		}

		private bool SpecifiesBasicEnergyAttachment(string cardText)
		{
			// Empty or null text never counts as specifying Basic Energy.
			if (string.IsNullOrEmpty(cardText)) { return false; }
			return _basicEnergySpriteRegex.IsMatch(cardText);
		}

		// Matches the word "Basic", a <sprite> tag and the word "Energy", separated by whitespace.
		private static readonly System.Text.RegularExpressions.Regex _basicEnergySpriteRegex
			= new System.Text.RegularExpressions.Regex(@"\bBasic\s+<sprite[^>]*>\s+Energy\b", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
	}
}
