/*
 * Carries a card's ID, set, number and variant code for variant-aware comparison.
 */
namespace CardDatabase.DataAccess.Providers
{
	public class CardVariantComparisonDataDto
	{
		public string CardId { get; set; }
		public string CardSetId { get; set; }
		public int CardNumber { get; set; }
		public string VariantCode { get; set; }
	}
}
