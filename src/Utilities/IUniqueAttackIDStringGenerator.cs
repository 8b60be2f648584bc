using System.Data;

namespace CardDatabase.DataAccess.Utilities
{
	/// <summary>
	/// Generates unique attack ID strings.
	/// </summary>
	public interface IUniqueAttackIDStringGenerator
	{ 
		/// <summary>
		/// Gives a unique string name for the attack. 
		/// e.g. "A3_002_a2" -> card with id "cardID" = A3_002, attack index 2
		/// </summary>
		/// <param name="cardDataRow">The data row representing the card.</param>
		/// <param name="attackIndex">Index of the attack.</param>
		/// <returns>A unique string identifying the attack.</returns>
		string GenerateUniqueAttackIDString(CardDataRow cardDataRow, int attackIndex);

		/// <summary>
		/// Gives a unique string name for the attack. 
		/// e.g. "A3_002_a2" -> card with id "cardID" = A3_002, attack index 2
		/// </summary>
		/// <param name="dataRow">The data row representing the card.</param>
		/// <param name="attackIndex">Index of the attack.</param>
		/// <returns>A unique string identifying the attack.</returns>
		string GenerateUniqueAttackIDString(DataRow dataRow, int attackIndex);

		/// <summary>
		/// Gives a unique string name for the attack. 
		/// e.g. "A3_002_a2" -> card with id "cardID" = A3_002, attack index 2
		/// </summary>
		/// <param name="attackHashValueSource">Attack Hash value source that contains the CardId and AttackIndex.</param>
		/// <returns>A unique string identifying the attack.</returns>
		string GenerateUniqueAttackIDString(IAttackHashValueSource attackHashValueSource);
	}
}
