/*
 * Holds one set of loaded trading results: the deal list, the deposit with its start amount and
 * changes, and where the set was loaded from. AddNewResultsOfTrade merges another set's deals into
 * this one and keeps the combined list in trade-time order.
 */
using System.Linq;
using Evredex.Analytics.Trades;
using Evredex.Analytics.Utils.IO;
using Evredex.Utils;

namespace Evredex.Analytics.AnalizeTrades
{
    /// <summary>
    /// Загруженные результаты торговли: сделки, депозит и откуда они загружены
    /// </summary>
    public class AnalizeResultsOfTrade
    {
        /// <summary>
        /// Starts as an empty instance, which FileUtilsTrades.LoadTradesFromFile fills through
        /// Trades and Depo.
        /// </summary>
        private Trades.Trades _trades = new Trades.Trades();
        private Depo.Depo _depo = new Depo.Depo();
        private TypeLoad _typeLoad = TypeLoad.tlNone;
        private string _fileName = "";

        #region Properties

        public Trades.Trades Trades
        {
            get { return _trades; }
            set { _trades = value; }
        }

        public Depo.Depo Depo
        {
            get { return _depo; }
            set { _depo = value; }
        }

        public TypeLoad TypeLoad
        {
            get { return _typeLoad; }
            set { _typeLoad = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        #endregion

        /// <summary>
        /// Добавляет сделки других результатов, сохраняя порядок по времени
        /// </summary>
        public void AddNewResultsOfTrade(AnalizeResultsOfTrade resultsOfTrade)
        {
            MyList<TradesSimpleItemData> list = Trades.All.List;
            // Replaces the list instead of adding to it in place. Only deals are merged; the other
            // set's Depo, TypeLoad and FileName are not taken. OrderBy is a stable sort, so deals
            // with equal times keep this set's deals first.
            Trades.All.List = new MyList<TradesSimpleItemData>(
                list.Concat(resultsOfTrade.Trades.All.List).OrderBy(p => p.DateTimeTrade));
        }
    }
}
