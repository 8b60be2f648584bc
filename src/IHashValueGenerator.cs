/*
 * Maps a string to an int hash value.
 */
namespace CardDatabase.DataAccess
{
    public interface IHashValueGenerator
    {
        int GenerateHashValue(string sourceString);
    }
}
