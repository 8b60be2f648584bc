/*
 * Takes a snapshot of the provider's rarity definitions and indexes them by rarity code and by
 * internal name for lookups.
 */
using System.Collections.Generic;
using System.Linq;

namespace CardDatabase.DataAccess
{
	public class RarityManifest : IRarityManifest
	{
		private readonly IEnumerable<RarityDefinition> rarityDefinitions;
		private readonly Dictionary<string, RarityDefinition> rarityCodeToRarityDefinitionMap;
		private readonly Dictionary<string, RarityDefinition> internalNameToRarityDefinitionMap;

		public RarityManifest(IRarityDefinitionsProvider rarityDefinitionsProvider)
		{
			// Copying to an array means later enumerations and lookups all see the same set of
			// definitions.
			rarityDefinitions = rarityDefinitionsProvider.GetRarityDefinitions().ToArray(); // Lock it in for reproducibility
			// ToDictionary throws on a duplicate key, so rarity codes, and likewise internal
			// names, must be unique across the definitions.
			rarityCodeToRarityDefinitionMap = rarityDefinitions.ToDictionary(rd => rd.RarityCode);
			internalNameToRarityDefinitionMap = rarityDefinitions.ToDictionary(rd => rd.InternalName);
		}

		public IEnumerable<RarityDefinition> GetRarityDefinitions()
		{
			return this.rarityDefinitions;
		}

		public RarityDefinition GetRarityFromCode(string rarityCode)
		{
			// An unknown code throws KeyNotFoundException. TryGetRarityFromCode is the
			// non-throwing alternative.
			return rarityCodeToRarityDefinitionMap[rarityCode];
		}

		public bool TryGetRarityFromCode(string rarityCode, out RarityDefinition rarityDefinition)
		{
			return rarityCodeToRarityDefinitionMap.TryGetValue(rarityCode, out rarityDefinition);
		}

		public RarityDefinition GetRarityFromInternalName(string internalName)
		{
			return internalNameToRarityDefinitionMap[internalName];
		}
	}
}
