/*
 * Turns closed trades into a per-period result series with running capital, and holds the
 * collections a trade analysis works with. SummaryTradeItemData is one row of that series.
 * SummaryTradeProcessed.DoSummary groups closed trades by exit date and adds one row per day or
 * month. SinhronizeCurrencyPersent then walks the rows in order, carrying a running capital that
 * includes deposit changes and a percent-only virtual capital. Trades.DoTrades must run before
 * CalculateSummaryOfTrade: it filters the raw trades into NotClosed, and from that builds AllPlus,
 * Closed and TradesAnalyze.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Evredex.Utils;
using Evredex.Analytics.Depo;

namespace Evredex.Analytics.Trades
{
    /// <summary>
    /// Простые данные сделки.
    /// </summary>
    public class SummaryTradeItemData
    {
        /// <summary>
        /// Holds the row's period key: the calendar day, or the first day of the month for monthly
        /// rows.
        /// </summary>
        private DateTime _Date; 
        private double _StartingCapital;
        private double _ResultCurrency;
        private double _ResultPersentFromCapital;
        private double _ResultPersentFromUsingCapital;
        private double _EndingCapital;
        private double _VirtualStartingCapital;
        /// <summary>
        /// The virtual values compound only the percent results from the initial deposit and ignore
        /// later deposit changes.
        /// </summary>
        private double _VirtualCurrency;
        private double _MAE;
        private double _MFE;

        public SummaryTradeItemData()
        { }

        /// <summary>
        /// Primary constructor; the shorter overloads below chain to it and pass zero for anything
        /// they do not take.
        /// </summary>
        public SummaryTradeItemData(DateTime dateTrade, double startingCapital, double resultCurrency,
            double resultPersentToCapital,double resultPersentToUsingCapital,  double endingCapital,
            double virtualStartingCapital, double virtualCurrency, double mae, double mfe)
        {
            Date = dateTrade; 
            StartingCapital = startingCapital;
            ResultCurrency = resultCurrency;
            ResultPersentFromCapital = resultPersentToCapital;
            ResultPersentFromUsingCapital = resultPersentToUsingCapital;
            EndingCapital = endingCapital;
            VirtualStartingCapital = virtualStartingCapital;
            VirtualCurrency = virtualCurrency;
            MAE = mae;
            MFE = mfe;
        }

        /// <summary>
        /// Leaves Date at DateTime.MinValue and stores resultPersent as the percent of capital.
        /// </summary>
        public SummaryTradeItemData(double resultCurrency, double resultPersent) :
            this(DateTime.MinValue, 0, resultCurrency, resultPersent, 0, 0, 0, 0, 0, 0)
        { }        

        /// <summary>
        /// Used by DoSummary; the percent stays 0, so SinhronizeCurrencyPersent treats such a row
        /// as currency-driven and derives its percent.
        /// </summary>
        public SummaryTradeItemData(DateTime dateTrade, double startingCapital, double resultCurrency) :
            this(dateTrade, startingCapital, resultCurrency, 0, 0, 0, 0, 0, 0, 0)
        { }

        /// <summary>
        /// Keeps MAE and MFE but leaves every capital field at 0.
        /// </summary>
        public SummaryTradeItemData(DateTime dateTrade, double resultCurrency,
            double resultPersent, double mae, double mfe) :
            this(dateTrade, 0, resultCurrency, resultPersent, 0, 0, 0, 0, mae, mfe)  
        { }

        public DateTime Date      
        {
            get { return _Date; }
            set { _Date = value; }
        }

        public double StartingCapital      
        {
            get { return _StartingCapital; }
            set { _StartingCapital = value; }
        }

        public double ResultCurrency      
        {
            get { return _ResultCurrency; }
            set { _ResultCurrency = value; }
        }

        public double ResultPersentFromCapital      
        {
            get { return _ResultPersentFromCapital; }
            set { _ResultPersentFromCapital = value; }
        }

        public double ResultPersentFromUsingCapital      
        {
            get { return _ResultPersentFromUsingCapital; }
            set { _ResultPersentFromUsingCapital = value; }
        }

        public double EndingCapital      
        {
            get { return _EndingCapital; }
            set { _EndingCapital = value; }
        }

        public double VirtualStartingCapital      
        {
            get { return _VirtualStartingCapital; }
            set { _VirtualStartingCapital = value; }
        }

        public double VirtualCurrency      
        {
            get { return _VirtualCurrency; }
            set { _VirtualCurrency = value; }
        }

        /// <summary>
        /// Derived from the two stored virtual values; assignments are ignored, so Clone and Clear
        /// do not touch it.
        /// </summary>
        public double VirtualEndingCapital
        {
            get
            {
                return VirtualStartingCapital + VirtualCurrency;
            }
            set
            {
            }
        }
        public double MAE
        {
            get { return _MAE; }
            set { _MAE = value; }
        }
        public double MFE
        {
            get { return _MFE; }
            set { _MFE = value; }
        }

        /// <summary>
        /// Copies all ten stored values into a new instance, so changing the copy leaves the source
        /// unchanged.
        /// </summary>
        public SummaryTradeItemData Clone()
        {
            return new SummaryTradeItemData(Date, StartingCapital, ResultCurrency,
                ResultPersentFromCapital, ResultPersentFromUsingCapital, EndingCapital,
                VirtualStartingCapital, VirtualCurrency, MAE, MFE);
        }

        /// <summary>
        /// Resets every stored value, Date included, to its default.
        /// </summary>
        public void Clear()
        {
            Date = DateTime.MinValue;
            StartingCapital = 0;
            ResultCurrency = 0;
            ResultPersentFromCapital = 0;
            ResultPersentFromUsingCapital = 0;
            EndingCapital = 0;
            VirtualStartingCapital = 0;
            VirtualCurrency = 0;
            MAE = 0; 
            MFE = 0;
        }
    }

    public class SummaryTradeProcessed
    {
        /// <summary>
        /// Only Day, Month and WithoutGrouping are handled by DoSummary; every other value throws
        /// NotImplementedException.
        /// </summary>
        public enum IntervalSummary
        { WithoutGrouping, Hour, Day, Week, Month, Quarter, Year }

        /// <summary>
        /// Rows are kept in chronological order, and SinhronizeCurrencyPersent relies on that order
        /// to carry capital from one row to the next.
        /// </summary>
        private MyList<SummaryTradeItemData> _List;
        private double _StartingCapital;

        public SummaryTradeProcessed()
        {
            List = new MyList<SummaryTradeItemData>();
        }

        public MyList<SummaryTradeItemData> List
        {
            get { return _List; }
            set { _List = value; }
        }

        public double StartingCapital
        {
            get { return _StartingCapital; }
            set { _StartingCapital = value; }
        }

        /// <summary>
        /// Builds the indicators from the current rows and StartingCapital, so call it after
        /// DoSummary has filled them.
        /// </summary>
        public IndicatorsOfTrade CalculateIndicators()
        {
            return new IndicatorsOfTrade(this.List, this.StartingCapital);
        }

        /// <summary>
        /// Выполняет группировку результатов трейдинга. Проставляет корректных данных о результате.
        /// Компонует структуру SummaryTradeProcessed со всеми данными.
        /// Параметры вида summarying: тип и период свёртки/развёртки.
        /// </summary>
        /// <param name="tradesClosed"></param>
        /// <param name="depo"></param>        
        /// <param name="interval"></param>
        public void DoSummary(TradesClosed tradesClosed, Depo.Depo depo, IntervalSummary interval)
        {
            // With no closed trades the list and StartingCapital stay as they are, and no
            // synchronisation runs.
            if (tradesClosed.List.Count > 0)
            {
                this.StartingCapital = depo.StartDepo;
                // Sorting before GroupBy matters: groups come out in the order their first element
                // appears, so days arrive in ascending order, and the monthly roll-up depends on
                // that.
                var res = tradesClosed.List.OrderBy(e => e.ExitDateTime).GroupBy(e => e.ExitDateTime.Date);

                double resultCurrency = 0;

                switch (interval)
                {
                    case (IntervalSummary.Hour):
                        throw new NotImplementedException();

                    case (IntervalSummary.Day):
                        foreach (var i_res in res)
                        {
                            // Each day starts its sum from zero, giving one row per calendar day
                            // with that day's total NettoProfitRub.
                            resultCurrency = 0;                                                  
                            foreach (var item in i_res)
                            {
                                resultCurrency += item.NettoProfitRub;
                            }
                            this.List.Add(new SummaryTradeItemData(i_res.Key, depo.StartDepo, resultCurrency));
                        }
                        break;

                    case (IntervalSummary.Week):
                        throw new NotImplementedException();

                    // Collects consecutive days into a running total and writes a row when the
                    // month changes. For example, trades exiting on 3 Mar, 10 Mar and 2 Apr give a
                    // row dated 1 Mar with the first two totals and a row dated 1 Apr.
                    case (IntervalSummary.Month):                                               
                        DateTime save_date_end = DateTime.MinValue;                        
                        foreach (var i_res in res)
                        {
                            if (save_date_end.Year != i_res.Key.Year || save_date_end.Month != i_res.Key.Month)
                            {
                                // On the first group there is no previous month yet, so no empty
                                // row is written.
                                if (save_date_end != DateTime.MinValue)
                                {
                                    this.List.Add(new SummaryTradeItemData(
                                        save_date_end, depo.StartDepo, resultCurrency));
                                }
                                // Keys the month by its first day, so rows for different days in
                                // the same month share one key.
                                save_date_end = new DateTime(i_res.Key.Year, i_res.Key.Month, 1);
                                resultCurrency = 0;
                            }
                            foreach (var item in i_res)
                            {
                                resultCurrency += item.NettoProfitRub;
                            }
                        }
                        
                        //the last element
                        this.List.Add(new SummaryTradeItemData(
                            save_date_end, depo.StartDepo, resultCurrency));
                        break;

                    case (IntervalSummary.Quarter):
                        throw new NotImplementedException();

                    case (IntervalSummary.Year):
                        throw new NotImplementedException();

                    default:
                        throw new NotImplementedException();
                    
                    // Adds no rows here, so the synchronisation below only affects rows already in
                    // the list.
                    case (IntervalSummary.WithoutGrouping):                        
                        break;
                }
                // Fills in capital, currency, percent and virtual values for all rows, including
                // any added before this call.
                this.SinhronizeCurrencyPersent(depo);                               
            }
        }

        /// <summary>
        /// Синхронизует проценты к капиталу и деньги.
        /// </summary>
        /// <param name="depo"></param>
        public void SinhronizeCurrencyPersent(Depo.Depo depo)
        {
            if (this.List.Count != 0)
            {
                // Both running capitals start from the initial deposit; changeDepo follows deposit
                // changes, while changeDepoVirtual compounds only the percent results.
                double changeDepo = depo.StartDepo;
                double changeDepoVirtual = depo.StartDepo;
                var mode = SummaryTradeFromITinvestLog.RecalcMode.Undefined;
                //0 - расчитываем по процентам
                //1 - по инструментам
                //2 - по умолчанию                    
                DateTime lastDate = DateTime.MinValue;

                // The mode is sticky. A row with only a percent switches it to KeepPercent, and a
                // row with only a currency result switches it to KeepCurrency. A row where both
                // are zero or both are set keeps the previous mode, and while it is still
                // Undefined nothing is recalculated.
                foreach (var item in this.List)
                {                                        
                    if (item.ResultCurrency == 0 && item.ResultPersentFromCapital != 0)
                        mode = SummaryTradeFromITinvestLog.RecalcMode.KeepPercent;
                    if (item.ResultCurrency != 0 && item.ResultPersentFromCapital == 0)
                        mode = SummaryTradeFromITinvestLog.RecalcMode.KeepCurrency;

                    // Deposit changes between the previous row's date and this one are applied
                    // first. Positive changes dated on this row's day are then added before the
                    // period, so they count toward its starting capital.
                    changeDepo += depo.FindChangingDepo(lastDate, item.Date);
                    lastDate = item.Date;
                    changeDepo += depo.FindPositiveChangeDepo(item.Date);

                    item.StartingCapital = changeDepo;
                    switch (mode)
                    {
                        case SummaryTradeFromITinvestLog.RecalcMode.KeepPercent:                            
                            // Converts the percent to money. For example, capital 1000 and 5
                            // percent give an end capital of 1050.00 and a ResultCurrency of 50,
                            // both rounded to two decimals.
                            double endCapital = Math.Round((changeDepo * (1 + item.ResultPersentFromCapital / 100)), 2);
                            item.ResultCurrency = Math.Round(endCapital - changeDepo, 2); //округление до копейки
                            break;
                        case SummaryTradeFromITinvestLog.RecalcMode.KeepCurrency:
                            // Converts money to percent, for example 50 on a capital of 1000 gives
                            // 5. A zero capital gives 0 rather than dividing by zero.
                            item.ResultPersentFromCapital = changeDepo != 0 ? (item.ResultCurrency / changeDepo) * 100 : 0;
                            break;
                    }
                    changeDepo += item.ResultCurrency;

                    item.EndingCapital = changeDepo;

                    item.VirtualStartingCapital = changeDepoVirtual;                                                            
                    // Virtual capital grows by the same percent. Starting from 1000, a 5 percent
                    // row adds 50 and the next row starts from 1050, whatever the deposit changes.
                    item.VirtualCurrency = changeDepoVirtual * item.ResultPersentFromCapital / 100;
                    changeDepoVirtual += item.VirtualCurrency;

                    // Negative changes dated on this row's day are taken out after the result and
                    // EndingCapital are recorded, so they lower only the next row's starting
                    // capital.
                    changeDepo += depo.FindNegativeChangeDepo(item.Date);
                }
            }
        }
    }

    public class Trades
    {
        /// <summary>
        /// Holds the raw trades, which are the input to DoTrades; the other four collections are
        /// rebuilt from it.
        /// </summary>
        private TradesSimple _All;
        private TradesSimple _NotClosed;
        private TradesClosed _Closed;
        private TradesSimplePlus _AllPlus;
        private TradesAnalyze _TradesAnalyze;

        public Trades()
        {
            All = new TradesSimple();
            NotClosed = new TradesSimple();
            Closed = new TradesClosed();
            AllPlus = new TradesSimplePlus();
            TradesAnalyze = new TradesAnalyze();
        }

        public TradesSimple All
        {
            get { return _All; }
            set { _All = value; }
        }

        public TradesSimple NotClosed
        {
            get { return _NotClosed; }
            set { _NotClosed = value; }
        }

        public TradesClosed Closed
        {
            get { return _Closed; }
            set { _Closed = value; }
        }

        public TradesSimplePlus AllPlus
        {
            get { return _AllPlus; }
            set { _AllPlus = value; }
        }

        public TradesAnalyze TradesAnalyze
        {
            get { return _TradesAnalyze; }
            set { _TradesAnalyze = value; }
        }

        /// <summary>
        /// Rebuilds the derived collections from All. Each filter list that is empty lets every
        /// trade through for that criterion, and a trade must pass the symbol, time and date
        /// filters to be kept.
        /// </summary>
        internal void DoTrades(BackgroundWorker backgroundWorker, List<string> symList, ListDuoDateTime dateList, ListDuoDateTime timeList)
        {            
            this.NotClosed.List.Clear();
            foreach (TradesSimpleItemData item in this.All.List)
            {
                if (symList.Count == 0 || symList.Contains(item.Symbol))
                {
                    if (timeList.Items.Count == 0 || 
                        timeList.TimeInInterval(item.DateTimeTrade))
                    {
                        if (dateList.Items.Count == 0 ||
                            dateList.DateInInterval(item.DateTimeTrade))
                        {
                            // Stores a copy, so later processing of NotClosed works on its own
                            // items.
                            this.NotClosed.List.Add(item.Copy());
                        }
                    }
                }
            }

            // AllPlus and Closed are built from the filtered trades, so NotClosed must be filled
            // first. Closing uses the FIFO flag from the global settings.
            this.AllPlus.CreateFromSimple(this.NotClosed.List);
            this.Closed.DoTrades(backgroundWorker, this.NotClosed.List, 
                clGlobalVarGeneral.FormAnalyticsSettings.bFIFO);
            // Receives the unfiltered All list together with the closed trades built from the
            // filtered set.
            this.TradesAnalyze.DoTrades(this.All.List, this.Closed.List);
        }

        /// <summary>
        /// Returns a new summary on each call, so rows from earlier calls are not mixed in. It
        /// reads Closed, so DoTrades must have run first.
        /// </summary>
        public SummaryTradeProcessed CalculateSummaryOfTrade(SummaryTradeProcessed.IntervalSummary interval, Depo.Depo depo)
        {
            SummaryTradeProcessed result = new SummaryTradeProcessed();            
            result.DoSummary(this.Closed, depo, interval);
            return result;
        }
    }
}
