/*
 * Holds the lazily filled values of one CardActionDataRow, where a null field means not yet read
 * from the parent card.
 */
namespace CardDatabase.DataAccess
{
    public class CardActionDataRowValuesCache
    {
        internal int? ActionId;

        internal int? ActionIndex;

        internal int? Type;

        internal string Name;

        internal string RichTextName;

        internal string RichTextText;

        internal string Text;

        internal string Cost;

        internal string Damage;
    }
}
