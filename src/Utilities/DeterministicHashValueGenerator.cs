/*
 * Turns card data into int hashes. Each overload first asks a string generator for a string, then
 * passes it to GenerateHashValue. Archetype hashes come from the archetype string, while attack
 * hashes depend only on the card ID and attack index. Results are as repeatable as those strings
 * and the hash function are.
 */
using System.Data;

namespace CardDatabase.DataAccess.Utilities
{
	public class DeterministicHashValueGenerator : IDeterministicHashValueGenerator
	{
		private readonly IUniqueAttackIDStringGenerator uniqueAttackIDStringGenerator;
		private readonly IArchetypeStringGenerator archetypeStringGenerator;
		private readonly IHashValueGenerator hashValueGenerator;

		/// <summary>
		/// Only the hash generator has a default; the two string generators are stored as given.
		/// </summary>
		public DeterministicHashValueGenerator(IUniqueAttackIDStringGenerator uniqueAttackIDStringGenerator, IArchetypeStringGenerator archetypeStringGenerator, IHashValueGenerator hashValueGenerator = null)
		{
			this.uniqueAttackIDStringGenerator = uniqueAttackIDStringGenerator;
			this.archetypeStringGenerator = archetypeStringGenerator;
			// Switching the default hash function would change every hash this class returns.
			this.hashValueGenerator = hashValueGenerator ?? new MurMurHash3Generator(); // Default
		}

		public int GenerateArchetypeHashValue(CardDataRow cardDataRow)
		{
			string uniqueString = archetypeStringGenerator.GenerateUniqueArchetypeString(cardDataRow);
			return GenerateHashValue(uniqueString);
		}

		public int GenerateArchetypeHashValue(DataRow rawCardDataRow)
		{
			string uniqueString = archetypeStringGenerator.GenerateUniqueArchetypeString(rawCardDataRow);
			return GenerateHashValue(uniqueString);
		}

		public int GenerateArchetypeHashValue(IArchetypeStringSource archetypeStringSource)
		{
			string uniqueString = archetypeStringGenerator.GenerateUniqueArchetypeString(archetypeStringSource);
			return GenerateHashValue(uniqueString);
		}

		public int GenerateAttackHashValue(CardDataRow cardDataRow, int attackIndex)
		{
			string uniqueString = uniqueAttackIDStringGenerator.GenerateUniqueAttackIDString(cardDataRow, attackIndex);
			return GenerateHashValue(uniqueString);
		}

		public int GenerateAttackHashValue(DataRow dataRow, int attackIndex)
		{
			string uniqueString = uniqueAttackIDStringGenerator.GenerateUniqueAttackIDString(dataRow, attackIndex);
			return GenerateHashValue(uniqueString);
		}

		public int GenerateAttackHashValue(IAttackHashValueSource attackHashValueSource)
		{
			string uniqueString = uniqueAttackIDStringGenerator.GenerateUniqueAttackIDString(attackHashValueSource);
			return GenerateHashValue(uniqueString);
		}

		/// <summary>
		/// Callers can also hash any string directly through the same function.
		/// </summary>
		public int GenerateHashValue(string sourceStringValue)
		{
			return hashValueGenerator.GenerateHashValue(sourceStringValue);
		}
	}
}
