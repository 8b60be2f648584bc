// A caller of the library: reads a folder of ".bytes" card tables (or a sample written first) and
// prints the cards in release order, the variants of the first card and the result of a query.
using System;
using System.Data;
using System.IO;
using System.Linq;
using CardDatabase.DataAccess;

// With no argument, a one-set sample table is written to a new temporary folder and read from
// there, so the program runs without any data files.
string folder = args.Length > 0 ? args[0] : WriteSampleTable();

var repository = CardDatabaseRepository.CreateDefault(folder, new NullRarityManifest());
// GetAllCardRowsInChronologicalOrder yields ICardDataRow, so declaring the loop variable as
// CardDataRow casts each row.
foreach (CardDataRow card in repository.GetAllCardRowsInChronologicalOrder())
{
    Console.WriteLine($"{card.CardID} | stage: {card.CardStage} | prize cards: {card.CalculatePrizeCardValue()}");
    Console.WriteLine(card.CondensedCardNotes);
}

// First() throws if the folder holds no cards.
string firstCardId = repository.GetAllCardRowsInChronologicalOrder().First().CardID;
Console.WriteLine($"Variants of {firstCardId}: {string.Join(", ", repository.GetCardVariants(firstCardId).Select(card => card.CardID))}");

var queryable = new QueryableCardDataTablesRepository(new EnglishNonSplitBytesFilesCardDataTablesProvider(folder, new NullRarityManifest()));
// OrderBy on the IDs keeps the output from depending on the query's result order; with the sample
// only sv1_1 and sv1_1_ph have HP above 0.
Console.WriteLine($"HP > 0: {string.Join(", ", queryable.QueryCardData("HP > 0").Select(card => card.CardID).OrderBy(id => id))}");

static string WriteSampleTable()
{
    var table = new DataTable("sv1_EN");
    // Columns come from the library's English column list; setting a name outside that list would
    // make AddCard throw.
    table.Columns.AddRange(new NecessaryDataColumnsProvider().GetDataColumns("EN").ToArray());
    (string, object)[] creature =
    {
        ("EN Card #", "1"), ("EN Format", "0"), ("EN Card Name", "Sprigatito"), ("EN Type", "G"), ("HP", 70), ("archetypeID", 1),
        ("EN Attack Name", "Scratch"), ("EN Cost", "C"), ("Damage", "10"), ("attackID0", 1),
    };
    AddCard(table, [("cardID", "sv1_1"), .. creature]);
    // The parallel-holo printing shares every creature value with sv1_1 and differs only in its
    // ID, variant 1 (ParallelHolo) and long-form ID.
    AddCard(table, [("cardID", "sv1_1_ph"), ("variant", 1u), ("longFormID", "1_sv1_1_ph"), .. creature]);
    // Potion is an Item ('I') with HP 0, so the HP query leaves it out.
    AddCard(table, ("cardID", "sv1_2"), ("EN Card #", "2"), ("EN Format", "I"), ("EN Card Name", "Potion"), ("HP", 0), ("archetypeID", 2),
        ("EN Attack Text", "Heal 30 damage from 1 of your Pokémon."));

    string folder = Directory.CreateTempSubdirectory("cards").FullName;
    // The file name matches the table name, sv1_EN.
    File.WriteAllBytes(Path.Combine(folder, "sv1_EN.bytes"), DataTableCustomFormatter.Serialize(table));
    return folder;
}

static void AddCard(DataTable table, params (string column, object value)[] values)
{
    DataRow row = table.NewRow();
    foreach ((string column, object value) in values)
    {
        row[column] = value;
    }

    // Every card gets the same release date and set fields, so the sample makes up a single set.
    row["Release Date"] = "2023-03-31";
    row["setCode"] = "SV1";
    row["seriesCode"] = "SV";
    row["Set Suffix"] = "1";
    table.Rows.Add(row);
}
