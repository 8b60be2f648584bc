/*
 * Gives one character property for each of the 37 formats in the built-in definition list, in the
 * same order. It also offers a lookup from a format's display name to its character that returns
 * false for an unknown name.
 */
namespace CardDatabase.DataAccess.CardFormat
{
    /// <summary>
    /// The one-character code of each format, by format.
    /// </summary>
    public interface IFormatCharsProvider
    {
        char BasicEnergy { get; }
        char BasicStage { get; }
        char Stage1 { get; }
        char Stage2 { get; }
        char GX { get; }
        char EX { get; }
        char PrismStar { get; }
        char Supporter { get; }
        char Item { get; }
        char Stadium { get; }
        char Tool { get; }
        char SpecialEnergy { get; }
        char Break { get; }
        char Mega { get; }
        char TagTeam { get; }
        char Restored { get; }
        char UltraBeast { get; }
        char VMax { get; }
        char V { get; }
        char AceSpec { get; }
        char ItemPokemon { get; }
        char SingleStrike { get; }
        char RapidStrike { get; }
        char VUnion { get; }
        char LVX { get; }
        char FusionStrike { get; }
        char VStar { get; }
        char Radiant { get; }
        char Plasma { get; }
        /// <summary>
        /// Distinct from EX: the built-in list gives ex 'x' and EX 'E'.
        /// </summary>
        char ex { get; }
        char Tera { get; }
        char Ancient { get; }
        char Future { get; }
        char Legend { get; }
        char Promo { get; }
        char TrainerOwned { get; }
        char MegaEvolutionEx { get; }
        bool TryGetFormatChar(string formatDisplayName, out char formatChar);
    }
}
