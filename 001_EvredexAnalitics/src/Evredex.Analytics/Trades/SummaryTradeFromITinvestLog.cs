/*
 * Keeps an ordered list of trade records and, in SinhronizeCurrencyPersent, walks it once to fill
 * in whichever of currency result or percent result is missing and to chain each item's capital
 * from the item before. Two running balances are kept: a real one that also includes capital moved
 * in and out, and a virtual one that only compounds percent results. Because each item's capital
 * depends on all earlier items, the list order decides the outcome.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Evredex.TestRobot;
using Evredex.Utils;

namespace Evredex.Analytics.Trades
{
    public class SummaryTradeFromITinvestLog
    {
        #region Fields (1) 

        /// <summary>
        /// The List setter accepts any list, null included, without checking it.
        /// </summary>
        private MyList<SummaryTradeFromITinvestItemData> list;

        #endregion Fields 

        #region Constructors (1) 

        public SummaryTradeFromITinvestLog()
        {
            List = new MyList<SummaryTradeFromITinvestItemData>();
        }

        #endregion Constructors 

        #region Properties (1) 

        public MyList<SummaryTradeFromITinvestItemData> List
        {
            get { return list; }
            set { list = value; }
        }

        #endregion Properties 

        #region Methods (1) 

        // Public Methods (1) 

        public void SinhronizeCurrencyPersent(double _startDepo)
        {
            // On an empty list nothing is changed.
            if (List.Count != 0)
            {
                double startDepo, startDepoVirtual;
                // A zero argument means the first item's own StartingCapital becomes the base for
                // both balances.
                if (_startDepo != 0)
                {
                    startDepo = _startDepo;
                    startDepoVirtual = _startDepo;
                }
                else
                {
                    startDepo = List[0].StartingCapital;
                    startDepoVirtual = List[0].StartingCapital;
                }
                // Calculate!;
                var priznak = RecalcMode.Undefined;
                // The mode carries over between items: an item whose two results are both zero or
                // both nonzero is recalculated with the previous item's mode, and before any item
                // sets it, Undefined leaves results as given.
                foreach (var item in List)
                {
                    //DefinePriznak;
                    if (item.ResultCurrency == 0 && item.ResultPersentFromCapital != 0)
                        priznak = RecalcMode.KeepPercent;
                    if (item.ResultCurrency != 0 && item.ResultPersentFromCapital == 0)
                        priznak = RecalcMode.KeepCurrency;

                    //When we can starting with arbitrary deposit!;
                    startDepo += item.MoveInCapital;
                    // The recorded starting capital already includes this item's MoveInCapital.
                    item.StartingCapital = startDepo;

                    //recounting;
                    switch (priznak)
                    {
                            //Stay procent;
                            case RecalcMode.KeepPercent:
                                // Example: startDepo 1000 and 2.5 percent give moneyRes 1025 and
                                // ResultCurrency 25.
                                var moneyRes = Math.Round(startDepo * (1 + item.ResultPersentFromCapital / 100), 2);
                                item.ResultCurrency = Math.Round(moneyRes - startDepo, 2);
                                break;
                            //Stay value per account currency;
                            case RecalcMode.KeepCurrency:
                                // Example: ResultCurrency 50 on startDepo 2000 gives 2.5; zero
                                // capital yields 0 instead of dividing by zero.
                                item.ResultPersentFromCapital = startDepo != 0 ? (item.ResultCurrency / startDepo) * 100 : 0;
                                break;
                    }
                    
                    startDepo += item.ResultCurrency;

                    // EndingCapital excludes MoveOutCapital, which is added only afterwards, so
                    // the next start equals this ending plus MoveOutCapital plus the next
                    // MoveInCapital.
                    item.EndingCapital = startDepo;

                    //Virtual;
                    item.VirtualStartingCapital = startDepoVirtual;
                    // The virtual balance ignores moved capital and compounds: virtual 1000 at 2
                    // percent gives 20, and the next item starts at 1020.
                    item.VirtualCurrency = startDepoVirtual * item.ResultPersentFromCapital / 100;
                    startDepoVirtual += item.VirtualCurrency;

                    //When we can starting with arbitrary deposit!;
                    startDepo += item.MoveOutCapital;
                }
            }

        }

        #endregion Methods 

        /// <summary>
        /// Undefined is used only as the starting mode before any item sets KeepPercent or
        /// KeepCurrency.
        /// </summary>
        internal enum RecalcMode
        {
            KeepPercent = 0,
            KeepCurrency = 1,
            Undefined = 2,
        }
    }
}
