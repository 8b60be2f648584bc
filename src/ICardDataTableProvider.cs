/*
 * Supplies a single card data table.
 */
namespace CardDatabase.DataAccess
{
    public interface ICardDataTableProvider
    {
        CardDataTable GetCardDataTable();
    }
}
