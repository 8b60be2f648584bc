/*
 * Supplies card format definitions, such as HardCodedCardFormatDefinitionsProvider's built-in
 * list.
 */
using System.Collections.Generic;

namespace CardDatabase.DataAccess.CardFormat
{
    public interface ICardFormatDefinitionsProvider
    {
        IEnumerable<CardFormatDefinition> GetCardFormatDefinitions();
    }
}
