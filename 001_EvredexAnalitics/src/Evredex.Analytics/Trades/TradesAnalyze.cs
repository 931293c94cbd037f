/*
 * Builds per-symbol totals: DoTrades groups the deals of listAll by Symbol and, for each group,
 * counts its deals, counts the closed trades in listClosed with the same symbol and sums their
 * NettoProfitRub into one TradesAnalyzeItemData row.
 */
using System.Linq;
using Evredex.Utils;

namespace Evredex.Analytics.Trades
{
    /// <summary>
    /// Итоги по инструменту
    /// </summary>
    public class TradesAnalyzeItemData
    {
        private string _symbol;
        private int _numberOfDeals;
        private int _numberOfTrades;
        private double _nettoProfitRub;

        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        public int NumberOfDeals
        {
            get { return _numberOfDeals; }
            set { _numberOfDeals = value; }
        }

        public int NumberOfTrades
        {
            get { return _numberOfTrades; }
            set { _numberOfTrades = value; }
        }

        public double NettoProfitRub
        {
            get { return _nettoProfitRub; }
            set { _nettoProfitRub = value; }
        }
    }

    /// <summary>
    /// Итоги по инструментам: число сделок, закрытых сделок и их результат
    /// </summary>
    public class TradesAnalyze
    {
        private MyList<TradesAnalyzeItemData> _list = new MyList<TradesAnalyzeItemData>();

        public MyList<TradesAnalyzeItemData> List
        {
            get { return _list; }
            set { _list = value; }
        }

        internal void DoTrades(MyList<TradesSimpleItemData> listAll, MyList<TradesClosedItemData> listClosed)
        {
            // Clearing first makes each call replace the earlier rows. Rows come only from
            // listAll's groups, so a symbol with closed trades but no deal gets no row.
            List.Clear();
            foreach (var symbol in listAll.GroupBy(p => p.Symbol))
            {
                // This query is deferred and runs twice, once for Count and once for Sum; a symbol
                // without closed trades gets 0 and 0.
                var closed = listClosed.Where(p => p.Symbol == symbol.Key);
                List.Add(new TradesAnalyzeItemData {
                    Symbol = symbol.Key,
                    NumberOfDeals = symbol.Count(),
                    NumberOfTrades = closed.Count(),
                    NettoProfitRub = closed.Sum(p => p.NettoProfitRub)
                });
            }
        }
    }
}
