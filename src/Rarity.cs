/*
 * Holds a rarity's three codes and its client sort order, each set once in the constructor and
 * read-only afterwards; ToString shows only the Loc code and the sort order, e.g. "(C, 3)".
 */
namespace CardDatabase.DataAccess
{
    public class Rarity
    {
        public Rarity(string computerSearchRarityCode, string dustRarityCode, string locRarityCode, int clientSortOrder)
        {
            ComputerSearchRarityCode = computerSearchRarityCode;
            DustRarityCode = dustRarityCode;
            LocRarityCode = locRarityCode;
            ClientSortOrder = clientSortOrder;
        }

        public string ComputerSearchRarityCode { get;  }
        public string DustRarityCode { get; }
        public string LocRarityCode { get;  }
        public int ClientSortOrder { get; }

        public override string ToString()
        {
            return string.Format("({0}, {1})", LocRarityCode, ClientSortOrder);
        }
    }
}
