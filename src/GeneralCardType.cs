/*
 * Holds the same three kinds, in the same order, as the byte-backed CardCategory.
 */
namespace CardDatabase.DataAccess
{
    public enum GeneralCardType
    {
        Pokemon,
        Trainer,
        Energy,
    }
}
