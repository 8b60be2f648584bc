using System.Collections.Generic;

namespace CardDatabase.DataAccess.CardFormat
{
    /// <summary>
    /// The known card formats, looked up by format character, display name or flag.
    /// </summary>
    public interface ICardFormatManifest
    {
        int FormatsCount { get; }
        int GetBitIndex(char formatChar);
        bool TryGetFormatFlag(string formatDisplayName, out FormatFlag formatFlag);
        bool TryGetFormatDefinition(FormatFlag formatFlag, out CardFormatDefinition formatDefinition);
        IEnumerable<CardFormatDefinition> GetCardFormatDefinitions();
    }
}
