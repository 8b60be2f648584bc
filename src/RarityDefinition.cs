/*
 * Immutable rarity record with value equality over all five properties and a ToString that is
 * formatted once and then cached.
 */
namespace CardDatabase.DataAccess
{
	public class RarityDefinition
	{
		public string RarityCode { get; }
		public string InternalName { get; }
		public int RaritySortValue { get; }
		public string Visibility { get; }
		public int VFXTier { get; }

		/// <summary>
		/// When omitted, visibility defaults to "HIDDEN" and the VFX tier to 0.
		/// </summary>
		public RarityDefinition(string rarityCode, string internalName, int raritySortValue, string visibility = "HIDDEN", int vfxTier = 0)
		{
			RarityCode = rarityCode;
			InternalName = internalName;
			RaritySortValue = raritySortValue;
			Visibility = visibility;
			VFXTier = vfxTier;
		}

		private string _cachedString = string.Empty;

		public override string ToString()
		{
			// The formatted text always contains " (", so it is never empty. It is therefore built
			// on the first call only.
			if (string.IsNullOrEmpty(_cachedString))
			{
				_cachedString = $"{InternalName} ({RarityCode}, {RaritySortValue}, {Visibility}, {VFXTier})";
			}
			return _cachedString;
		}

		public override bool Equals(object obj)
		{
			// The exact runtime types must match, so a subclass instance never equals a base
			// instance.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			else
			{
				var other = (RarityDefinition)obj;
				return RarityCode == other.RarityCode &&
					InternalName == other.InternalName &&
					RaritySortValue == other.RaritySortValue &&
					Visibility == other.Visibility &&
					VFXTier == other.VFXTier;
			}
		}

		public override int GetHashCode()
		{
			// Each field's hash is folded in by multiplying by 23 and adding. Unchecked lets
			// overflow wrap around instead of throwing.
			unchecked
			{
				int hashCode = 17;
				hashCode = hashCode * 23 + RarityCode.GetHashCode();
				hashCode = hashCode * 23 + InternalName.GetHashCode();
				hashCode = hashCode * 23 + RaritySortValue.GetHashCode();
				hashCode = hashCode * 23 + Visibility.GetHashCode();
				hashCode = hashCode * 23 + VFXTier.GetHashCode();
				return hashCode;
			}
		}
	}
}
