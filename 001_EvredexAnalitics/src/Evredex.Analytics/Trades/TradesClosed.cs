/*
 * Turns deals into closed trades. DoTrades walks the deals in time order. Each deal closes open
 * lots of the opposite direction on the same symbol, oldest first with bFIFO or newest first
 * otherwise, and records one TradesClosedItemData per matched quantity. Any remainder becomes a
 * new open lot, built by Part with the reduced amount. On return, the caller's listSimple holds
 * only the lots still open.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Evredex.Utils;

namespace Evredex.Analytics.Trades
{
    /// <summary>
    /// Закрытые сделки: пары открывающей и закрывающей сделок
    /// </summary>
    public class TradesClosed
    {
        private MyList<TradesClosedItemData> _list;

        public TradesClosed()
        {
            List = new MyList<TradesClosedItemData>();
        }

        public MyList<TradesClosedItemData> List
        {
            get { return _list; }
            set { _list = value; }
        }

        /// <summary>
        /// Закрывает сделки по каждому инструменту: сделка сначала закрывает открытую позицию противоположного
        /// направления, начиная с самой старой (FIFO) или самой новой (LIFO) сделки, остаток открывает позицию.
        /// В listSimple остаются открытые позиции.
        /// </summary>
        internal void DoTrades(BackgroundWorker backgroundWorker, MyList<TradesSimpleItemData> listSimple, bool bFIFO)
        {
            List.Clear();
            MyList<TradesSimpleItemData> listOpen = new MyList<TradesSimpleItemData>();
            // The sort works on a copy, so listSimple can be cleared and refilled at the end;
            // OrderBy is stable, so deals with equal times keep their input order.
            MyList<TradesSimpleItemData> listDeals = new MyList<TradesSimpleItemData>(listSimple.OrderBy(p => p.DateTimeTrade));
            int iDeal = 0;

            foreach (TradesSimpleItemData deal in listDeals)
            {
                int rest = Math.Abs(deal.Amount);
                while (rest > 0)
                {
                    Predicate<TradesSimpleItemData> opposite = p => p.Symbol == deal.Symbol && p.TypePosition != deal.TypePosition;
                    int iOpen = bFIFO ? listOpen.FindIndex(opposite) : listOpen.FindLastIndex(opposite);
                    if (iOpen == -1)
                        break;

                    TradesSimpleItemData open = listOpen[iOpen];
                    // Example: a sell of 5 against open buy lots of 3 and 4 under FIFO closes 3
                    // and removes the first lot. It then closes 2 from the second lot, which stays
                    // open with 2.
                    int count = Math.Min(rest, open.Amount);
                    TradesClosedItemData trade = new TradesClosedItemData(open.TypePosition, deal.Symbol, count,
                        open.DateTimeTrade, open.PricePerOne, deal.DateTimeTrade, deal.PricePerOne,
                        (open.ComissionBirgaPerOne + deal.ComissionBirgaPerOne) * count,
                        (open.ComissionBrokerPerOne + deal.ComissionBrokerPerOne) * count,
                        open.Descr, deal.Descr);
                    // NumTrade is the trade's index in List, so numbering starts at 0.
                    trade.NumTrade = List.Count;
                    List.Add(trade);

                    rest -= count;
                    if (open.Amount == count)
                        listOpen.RemoveAt(iOpen);
                    else
                        listOpen[iOpen] = Part(open, open.Amount - count);
                }

                // A Nothing deal never opens a lot, yet it still closes lots of its symbol,
                // because its type differs from both Buy and Sell.
                if (rest > 0 && deal.TypePosition != TypeTrade.Nothing)
                    listOpen.Add(Part(deal, rest));

                iDeal++;
                if (backgroundWorker != null && backgroundWorker.WorkerReportsProgress)
                    backgroundWorker.ReportProgress(iDeal * 100 / listDeals.Count);
            }

            listSimple.Clear();
            listSimple.AddRange(listOpen);
        }

        private static TradesSimpleItemData Part(TradesSimpleItemData deal, int amount)
        {
            return new TradesSimpleItemData(deal.Symbol, deal.DateTimeTrade, deal.TypePosition, amount, deal.PricePerOne,
                deal.ComissionBirgaPerOne * amount, deal.ComissionBrokerPerOne * amount, deal.Descr);
        }
    }
}
