/*
 * Forms an attack's ID string by joining the card ID and the attack index. The three overloads
 * differ only in where the card ID comes from.
 */
using System.Data;
using CardDatabase.DataAccess.Utilities;

namespace CardDatabase.DataAccess
{
	public class UniqueAttackIDStringGenerator : IUniqueAttackIDStringGenerator
	{
		public string GenerateUniqueAttackIDString(CardDataRow cardDataRow, int attackIndex)
		{
			return GetStringHash(cardDataRow.CardID, attackIndex);
		}

		public string GenerateUniqueAttackIDString(DataRow dataRow, int attackIndex)
		{
			// The "cardID" column is read with ToString, so a DBNull value yields an empty card
			// ID.
			string cardId = dataRow["cardID"].ToString();
			return GetStringHash(cardId, attackIndex);
		}

		public string GenerateUniqueAttackIDString(IAttackHashValueSource attackHashValueSource)
		{
			return GetStringHash(attackHashValueSource.CardId, attackHashValueSource.AttackIndex);
		}

		private string GetStringHash(string cardId, int attackIndex)
		{
			// Example: card "A3_002" with attack index 2 gives "A3_002_a2".
			return $"{cardId}_a{attackIndex}";
		}
	}
}
