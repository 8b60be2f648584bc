/*
 * Returns a normalized form of the given search text.
 */
namespace CardDatabase.DataAccess.Utilities
{
    public interface ISearchTextNormalizer
    {
        string Normalize(string text);
    }
}
