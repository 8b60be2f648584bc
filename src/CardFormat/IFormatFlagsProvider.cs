/*
 * Gives the flags for 30 of the 37 built-in formats; Restored, ACE SPEC, Radiant, Plasma, Ancient,
 * Future and Legend have no property here. The stage flags come back as an array, the form that
 * ICardFormatFlags.HasExactlyOneOf takes.
 */
namespace CardDatabase.DataAccess.CardFormat
{
    /// <summary>
    /// The flag of each format that the library reads, by format.
    /// </summary>
    public interface IFormatFlagsProvider
    {
        FormatFlag BasicEnergy { get; }
        FormatFlag BasicStage { get; }
        FormatFlag Stage1 { get; }
        FormatFlag Stage2 { get; }
        FormatFlag GX { get; }
        FormatFlag EX { get; }
        FormatFlag PrismStar { get; }
        FormatFlag Supporter { get; }
        FormatFlag Item { get; }
        FormatFlag Stadium { get; }
        FormatFlag Tool { get; }
        FormatFlag SpecialEnergy { get; }
        FormatFlag BREAK { get; }
        FormatFlag Mega { get; }
        FormatFlag TagTeam { get; }
        FormatFlag UltraBeast { get; }
        FormatFlag VMAX { get; }
        FormatFlag V { get; }
        FormatFlag ItemPokemon { get; }
        FormatFlag SingleStrike { get; }
        FormatFlag RapidStrike { get; }
        FormatFlag VUNION { get; }
        FormatFlag LVX { get; }
        FormatFlag FusionStrike { get; }
        FormatFlag VSTAR { get; }
        /// <summary>
        /// Distinct from EX, just as the built-in list gives them different characters ('x' and
        /// 'E').
        /// </summary>
        FormatFlag ex { get; }
        FormatFlag Tera { get; }
        FormatFlag Promo { get; }
        FormatFlag TrainerOwned { get; }
        FormatFlag MegaEvolutionEx { get; }
        FormatFlag[] GetFormatFlagsRepresentingCardStages();
    }
}
