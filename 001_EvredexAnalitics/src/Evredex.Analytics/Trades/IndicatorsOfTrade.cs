using System;
using System.Collections.Generic;
using System.Linq;
using Evredex.TestRobot;
using Evredex.Utils;

namespace Evredex.Analytics.Trades
{
    /// <summary>
    /// System performance measures
    /// </summary>
    public class IndicatorsOfTrade
	{
        /// <summary>
        /// Data is loaded once here. Every indicator below is recomputed from the stored list on
        /// each read, so a value never goes stale, but each read walks the whole list again.
        /// </summary>
        public IndicatorsOfTrade(MyList<SummaryTradeItemData> listTrades, double startingCapital)
            : this()
        {
            SetData(listTrades, startingCapital);
        }

        public IndicatorsOfTrade(string label1, string label2, string label3,
            MyList<SummaryTradeItemData> listTrades, double startingCapital)
            :this(listTrades, startingCapital)
        {
            // Labels are only carried along for display. No indicator reads them.
            Label1 = label1;
            Label2 = label2;
            Label3 = label3;
        }

        public IndicatorsOfTrade()
        {
            ListTrades = new MyList<SummaryTradeItemData>();
        }

        public string Label1 { get; set; }
	    public string Label2 { get; set; }
        public string Label3 { get; set; }

        #region //=====List

        /// <summary>
        /// Holds the copies in the order set by AddElements. Every order-sensitive indicator
        /// depends on that order: start capital, calendar days, ending capital, drawdowns, streaks
        /// and runs.
        /// </summary>
        private MyList<SummaryTradeItemData> ListTrades { get; set; }

        /// <summary>
        /// Beginning equity in a backtest
        /// </summary>
        public double Gen_StartingCapital
        {
            get
            {
                // Taken from the first trade's VirtualStartingCapital, not from the constructor's
                // startingCapital argument. With no trades it is 0.
                var startingCapital = 0.0;
                if (ListTrades.Count != 0)
                {
                    startingCapital = ListTrades[0].VirtualStartingCapital;
                }
                return startingCapital;
            }
            // Assignments are discarded here and in every other empty setter. Only the getters
            // carry meaning.
            set { }
        }

        /// <summary>
        /// Ending equity in a backtest
        /// </summary>
        public double Gen_EndingCapital
        {
            get
            {
                var endingCapital = Gen_StartingCapital;
                foreach (var item in ListTrades)
                {
                    // Compounds the per-trade percent of capital. For example, 1000 at +10% then
                    // -10% gives 1100, then 990.
                    endingCapital += endingCapital * item.ResultPersentFromCapital / 100;
                }
                return endingCapital;
            }
            set { }
        }

        /// <summary>
        /// Net profit of a backtest
        /// </summary>
        public double Gen_NetProfit
        {
            get { return Gen_EndingCapital - Gen_StartingCapital; }
            set { }
        }

        /// <summary>
        /// Net profit in percent of a backtest
        /// </summary>
        public double Gen_NetProfitPers
        {
            // With no trades both parts are 0, so the result is NaN (0/0). It has no empty-list
            // guard.
            get { return Gen_NetProfit / Gen_StartingCapital * 100; }
            set { }
        }

        public int Gen_CalenDaysFactTrade
        {
            get
            {
                // Counts calendar days inclusively from the first trade's date to the last,
                // ignoring time of day. Trades on the 1st and the 3rd give 3.
                if (ListTrades.Count == 0) return 0;
                var last = ListTrades[ListTrades.Count - 1].Date;
                return (last.Date - ListTrades[0].Date.Date).Days + 1;
            }
        }

        /// <summary>
        /// Net profit in percent of a backtest in Annualized terms
        /// </summary>
        public double Gen_AnnualizedGainPers
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                // Linear scaling, not compounded. For example, 10% over 73 days gives 10 / 73 *
                // 365 = 50%.
                return Gen_NetProfitPers/Gen_CalenDaysFactTrade*365;
            }
            set { }
        }

        /// <summary>
        /// Represents an exposure to the market
        /// </summary>
        public double Gen_Exposure
        {
            get { return Double.NaN; }
            set { }
        }

        /// <summary>
        /// Total number of trades made during a backtest
        /// </summary>
        public int Gen_NumberOfTrades
        {
            get
            {
                return ListTrades.Count;
            }
            set { }
        }

        /// <summary>
        /// Average profit/loss per trade (in $), which is a net profit obtained from a backtest over a total number of trades.
        /// </summary>
        public double Gen_AvgProfit_Loss
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                return Gen_NetProfit/Gen_NumberOfTrades;
            }
            set { }
        }

        /// <summary>
        /// Average profit/loss per trade (in %), which is a net profit obtained from a backtest over a total number of trades.
        /// </summary>
        public double Gen_AvgProfit_Loss_Pers
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                var sum = 0.0;
                foreach (var item in ListTrades)
                {
                    sum += item.ResultPersentFromCapital;
                }
                // Simple mean of the per-trade percents. It is not derived from the compounded
                // Gen_NetProfit.
                return sum / ListTrades.Count;
            }
            set { }
        }

        /// <summary>
        /// Shows an average number of bars between trades (in bars)
        /// </summary>
        public double Gen_AvgBarsHeld
        {
            get { return Double.NaN; }
            set { }
        }

        /// <summary>
        /// Maximum draw down in $
        /// </summary>
        public double Gen_MaxDrawDown
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                var startingCapital = Gen_StartingCapital;
                var endingCapital = Gen_StartingCapital;
                // Equity here advances by each trade's VirtualCurrency, not by the compounded
                // percent used in Gen_EndingCapital. startingCapital tracks the running peak.
                double maxValue = 0;
                foreach (var item in ListTrades)
                {
                    endingCapital += item.VirtualCurrency;
                    if (startingCapital <= endingCapital) startingCapital = endingCapital;
                    var drawDond = startingCapital - endingCapital;
                    // For example, start 1000 then +200, -300, +50 gives equity 1200 (peak), 900
                    // (drawdown 300), 950 (drawdown 250). The result is 300.
                    if (drawDond > maxValue) maxValue = drawDond;
                }
                return maxValue;
                
            }
            set { }
        }

        /// <summary>
        /// Maximum draw down in %
        /// </summary>
        public double Gen_MaxDrawDownPers
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                var startingCapital = Gen_StartingCapital;
                var endingCapital = Gen_StartingCapital;
                double maxValue = 0;
                foreach (var item in ListTrades)
                {
                    endingCapital += item.VirtualCurrency;
                    if (startingCapital <= endingCapital) startingCapital = endingCapital;
                    // Same walk as Gen_MaxDrawDown, measured against the peak. With the figures
                    // above, (1 - 900 / 1200) * 100 = 25.
                    var drawDond = (1-endingCapital / startingCapital) * 100;
                    if (drawDond > maxValue) maxValue = drawDond;
                }
                return maxValue;
            }
            set { }
        }

        public DateTime Gen_MaxDrawDownDate
        {
            get
            {
                if (ListTrades.Count == 0) return new DateTime();
                var startingCapital = Gen_StartingCapital;
                var endingCapital = Gen_StartingCapital;
                double maxValue = 0;
                var date = new DateTime();
                foreach (var item in ListTrades)
                {
                    endingCapital += item.VirtualCurrency;
                    if (startingCapital <= endingCapital) startingCapital = endingCapital;
                    var drawDond = startingCapital - endingCapital;
                    // The strict comparison keeps the earliest date of the deepest drawdown. When
                    // equity never falls below its peak, the default DateTime is returned.
                    if (drawDond > maxValue)
                    {
                        maxValue = drawDond;
                        date = item.Date;
                    }
                }
                return date;
            }
            set { }
        }

        /// <summary>
		/// Number of winning trades
		/// </summary>
        public int Win_NumberOfTrades
        {
            get
            {
                var numOfWin = 0;
                foreach (var item in ListTrades)
                {
                    // A zero result counts as a win. This rule is shared by the win and loss
                    // counts, gross sums and streaks.
                    if (item.VirtualCurrency >= 0) numOfWin++;
                }
                return numOfWin;
            }
            set { }
        }

        /// <summary>
        /// Shows the percentage of winners among all trades
        /// </summary>
        public double Win_WinningPers
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                // Gives 0..100, while Add_Reliability gives the same ratio as 0..1.
                return ((double)Win_NumberOfTrades / Gen_NumberOfTrades) * 100;
            }
            set { }
        }

        /// <summary>
        /// Net profit for the biggest profit
        /// </summary>
        public double Win_MaxResult
        {
            get
            {
                // NaN seeds the search so the first trade always replaces it. An empty list
                // returns NaN.
                var maxRes = Double.NaN;
                foreach (var item in ListTrades)
                {
                    if (Double.IsNaN(maxRes) || maxRes < item.VirtualCurrency)
                        maxRes = item.VirtualCurrency;
                }
                return maxRes;
            }
            set { }
        }
	    
        /// <summary>
		/// Sum of profits of winning trades
		/// </summary>
	    public double Win_GrossProfit
	    {
            get
            {
                var gp = 0.0;
                foreach (var item in ListTrades)
                {
                    if (item.VirtualCurrency >= 0)
                        gp += item.VirtualCurrency;
                }
                return gp;
            }
            set { }
	    }

        /// <summary>
		/// Average profit for winning trades
		/// </summary>
        public double Win_AvgProfit
        {
            get
            {
                if (ListTrades.Count == 0 || Win_NumberOfTrades == 0) return 0;
                return Win_GrossProfit/ Win_NumberOfTrades;
            }
            set { }
        }

        /// <summary>
        /// Average profit for winning trades in %
        /// </summary>
        public double Win_AvgProfitPers
        {
            get
            {
                if (ListTrades.Count == 0 || Win_NumberOfTrades == 0) return 0;
                double avProfit = 0;
                foreach (var item in ListTrades)
                {
                    if (item.ResultPersentFromCapital >= 0)
                        avProfit += item.ResultPersentFromCapital;
                }
                return avProfit/ Win_NumberOfTrades;
            }
            set { }
        }

        /// <summary>
        /// Shows an average of bars between winning trades
        /// </summary>
        public double Win_AvgProfitBarsHeld
        {
            get { return Double.NaN; }
            set { }
        }

		/// <summary>
		/// Gives a length of the longest string of winners from series of trades
		/// </summary>
        public double Win_ProfitMaxConsecutive
        {
            get
            {
                double maxPro = 0;
                double sum = 0;
                foreach (var item in ListTrades)
                {
                    // A zero result extends a winning streak. Any negative result resets it.
                    if (item.VirtualCurrency >= 0) sum++;
                    else sum = 0;
                    if (maxPro < sum) maxPro = sum;
                }
                return maxPro;
            }
            set { }
        }

        /// <summary>
        /// Number of losing trades
        /// </summary>
        public int Los_NumberOfTrades
        {
            get
            {
                // The complement of Win_NumberOfTrades, so zero-result trades never count here.
                return Gen_NumberOfTrades - Win_NumberOfTrades;
            }
            set { }
        }

        /// <summary>
        /// Shows the percentage of losers among all trades
        /// </summary>
        public double Los_LosingPers
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                return ((double)Los_NumberOfTrades / Gen_NumberOfTrades) * 100;
            }
            set { }
        }

        /// <summary>
        /// Net profit for the biggest loss
        /// </summary>
        public double Los_MaxResult
        {
            get
            {
                // An empty list returns Double.MaxValue.
                var maxRes = Double.MaxValue;
                foreach (var item in ListTrades)
                {
                    if (maxRes > item.VirtualCurrency)
                        maxRes = item.VirtualCurrency;
                }
                return maxRes;
            }
            set { }
        }

        /// <summary>
        /// Sum of losses of losing trades
        /// </summary>
        public double Los_GrossLoss
        {
            get
            {
                var gp = 0.0;
                foreach (var item in ListTrades)
                {
                    if (item.VirtualCurrency < 0)
                        gp += item.VirtualCurrency;
                }
                // The sum is negative or 0, so Los_AvgLoss is negative too.
                return gp;
            }
            set { }
        }

        /// <summary>
        /// Average loss for losing trades
        /// </summary>
        public double Los_AvgLoss
        {
            get
            {
                if (ListTrades.Count == 0 || Los_NumberOfTrades == 0) return 0;
                return Los_GrossLoss/ Los_NumberOfTrades;
            }
            set { }
        }

        /// <summary>
        /// Average loss for losing trades in %
        /// </summary>
        public double Los_AvgLossPers
        {
            get
            {
                if (ListTrades.Count == 0 || Los_NumberOfTrades == 0) return 0;
                double avLoss = 0;
                foreach (var item in ListTrades)
                {
                    if (item.ResultPersentFromCapital < 0)
                        avLoss += item.ResultPersentFromCapital;
                }
                return avLoss / Los_NumberOfTrades;
            }
            set { }
        }

        /// <summary>
        /// Shows an average of bars between losing trades
        /// </summary>
        public double Los_AvgLossBarsHeld
        {
            get { return Double.NaN; }
            set { }
        }

        /// <summary>
        /// Gives a length of the longest string of losers from series of trades
        /// </summary>
        public double Los_LossMaxConsecutive
        {
            get
            {
                double maxLos = 0;
                double sum = 0;
                foreach (var item in ListTrades)
                {
                    if (item.VirtualCurrency < 0) sum++;
                    else sum = 0;
                    if (maxLos < sum) maxLos = sum;
                }
                return maxLos;
            }
            set { }
        }

        /// <summary>
        /// Shows the percentage of winning trades
        /// </summary>
        public double Add_Reliability
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                // Fraction 0..1. For example, 6 wins of 10 gives 0.6.
                return (double)Win_NumberOfTrades / Gen_NumberOfTrades;
            }
            set { }
        }
        
        /// <summary>
        /// Represents an average amount that can expect to profit per one trade
        /// </summary>
        public double Add_Expectation
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                return Gen_NetProfit / Gen_NumberOfTrades;
            }
            set { }
        }

        /// <summary>
        /// The variance of a set of results measures how far the results are spread out from the mean
        /// </summary>
        public double Add_Variance
        {
            get
            {
                MyList<double> list = new MyList<double>();
                foreach (var item in ListTrades)
                {
                    list.Add(item.VirtualCurrency);
                }
                return clMath.dispers(list);
            }
            set { }
        }

        /// <summary>
        /// Another volatility indicator that measures the volatility of systems, the standard deviation of a set of results measures how far the results are spread out from the mean
        /// </summary>
        public double Add_StandartDeviation
        {
            get
            {
                MyList<double> list = new MyList<double>();
                foreach (var item in ListTrades)
                {
                    list.Add(item.VirtualCurrency);
                }
                return clMath.standotkl(list);
            }
            set { }
        }

        /// <summary>
        /// Ratio of the standart deviation to the expected value
        /// </summary>
        public double Add_CoefVariation
        {
            get
            {
                MyList<double> list = new MyList<double>();
                foreach (var item in ListTrades)
                {
                    list.Add(item.VirtualCurrency);
                }
                return clMath.coefVariation(list);
            }
            set { }
        }

        /// <summary>
        /// One of the performance measures of a system, it is a ratio between gross profit and gross loss 
        /// </summary>
        public double Add_ProfitFactor
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                // With no losing trades the divisor is 0. The result is then infinity, or NaN if
                // gross profit is also 0.
                return Math.Abs(Win_GrossProfit / Los_GrossLoss);
            }
            set { }
        }

        /// <summary>
        /// Recovery factor is a measure of a system performance, it is a ratio between net profit and maximum drawdown     
        /// </summary>
        public double Add_RecoveryFactor
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                // A zero drawdown makes the divisor 0. The result is then infinity or NaN.
                return Math.Abs(Gen_NetProfit / Gen_MaxDrawDown);
            }
            set { }
        }

        /// <summary>
        /// Shows the average magnitude of winning trades relative to the magnitude of losing trades. 
        /// </summary>
        public double Add_PayoffRatio
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                // Compares average percents, not currency. Los_AvgLossPers is 0 when there are no
                // losses, which makes the divisor 0.
                return Math.Abs(Win_AvgProfitPers / Los_AvgLossPers);
            }
            set { }
        }

        /// <summary>
        /// Expected measure of return on investment relative to the risk attributable to the stochastic variation in result 
        /// </summary>
        public double Add_SharpeRatio
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                MyList<double> list = new MyList<double>();
                foreach (var item in ListTrades)
                {
                    list.Add(item.ResultPersentFromCapital);
                }
                // Per-trade percents are used directly, with nothing subtracted from the mean.
                return clMath.sredn(list) / clMath.standotkl(list);
            }
            set { }
        }

        /// <summary>
        /// Measure of the risk to the standard deviation of the negative assett return 
        /// </summary>
        public double Add_SortinoRatio
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                MyList<double> list = new MyList<double>();
                MyList<double> listLost = new MyList<double>();
                foreach (var item in ListTrades)
                {
                    list.Add(item.ResultPersentFromCapital);
                    // Only negative percents feed the denominator's list, while the numerator uses
                    // all trades.
                    if (item.ResultPersentFromCapital < 0) listLost.Add(item.ResultPersentFromCapital);
                }
                return clMath.sredn(list) / clMath.standotkl(listLost);
            }
            set { }
        }

        /// <summary>
        /// Number of runs: how many times the sign of the result changes from one trade to another, plus one
        /// </summary>
        private int Add_Zscore_NumberOfRun
        {
            set { }
	        get
	        {
	            if (ListTrades.Count == 0) return 0;
                // Counts sign changes of VirtualCurrency, starting from 1. For example, +, +, -,
                // +, - gives 4 runs. A zero result has product 0, so it never changes priznak.
                int numTran = 1;
                double priznak = ListTrades[0].VirtualCurrency;
                foreach (var item in ListTrades)
                {
                    if (item.VirtualCurrency * priznak < 0)
                    {
                        numTran++;
                        priznak = item.VirtualCurrency;
                    }
                }
	            return numTran;
	        }
        }

        /// <summary>
        /// The in & out measure, is defined to test not independence of observations
        /// </summary>
        public double Add_Zscore
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                double sr = 2 * Win_NumberOfTrades * Los_NumberOfTrades;
                double N = Gen_NumberOfTrades;
                double kPoser = Add_Zscore_NumberOfRun;
                // Wald–Wolfowitz runs form, where sr = 2WL. For example, W=5, L=5, N=10, runs 4
                // gives (35 - 50) / sqrt(50 * 40 / 9) ≈ -1.01. When all trades are on one side, sr
                // = 0 and the denominator is 0. N = 1 also divides by 0.
                return (N * (kPoser - 0.5) - sr) / Math.Sqrt(sr * (sr - N) / (N - 1));
            }
            set { }
        }

        /// <summary>
        /// Average Generalized Efficency of the series
        /// </summary>
        public double Add_GenEffAv
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                double sum = 0;
                foreach (var item in ListTrades)
                {
                    sum += GenEff(item.VirtualCurrency, item.MAE, item.MFE);
                }
                // Per-trade ratios are averaged and scaled to percent.
                return 100 * sum / ListTrades.Count;
            }
        }

        /// <summary>
        /// Average Entrance Efficency of the series
        /// </summary>
        public double Add_EnterEffAv
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                double sum = 0;
                foreach (var item in ListTrades)
                {
                    sum += EnterEff(item.MAE, item.MFE);
                }
                return 100 * sum / ListTrades.Count;
            }
        }

        /// <summary>
        /// Average Exit Efficency of the series
        /// </summary>
        public double Add_ExitEffAv
        {
            get
            {
                if (ListTrades.Count == 0) return 0;
                double sum = 0;
                foreach (var item in ListTrades)
                {
                    sum += ExitEff(item.VirtualCurrency, item.MAE, item.MFE);
                }
                return 100 * sum / ListTrades.Count;
            }
        }

        /// <summary>
        /// Ratio of the standart deviation to the expected value for Generalized Efficency
        /// </summary>
        public double Add_GenEff_CoefVariation
        {
            get
            {
                MyList<double> list = new MyList<double>();
                foreach (var item in ListTrades)
                {
                    list.Add(GenEff(item.VirtualCurrency, item.MAE, item.MFE));
                }
                return clMath.coefVariation(list);
            }
        }

        /// <summary>
        /// Returns Generalized Efficency of the result trade
        /// </summary>
        /// <param name="resultTradeCurr">Current sum of profit in trade</param>
        /// <param name="mae">Maximum Adverse Excursion</param>
        /// <param name="mfe">Maximum Favorable Excursion</param>
        public static double GenEff(double resultTradeCurr, double mae, double mfe)
        {
            // MAE and MFE sit on the same axis, so MFE - MAE is the full excursion range. Only
            // both-zero is guarded. Equal nonzero values still divide by 0. For example, MFE 100,
            // MAE -50, result 60 gives 60 / 150 = 0.4.
            if (mfe == 0 && mae == 0) return 0;
            return resultTradeCurr / (mfe - mae);
        }

        /// <summary>
        /// Returns Entrance Efficency of the result trade
        /// </summary>
        /// <param name="mae">Maximum Adverse Excursion</param>
        /// <param name="mfe">Maximum Favorable Excursion</param>
        public static double EnterEff(double mae, double mfe)
        {
            if (mfe == 0 && mae == 0) return 0;
            // With the same figures, 100 / 150 ≈ 0.667.
            return mfe / (mfe - mae);
        }

        /// <summary>
        /// Returns Exit Efficency of the result trade
        /// </summary>
        /// <param name="resultTrade">Current sum of profit in trade</param>
        /// <param name="mae">Maximum Adverse Excursion</param>
        /// <param name="mfe">Maximum Favorable Excursion</param>
        public static double ExitEff(double resultTrade, double mae, double mfe)
        {
            if (mfe == 0 && mae == 0) return 0;
            // With the same figures, (60 + 50) / 150 ≈ 0.733. EnterEff + ExitEff - 1 always equals
            // GenEff (0.667 + 0.733 - 1 = 0.4).
            return (resultTrade - mae) / (mfe - mae);
        }
        #endregion

        #region //=====AddElements
        private void SetData(MyList<SummaryTradeItemData> listTrades, double startingCapital)
	    {
            // Clearing first makes this a replace, not an append.
            ListTrades.Clear();
            AddElements(listTrades, startingCapital);
	    }

	    private void AddElements(MyList<SummaryTradeItemData> listTrades, double startingCapital)
        {
            foreach (var item in listTrades)
            {
                // Each item enters through its Clone(), and the list sorted below is this object's
                // own, so the caller's list order is never changed.
                ListTrades.Add(item.Clone());
            }
    
            // Must run after all items are added. The first and last elements and every running
            // walk above rely on this order.
            ListTrades.Sort(new DateTimeSummaryTradeFromITinvestXComparer());
	    }
	    #endregion
    }
}
