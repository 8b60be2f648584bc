/*
 * These xUnit tests check how card names, attack names and attack text are turned into rich text:
 * markers and symbol codes become sprite tags, and HTML markup is removed. Most tests call one
 * shared transformer directly. One test reads a card built by CardTables, and another builds a
 * card through CardDataRowFactory to check that attack columns are looked up per language.
 */
using System.Data;
using CardDatabase.DataAccess;
using CardDatabase.DataAccess.CardFormat;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class RichTextTests
    {
        private static readonly CardDataRowRichTextTransformer Transformer = new CardDataRowRichTextTransformer();

        /// <summary>
        /// Builds format flags from the given string, which defaults to "0". The expectations below
        /// show that "x" and "xt" pick different ex sprites for the same name.
        /// </summary>
        private static string Name(string name, string format = "0") =>
            Transformer.TransformRainierRichTextForCardName(name, CardFormatBitArrayFlagsBuilder.Default.Build(format));

        [Fact]
        public void CardNameThroughTheCard()
        {
            // Goes through the card row's property instead of the transformer, so the name column
            // is transformed when read; the hyphenated GX suffix becomes a sprite preceded by a
            // space.
            CardDataRow card = CardTables.Card("UG", ("LocalizedCardName", "Pikachu & Zekrom-GX"));

            Assert.Equal("Pikachu & Zekrom <sprite name=\"gx1\">", card.LocalizedRichTextCardName);
        }

        [Fact]
        public void CardNameMarkers()
        {
            Assert.Equal("Charizard <sprite name=\"ex_lower_tera\">", Name("Charizard ex", "xt"));
            Assert.Equal("Charizard <sprite name=\"ex_lower\">", Name("Charizard ex", "x"));
            Assert.Equal("Eevee <sprite name=\"gx0\">", Name("Eevee GX", "G"));
            Assert.Equal("Pikachu <sprite name=\"vMax\">", Name("Pikachu-VMAX"));
            Assert.Equal("Ditto <sprite name=\"prism_star\">", Name("Ditto {*}"));
            Assert.Equal("Nidoran <sprite name=\"female\" tint=1>", Name("Nidoran ♀"));
            // A leading "M " becomes a mega sprite placed before the name, while the trailing EX
            // gets its own sprite.
            Assert.Equal("<sprite name=\"mega\" tint=1> Rayquaza <sprite name=\"ex\">", Name("M Rayquaza EX"));
            Assert.Equal("Greninja <sprite name=\"break_EN\">", Name("Greninja BREAK"));
        }

        [Fact]
        public void AttackTextMarkersAndMarkup()
        {
            Assert.Equal(
                "Attach to <sprite name=\"ex_lower_atk\" tint=1>, <sprite name=\"ex_small\" tint=1> or <sprite name=\"tag_team\" tint=1>.",
                Transformer.TransformRainierRichTextForAttackText("Attach to {ex}, EX or TAG TEAM."));
            // Markup tags are stripped, and the trailing line break leaves nothing behind.
            Assert.Equal("Draw 2 cards.", Transformer.TransformRainierRichTextForAttackText("<strong>Draw</strong> 2 cards.<br/>"));
            // Null input comes back as null instead of throwing.
            Assert.Null(Transformer.TransformRainierRichTextForAttackText(null));
        }

        [Fact]
        public void AttackName()
        {
            // Surrounding spaces are trimmed, the em tags are removed and {R} maps to the fire
            // sprite.
            Assert.Equal("Blast <sprite name=\"fire\" tint=1>", Transformer.TransformRainierRichTextForAttackName(" <em>Blast</em> {R} "));
            Assert.Null(Transformer.TransformRainierRichTextForAttackName(null));
        }

        [Fact]
        public void AttackTextsAndNamesFollowTheLanguageOfEachCall()
        {
            // The table name carries FR, yet the EN calls below still return the EN columns, so
            // each call's language argument picks the column.
            DataTable table = CardTables.New("sv1_FR");
            DataRow row = CardTables.Add(table, "sv1_1", "0",
                ("EN Attack Name", "Blast"), ("FR Attack Name", "Explosion"),
                ("EN Attack Text", "Draw 2 cards."), ("FR Attack Text", "Piochez 2 cartes."));
            CardDataRow card = new CardDataRowFactory(new NullRarityManifest()).Create(row);

            Assert.Equal("Draw 2 cards.", card.GetLocalizedRichTextActionText(0, "EN"));
            Assert.Equal("Piochez 2 cartes.", card.GetLocalizedRichTextActionText(0, "FR"));
            Assert.Equal("Blast", card.GetLocalizedRichTextActionName(0, "EN"));
            Assert.Equal("Explosion", card.GetLocalizedRichTextActionName(0, "FR"));
        }
    }
}
