using System.Collections.Generic;

namespace CardDatabase.DataAccess
{
    /// <summary>
    /// Source of the rarity definitions that RarityManifest loads; the library's caller supplies it.
    /// </summary>
    public interface IRarityDefinitionsProvider
    {
        IEnumerable<RarityDefinition> GetRarityDefinitions();
    }
}
