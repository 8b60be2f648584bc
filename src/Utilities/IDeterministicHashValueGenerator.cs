/*
 * Contract for hashing a card's archetype data or one of its attacks from a card row, a raw
 * DataRow or a source object, plus hashing any string directly.
 */
using System.Data;

namespace CardDatabase.DataAccess.Utilities
{
	public interface IDeterministicHashValueGenerator
	{
		int GenerateArchetypeHashValue(CardDataRow cardDataRow);
		int GenerateArchetypeHashValue(DataRow rawCardDataRow);
		int GenerateArchetypeHashValue(IArchetypeStringSource archetypeStringSource);
		int GenerateAttackHashValue(CardDataRow cardDataRow, int attackIndex);
		int GenerateAttackHashValue(DataRow dataRow, int attackIndex);
		int GenerateAttackHashValue(IAttackHashValueSource attackHashValueSource);
		int GenerateHashValue(string sourceStringValue);
	}
}
