using System.Collections.Generic;

namespace Evredex.Utils
{
    /// <summary>
    /// Список, на котором строятся все списки программы
    /// </summary>
    public class MyList<T> : List<T>
    {
        public MyList()
        {
        }

        public MyList(IEnumerable<T> collection)
            : base(collection)
        {
        }
    }

    /// <summary>
    /// Направление сделки
    /// </summary>
    public enum TypeTrade
    {
        Buy,
        Sell,
        Nothing
    }
}
