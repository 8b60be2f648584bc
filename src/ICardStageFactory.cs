/*
 * Derives a card's stage from its format flags, with None as the no-stage value.
 */
using CardDatabase.DataAccess.CardFormat;

namespace CardDatabase.DataAccess
{
    public interface ICardStageFactory
    {
        CardStage None { get; }
        CardStage Create(ICardFormatFlags cardFormatFlags);
    }
}
