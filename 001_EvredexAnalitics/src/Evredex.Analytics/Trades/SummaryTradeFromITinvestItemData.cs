/*
 * Holds one trade's record: its date, real starting and ending capital, result in account currency
 * and in percent of capital, capital moved in and out, and the trade's MAE and MFE excursions,
 * plus a separate virtual capital track. Each shorter constructor delegates to the ten-argument
 * one and fills the values it omits with zero. Clone copies every stored value, virtual ones
 * included, while Clear resets only the values the ten-argument constructor takes.
 * VirtualEndingCapital is derived from two stored values.
 */
using System;
using Evredex.TestRobot;
using Evredex.Utils;


namespace Evredex.Analytics.Trades
{
    public class SummaryTradeFromITinvestItemData
    {
        public SummaryTradeFromITinvestItemData()
        {
        }

        /// <summary>
        /// All other constructors delegate here; VirtualStartingCapital and VirtualCurrency are not
        /// parameters, so they stay zero until set afterwards.
        /// </summary>
        public SummaryTradeFromITinvestItemData(
            DateTime dateTrade, double startingCapital, double resultCurrency,
            double resultPersentToCapital, double resultPersentToUsingCapital,
            double endingCapital, double moveInCapital, double moveOutCapital, double mae, double mfe)
        {
            Date  = dateTrade;
            StartingCapital = startingCapital;
            ResultCurrency = resultCurrency;
            ResultPersentFromCapital = resultPersentToCapital;
            ResultPersentFromUsingCapital = resultPersentToUsingCapital;
            EndingCapital  = endingCapital;
            MoveInCapital = moveInCapital;
            MoveOutCapital = moveOutCapital;
            MAE = mae;
            MFE = mfe;
        }

        /// <summary>
        /// The date becomes DateTime.MinValue; for example (150, 1.5) gives ResultCurrency 150,
        /// ResultPersentFromCapital 1.5 and every other value zero.
        /// </summary>
        public SummaryTradeFromITinvestItemData(double resultCurrency, double resultPersent)
            : this(DateTime.MinValue, 0, resultCurrency,
            resultPersent, 0, 0, 0, 0, 0, 0) { }

        /// <summary>
        /// The percent result stays zero, so SinhronizeCurrencyPersent treats an item built here
        /// with a nonzero currency result as currency-fixed and derives its percent.
        /// </summary>
        public SummaryTradeFromITinvestItemData(DateTime dateTrade, double startingCapital, double resultCurrency)
            : this(dateTrade, startingCapital, resultCurrency,
            0, 0, 0, 0, 0, 0, 0) { }

        /// <summary>
        /// Starting, ending and moved capital stay zero; only the date, both results and the
        /// excursions are kept.
        /// </summary>
        public SummaryTradeFromITinvestItemData(DateTime dateTrade, 
            double resultCurrency, double resultPersent, 
            double mae, double mfe)
            : this(dateTrade, 0, resultCurrency, resultPersent, 0, 0, 0, 0, mae, mfe) { }

        /// <summary>
        /// DateTime Date
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// double StartingCapital
        /// </summary>
        public double StartingCapital { get; set; }  

        /// <summary>
        /// double ResultCurrency
        /// </summary>
        public double ResultCurrency { get; set; }

        /// <summary>
        /// Profit (%) of starting capital
        /// </summary>
        public double ResultPersentFromCapital { get; set; }

        /// <summary>
        /// Profit (%) of using startingCapital
        /// </summary>
        public double ResultPersentFromUsingCapital { get; set; }

        /// <summary>
        /// double EndingCapital
        /// </summary>
        public double EndingCapital { get; set; }
        
        /// <summary>
        /// double VirtualStartingCapital
        /// </summary>
        public double VirtualStartingCapital { get; set; }
        
        /// <summary>
        /// double VirtualCurrency
        /// </summary>
        public double VirtualCurrency { get; set; }
        
        /// <summary>
        /// Virtual Ending capital
        /// </summary>
        public double VirtualEndingCapital {
            // Computed on each read, e.g. VirtualStartingCapital 1000 and VirtualCurrency 25 give
            // 1025; assigned values are discarded by the empty setter.
            get { return VirtualStartingCapital + VirtualCurrency; }
            set { }
        }

        /// <summary>
        /// double MoveInCapital
        /// </summary>
        public double MoveInCapital { get; set; }

        /// <summary>
        /// double MoveOutCapital
        /// </summary>
        public double MoveOutCapital { get; set; }
        
        /// <summary>
        /// Maximum adverse excursion
        /// </summary>
        public double MAE { get; set; }

        /// <summary>
        /// Maximum favorable excursion
        /// </summary>
        public double MFE { get; set; }
        
        /// <summary>
        /// This element clone.
        /// </summary>
        public SummaryTradeFromITinvestItemData Clone()
        {
            // The virtual values are set through the object initializer because the constructor
            // has no parameters for them; without it the copy would carry a zero virtual track.
            return new SummaryTradeFromITinvestItemData(
                                  Date,
                                  StartingCapital,
                                  ResultCurrency,
                                  ResultPersentFromCapital,
                                  ResultPersentFromUsingCapital,
                                  EndingCapital,
                                  MoveInCapital, MoveOutCapital, MAE, MFE)
                       {
                           VirtualStartingCapital = VirtualStartingCapital,
                           VirtualCurrency = VirtualCurrency
                       };
        }

        /// <summary>
        /// Data of THIS element will clear.
        /// </summary>
        public void Clear()
        {
            // VirtualStartingCapital and VirtualCurrency are not reset here, so
            // VirtualEndingCapital keeps returning their previous sum.
            Date = DateTime.MinValue;
            StartingCapital = 0;
            ResultCurrency = 0;
            ResultPersentFromCapital = 0;
            ResultPersentFromUsingCapital = 0;
            EndingCapital = 0;
            MoveInCapital = 0;
            MoveOutCapital = 0;
            MAE = 0;
            MFE = 0;
        }
    }
}
