/*
 * Contract for producing archetype strings from a card row, a raw DataRow, or an
 * IArchetypeStringSource.
 */
using System.Data;
using CardDatabase.DataAccess.Utilities;

namespace CardDatabase.DataAccess
{
	public interface IArchetypeStringGenerator
	{
		string GenerateUniqueArchetypeString(ICardDataRow cardDataRow);
		string GenerateUniqueArchetypeString(DataRow dataRow);
		string GenerateUniqueArchetypeString(IArchetypeStringSource archetypeStringSource);
	}
}
