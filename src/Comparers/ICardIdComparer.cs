using System.Collections.Generic;

namespace CardDatabase.DataAccess.Comparers
{
    /// <summary>
    /// Orders card ID strings.
    /// </summary>
    public interface ICardIdComparer : IComparer<string>
    {
    }
}
