/*
 * Supplies the attack table that maps attack IDs to card slots.
 */
namespace CardDatabase.DataAccess
{
    public interface ICardActionTableProvider
    {
        CardActionTable GetCardActionTable();
    }
}
