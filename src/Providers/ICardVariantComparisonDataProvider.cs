namespace CardDatabase.DataAccess.Providers
{
    /// <summary>
    /// Per-card comparison data for DataDrivenCardIdComparer; its caller supplies it.
    /// </summary>
    public interface ICardVariantComparisonDataProvider
    {
        bool TryGetCardVariantComparisonDataByCardId(string cardId, out CardVariantComparisonDataDto cardVariantComparisonData);
    }
}
