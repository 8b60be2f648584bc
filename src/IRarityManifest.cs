using System.Collections.Generic;

namespace CardDatabase.DataAccess
{
    /// <summary>
    /// Rarity definitions looked up by rarity code or internal name.
    /// </summary>
    public interface IRarityManifest
    {
        IEnumerable<RarityDefinition> GetRarityDefinitions();
        RarityDefinition GetRarityFromCode(string rarityCode);
        bool TryGetRarityFromCode(string rarityCode, out RarityDefinition rarityDefinition);
        RarityDefinition GetRarityFromInternalName(string internalName);
    }
}
