using System;
using System.Collections.Generic;
using CardDatabase.DataAccess;
using CardDatabase.DataAccess.CardFormat;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class FormatTests
    {
        [Fact]
        public void CardFormatStringGivesNamedFlagsAndStage()
        {
            CardDataRow card = CardTables.Card("0" + FormatCharsProvider.Default.ex);

            Assert.Equal("Basic Stage | ex", card.CardFormatFlags.ToString());
            Assert.Equal(CardStageFactory.Default.Basic, card.CardStage);
            Assert.Equal("Basic Stage", card.CardStage.ToString());
        }

        [Fact]
        public void UnknownFormatCharacterRaises()
        {
            CardDataRow card = CardTables.Card("0#");

            Assert.Throws<KeyNotFoundException>(() => card.CardFormatFlags);
        }
    }
}
