/*
 * Builds the column schema for a card table in one language by lazily yielding new DataColumn
 * objects in a fixed order. English text columns come first, then four slots each of action names,
 * texts and costs. A localized block follows only for languages other than English, then the
 * rarity code columns, then the language-independent stats and metadata. The yield order fixes the
 * column order of any table built from it. Each enumeration creates fresh instances, so a table
 * can take them without sharing columns with another table.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace CardDatabase.DataAccess
{
    public class NecessaryDataColumnsProvider : IDataColumnsProvider
    {
        /// <summary>
        /// This is an iterator, so none of its body runs until enumeration starts; a null
        /// languageCode therefore throws at the first MoveNext rather than at the call.
        /// </summary>
        public IEnumerable<DataColumn> GetDataColumns(string languageCode)
        {
            // The upper-cased code is used both for the English check and for the localized column
            // names, e.g. "fr" becomes "FR" and "en" becomes "EN".
            string capitalizedLanguageCode = languageCode.ToUpper();

            //English text values that are required by the framework. 
            yield return new DataColumn("EN Format", typeof(string));
            yield return new DataColumn("EN Type", typeof(string));

            // Slots 0 through 3 give four action-name columns; the same four indices recur below
            // for action text, cost, damage, type and id.
            yield return new DataColumn(CardColumnNames.EnglishActionName(0), typeof(string));
            yield return new DataColumn(CardColumnNames.EnglishActionName(1), typeof(string));
            yield return new DataColumn(CardColumnNames.EnglishActionName(2), typeof(string));
            yield return new DataColumn(CardColumnNames.EnglishActionName(3), typeof(string));

            yield return new DataColumn(CardColumnNames.EnglishActionText(0), typeof(string));
            yield return new DataColumn(CardColumnNames.EnglishActionText(1), typeof(string));
            yield return new DataColumn(CardColumnNames.EnglishActionText(2), typeof(string));
            yield return new DataColumn(CardColumnNames.EnglishActionText(3), typeof(string));

            yield return new DataColumn(CardColumnNames.ActionCost(0), typeof(string));
            yield return new DataColumn(CardColumnNames.ActionCost(1), typeof(string));
            yield return new DataColumn(CardColumnNames.ActionCost(2), typeof(string));
            yield return new DataColumn(CardColumnNames.ActionCost(3), typeof(string));

            // A DefaultValue of string.Empty makes new rows hold an empty string here instead of
            // DBNull; columns yielded without a default, such as "EN Card #", start as DBNull.
            yield return new DataColumn("EN Card Name", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("LocalizedCardName", typeof(string)) { DefaultValue = string.Empty };

            yield return new DataColumn("EN Card #", typeof(string));
            yield return new DataColumn("longFormID", typeof(string)) { DefaultValue = string.Empty };

            yield return new DataColumn("EN Expansion Denominator", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("extraSearchText", typeof(string)) { DefaultValue = string.Empty };

            //Non-English localization values for EN-specific columns. 
            if (capitalizedLanguageCode != "EN")
            {
                // This block runs only when the upper-cased code is not "EN", so an English table
                // gets no localized duplicates. It adds nine columns: one card name plus four
                // action names and four action texts.
                yield return new DataColumn(CardColumnNames.LocalizedCardNameForLanguage(capitalizedLanguageCode), typeof(string));

                yield return new DataColumn(CardColumnNames.LocalizedActionName(0, capitalizedLanguageCode), typeof(string));
                yield return new DataColumn(CardColumnNames.LocalizedActionName(1, capitalizedLanguageCode), typeof(string));
                yield return new DataColumn(CardColumnNames.LocalizedActionName(2, capitalizedLanguageCode), typeof(string));
                yield return new DataColumn(CardColumnNames.LocalizedActionName(3, capitalizedLanguageCode), typeof(string));

                yield return new DataColumn(CardColumnNames.LocalizedActionText(0, capitalizedLanguageCode), typeof(string));
                yield return new DataColumn(CardColumnNames.LocalizedActionText(1, capitalizedLanguageCode), typeof(string));
                yield return new DataColumn(CardColumnNames.LocalizedActionText(2, capitalizedLanguageCode), typeof(string));
                yield return new DataColumn(CardColumnNames.LocalizedActionText(3, capitalizedLanguageCode), typeof(string));
            }

            // The rarity columns follow the optional localized block, so their position shifts by
            // nine columns between English and other languages.
            foreach (DataColumn rarityColumn in GetRarityColumns())
            {
                yield return rarityColumn;
            }

            //Remaining (non-translated or localized-specific) data for each card. 
            yield return new DataColumn("HP", typeof(int));
            // Retreat defaults to 0, but HP has no default and stays DBNull until set.
            yield return new DataColumn("Retreat", typeof(int)) { DefaultValue = 0 };
            // Damage is stored as a string, unlike HP and Retreat, so any non-numeric text in it
            // is kept as is.
            yield return new DataColumn(CardColumnNames.ActionDamage(0), typeof(string));
            yield return new DataColumn(CardColumnNames.ActionDamage(1), typeof(string));
            yield return new DataColumn(CardColumnNames.ActionDamage(2), typeof(string));
            yield return new DataColumn(CardColumnNames.ActionDamage(3), typeof(string));

            yield return new DataColumn("EN Weakness Type", typeof(string)) { DefaultValue = string.Empty }; 
            yield return new DataColumn("Weakness Amount", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("EN Resistance Type", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("Resistance Amount", typeof(string)) { DefaultValue = string.Empty };

            yield return new DataColumn("EN Evolves From", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("Ultra Beast?", typeof(string)) { DefaultValue = string.Empty };

            yield return new DataColumn("variant", typeof(uint)) { DefaultValue = CardVariant.Standard };
            yield return new DataColumn("Regulations symbol", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("Release Date", typeof(string));
            // The OLE Automation form of DateTime.MaxValue is the largest possible date, so rows
            // without a real release date sort after all dated rows in ascending order.
            yield return new DataColumn("OA Release Date", typeof(double)) { DefaultValue = DateTime.MaxValue.ToOADate() };

            yield return new DataColumn("archetypeID", typeof(int));
            yield return new DataColumn("cardID", typeof(string));
            // The default is cast to byte to match the column's byte type.
            yield return new DataColumn("category", typeof(byte)) { DefaultValue = (byte)0 }; 
            yield return new DataColumn("quantity", typeof(int)) { DefaultValue = 0 };

            yield return new DataColumn("baseEvolution", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("evolvesInto", typeof(string)) { DefaultValue = string.Empty };

            yield return new DataColumn("Group ID", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("Craftable", typeof(bool)) { DefaultValue = false };
            yield return new DataColumn("CraftableDateUnixTime", typeof(long)) { DefaultValue = UnixTimeConstants.DateTimeMaxValueInUnixTime };

            // Action type and id columns are ints with no default, so unused slots stay DBNull.
            yield return new DataColumn(CardColumnNames.ActionType(0), typeof(int));
            yield return new DataColumn(CardColumnNames.ActionType(1), typeof(int));
            yield return new DataColumn(CardColumnNames.ActionType(2), typeof(int));
            yield return new DataColumn(CardColumnNames.ActionType(3), typeof(int));

            yield return new DataColumn(CardColumnNames.ActionID(0), typeof(int));
            yield return new DataColumn(CardColumnNames.ActionID(1), typeof(int));
            yield return new DataColumn(CardColumnNames.ActionID(2), typeof(int));
            yield return new DataColumn(CardColumnNames.ActionID(3), typeof(int));

            yield return new DataColumn("Foil Effect", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("Foil Mask", typeof(string)) { DefaultValue = string.Empty };

            yield return new DataColumn("CompSea Card Number", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("Variant Suffix", typeof(string)) { DefaultValue = string.Empty };

            yield return new DataColumn("setCode", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("seriesCode", typeof(string)) { DefaultValue = string.Empty };

            yield return new DataColumn("Set Suffix", typeof(string)) { DefaultValue = string.Empty };
            yield return new DataColumn("HiddenUntilOwned", typeof(bool)) { DefaultValue = false };
        }

        /// <summary>
        /// Yields three string rarity code columns with no default, so a row without codes holds
        /// DBNull in each; fresh instances are created on every call.
        /// </summary>
        private IEnumerable<DataColumn> GetRarityColumns()
        {
            yield return new DataColumn("CompSea Rarity Code", typeof(string)); 
            yield return new DataColumn("Dust Rarity Code", typeof(string));
            yield return new DataColumn("Loc Rarity Code", typeof(string));
        }
    }
}
