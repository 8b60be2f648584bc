/*
 * Card fields that ArchetypeStringGenerator concatenates. The three array members are read at
 * indices 0 to 3, so implementations return at least four entries.
 */
namespace CardDatabase.DataAccess.Utilities
{
    public interface IArchetypeStringSource
    {
        string CardEnergyType { get; }
        string EnglishCardName { get; }
        int HP { get; }
        string WeaknessType { get; }
        string WeaknessAmount { get; }
        string ResistanceType { get; }
        string ResistanceAmount { get; }
        string[] AttackNames { get; }
        string[] AttackDescriptions { get; }
        string[] AttackDamages { get; }
        string CardId { get; }
    }
}
