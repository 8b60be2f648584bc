/*
 * Implements IRarityManifest with no rarities. Enumeration yields nothing and TryGetRarityFromCode
 * reports failure with a null definition. Both direct lookups always throw
 * InvalidOperationException, so callers that may meet unknown codes must use the Try method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CardDatabase.DataAccess
{
    public class NullRarityManifest : IRarityManifest
    {
        public IEnumerable<RarityDefinition> GetRarityDefinitions()
        {
            return Enumerable.Empty<RarityDefinition>();
        }

        public RarityDefinition GetRarityFromCode(string rarityCode)
        {
            throw new InvalidOperationException("NullRarityManifest contains no rarity values.");
        }

        public bool TryGetRarityFromCode(string rarityCode, out RarityDefinition rarityDefinition)
        {
            rarityDefinition = null;
            return false; 
        }

        public RarityDefinition GetRarityFromInternalName(string internalName)
        {
            throw new InvalidOperationException("NullRarityManifest contains no rarity values.");
        }
    }
}
