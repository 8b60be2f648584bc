/*
 * Wraps one row of the action table and exposes its fields. cardID, actionIndex and actionId are
 * read straight from the row, while name, text, cost, damage and type are fetched from the parent
 * card at the row's action index. The parent card is looked up through the card database on first
 * use and kept. Each derived value is cached in a CardActionDataRowValuesCache so later reads skip
 * the lookup.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace CardDatabase.DataAccess
{
    public class CardActionDataRow : ICardActionDataRow
    {
        public static class ActionColumnNames
        {
            public const string CardID = "cardID";
            public const string ActionIndex = "actionIndex";
            public const string ActionId = "actionId";
        }

        private readonly DataRow sourceDataRow;
        private readonly CardActionDataRowValuesCache valuesCache;
        private readonly string language;
        private readonly IQueryableCardDatabase cardDb;
        /// <summary>
        /// Filled lazily by ParentCard and null until its first access.
        /// </summary>
        private CardDataRow parentCard;
        public CardActionDataRow(DataRow sourceRow, IQueryableCardDatabase cardDatabase, string targetLanguage)
        {
            if (sourceRow == null || cardDatabase == null)
            {
                throw new ArgumentNullException();
            }

            this.cardDb = cardDatabase;
            this.sourceDataRow = sourceRow;
            this.language = targetLanguage;
            this.valuesCache = new CardActionDataRowValuesCache();            
        }

        public string CardID => (string)this.sourceDataRow[ActionColumnNames.CardID];

        public ICardDataRow ParentCard => this.parentCard ?? (this.parentCard = this.cardDb.GetCardById(this.CardID));

        /// <summary>
        /// Assigning to the nullable cache field inside the expression both stores the converted
        /// value and yields it, so the column is converted only once.
        /// </summary>
        public int ActionIndex => this.valuesCache.ActionIndex ?? (this.valuesCache.ActionIndex = Convert.ToInt32(this.sourceDataRow[ActionColumnNames.ActionIndex])).Value;

        public int ActionId => this.valuesCache.ActionId ?? (this.valuesCache.ActionId = Convert.ToInt32(this.sourceDataRow[ActionColumnNames.ActionId])).Value;

        public string Name
        {
            get
            {
                // Empty strings count as not cached, so an action whose name resolves to an empty
                // string is looked up again on every read.
                if (string.IsNullOrEmpty(this.valuesCache.Name))
                {
                    this.valuesCache.Name = ParentCard.GetLocalizedActionName(ActionIndex, language) ?? "";
                    // Removes every bracketed segment, matching the shortest span from each '[' to
                    // the next ']', then trims leading space. For example, "[A] Strike" becomes "
                    // Strike" and then "Strike".
                    this.valuesCache.Name = Regex.Replace(this.valuesCache.Name, @"\[(.*?)\]", "").TrimStart();
                }
                return this.valuesCache.Name;
            }
        }

        public string RichTextName
        {
            get
            {
                if (string.IsNullOrEmpty(this.valuesCache.RichTextName))
                {
                    this.valuesCache.RichTextName = ParentCard.GetLocalizedRichTextActionName(ActionIndex, language) ?? "";
                    // Applies the same bracket stripping as Name to the rich-text form.
                    this.valuesCache.RichTextName = Regex.Replace(this.valuesCache.RichTextName, @"\[(.*?)\]", "").TrimStart();
                }
                return this.valuesCache.RichTextName;
            }
        }

        public string Text
        {
            get
            {
                if (string.IsNullOrEmpty(valuesCache.Text))
                {
                    this.valuesCache.Text = ParentCard.GetLocalizedActionText(ActionIndex, language);
                }
                return this.valuesCache.Text;
            }
        }

        public string RichTextText
        {
            get
            {
                if (string.IsNullOrEmpty(this.valuesCache.RichTextText))
                {
                    this.valuesCache.RichTextText = ParentCard.GetLocalizedRichTextActionText(ActionIndex, language) ?? "";                    
                }
                return this.valuesCache.RichTextText;
            }
        }

        public string Cost
        {
            get
            {
                // Cost and Damage share the emptiness check, so an action with an empty cost or
                // damage value asks the parent card again on every read.
                if (string.IsNullOrEmpty(this.valuesCache.Cost)) 
                { 
                    this.valuesCache.Cost = ParentCard.GetActionCost(ActionIndex); 
                }
                return this.valuesCache.Cost;
            }
        }

        public string Damage
        {
            get
            {
                if (string.IsNullOrEmpty(this.valuesCache.Damage)) { this.valuesCache.Damage = ParentCard.GetActionDamage(ActionIndex); }
                return this.valuesCache.Damage;
            }
        }

        public int Type
        {
            get
            {
                // Type uses HasValue rather than an emptiness check, so a type of 0 is cached like
                // any other value.
                if (!this.valuesCache.Type.HasValue)
                {
                    this.valuesCache.Type = ParentCard.GetActionType(ActionIndex);
                }
                return this.valuesCache.Type.Value;
            }
        }
    }
}
