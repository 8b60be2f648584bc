/*
 * Builds CardStage values from format flags, taking the stage flags from an IFormatFlagsProvider
 * and the display names from an ICardFormatManifest. Every named property creates a new CardStage
 * on each access, so callers should compare stages with Equals or == and not by reference.
 */
using CardDatabase.DataAccess.CardFormat;

namespace CardDatabase.DataAccess
{
    public class CardStageFactory : ICardStageFactory
    {
        public static CardStageFactory Default { get; }
            = new CardStageFactory(FormatFlagsProvider.Default, CardFormatManifest.Default);

        private readonly IFormatFlagsProvider formatFlagsProvider;
        private readonly ICardFormatManifest cardFormatManifest;

        public CardStageFactory(IFormatFlagsProvider formatFlagsProvider, ICardFormatManifest cardFormatManifest)
        {
            this.formatFlagsProvider = formatFlagsProvider;
            this.cardFormatManifest = cardFormatManifest;
        }

        public CardStage None => CreateEmpty();


        public CardStage Basic => Create(formatFlagsProvider.BasicStage);

        public CardStage Stage1 => Create(formatFlagsProvider.Stage1);

        public CardStage Stage2 => Create(formatFlagsProvider.Stage2);

        public CardStage VMax => Create(formatFlagsProvider.VMAX);

        public CardStage VUnion => Create(formatFlagsProvider.VUNION);

        public CardStage LevelUp => Create(formatFlagsProvider.LVX);

        public CardStage VStar => Create(formatFlagsProvider.VSTAR);

        public CardStage Break => Create(formatFlagsProvider.BREAK);

        public CardStage Mega => Create(formatFlagsProvider.Mega);


        public CardStage Create(FormatFlag formatFlag)
            => new CardStage(formatFlag, GetDisplayName(formatFlag));

        public CardStage Create(ICardFormatFlags cardFormatFlags)
        {
            // A card gets a stage only when exactly one of its flags is among the stage flags;
            // zero or several stage flags both fall through to None.
            if (cardFormatFlags.HasExactlyOneOf(formatFlagsProvider.GetFormatFlagsRepresentingCardStages(), out var cardFormatFlag))
            {
                string displayName = GetDisplayName(cardFormatFlag);
                return new CardStage(cardFormatFlag, displayName);
            }

            return None;
        }

        /// <summary>
        /// Gives a new flagless stage instead of CardStage.None, but the two are equal because
        /// CardStage equality looks only at the flag.
        /// </summary>
        private CardStage CreateEmpty()
            => new CardStage(null!, null);

        /// <summary>
        /// Returns null when the manifest has no definition for the flag, so the stage's ToString
        /// then shows "&lt;null&gt;".
        /// </summary>
        private string GetDisplayName(FormatFlag formatFlag)
        {
            string displayName = null!;
            if (cardFormatManifest.TryGetFormatDefinition(formatFlag, out var definition))
            {
                displayName = definition.FormatName;
            }
            return displayName;
        }
    }
}
