/*
 * Turns a time-ordered sequence of single executions into numbered records that carry the running
 * position per symbol before and after each execution. Each record then works out for itself
 * whether its execution increased the position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Evredex.Utils;

namespace Evredex.Analytics.Trades
{
    public class TradesSimplePlus
    {
        #region Конструкторы

        public TradesSimplePlus()
        {
            List = new MyList<TradesSimplePlusItemData>();
        }

        #endregion

        #region Properties

        public MyList<TradesSimplePlusItemData> List
        {
            get;
            set;
        }

        #endregion


        /// <summary>
        /// Clears the current list first, so repeated calls rebuild it rather than append to it.
        /// Executions are processed in the given order, and positions are tracked separately for
        /// each symbol.
        /// </summary>
        internal void CreateFromSimple(MyList<TradesSimpleItemData> listSimple)
        {
            List.Clear();

            var hashInPosition = new Hashtable();
            int iInPosition = 0;
            int iInPositionPrev = 0;
            int iNum = 0;

            foreach (var item in listSimple)
            {
                // The first time a symbol appears, it starts from a flat position of 0.
                if (!hashInPosition.Contains(item.Symbol))
                {
                    hashInPosition.Add(item.Symbol, 0);
                }
                iInPositionPrev = Int32.Parse(hashInPosition[item.Symbol].ToString());

                switch (item.TypePosition)
                {
                    // The side decides the direction and Math.Abs drops any sign on Amount. Buy 3
                    // from 0 gives 3; Sell 5 then gives -2. Nothing leaves the position unchanged.
                    case TypeTrade.Buy:
                        iInPosition = iInPositionPrev + Math.Abs(item.Amount);
                        break;
                    case TypeTrade.Sell:
                        iInPosition = iInPositionPrev - Math.Abs(item.Amount);
                        break;
                    case TypeTrade.Nothing:
                        iInPosition = iInPositionPrev;
                        break;
                }

                hashInPosition[item.Symbol] = iInPosition;

                // Numbers run from 0 across all symbols in input order, not separately per symbol.
                List.Add(new TradesSimplePlusItemData(item.Symbol, item.DateTimeTrade, item.TypePosition, item.Amount,
                                                      item.PricePerOne, iInPosition, iInPositionPrev, iNum++, item.Descr));
            }
        }
    }
}
