/*
 * Checks how trades are matched and analysed. Close loads simple deals into a Trades object and
 * runs DoTrades. The tests then read closed pairs, open remainders, per-deal positions, day and
 * month summaries, indicators, MAE and MFE from bar files, a saved and reloaded trades file, and
 * chart data. Much of this reads static settings on clGlobalVarGeneral. The constructor runs
 * before each test, points them at the fixture's instrument base and resets MAE/MFE and FIFO, and
 * Close overwrites FIFO. Deals with no fee arguments on symbols without an instrument row cost
 * nothing, so most profits below are plain price differences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;
using Evredex.Analytics.AnalizeTrades;
using Evredex.Analytics.Depo;
using Evredex.Analytics.Trades;
using Evredex.Analytics.Utils.IO;
using Evredex.HistorycalData;
using Evredex.Instruments;
using Evredex.Instruments.Entities;
using Evredex.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evredex.Tests
{
    public class TradesTests : IClassFixture<TempBases>
    {
        private readonly TempBases _bases;

        public TradesTests(TempBases bases)
        {
            _bases = bases;
            clGlobalVarGeneral.InstrumentsDB = new InstrumentsDB(bases.InstrumentsConnection, bases.CurrencyDB);
            clGlobalVarGeneral.bCalcMAEMFE = false;
            clGlobalVarGeneral.FormAnalyticsSettings.bFIFO = true;
        }

        internal static TradesSimpleItemData Deal(string time, string symbol, TypeTrade type, int amount, double price,
                                                  double birga = 0, double broker = 0)
        {
            // time holds a day and a clock time such as "14 10:00", always in October 2009; the
            // description is left empty.
            return new TradesSimpleItemData(symbol, DateTime.Parse("2009-10-" + time), type, amount, price, birga, broker, "");
        }

        internal static Trades Close(bool fifo, ListDuoDateTime dates, ListDuoDateTime times, params TradesSimpleItemData[] deals)
        {
            Trades trades = new Trades();
            trades.All.List.AddRange(deals);
            // The FIFO choice stays in the static setting after this call until the next Close or
            // constructor sets it.
            clGlobalVarGeneral.FormAnalyticsSettings.bFIFO = fifo;
            // Empty date and time lists, as passed by the shorter overload, are expected to let
            // every deal through.
            trades.DoTrades(null, new List<string>(), dates, times);
            return trades;
        }

        private static Trades Close(bool fifo, params TradesSimpleItemData[] deals)
        {
            return Close(fifo, new ListDuoDateTime(), new ListDuoDateTime(), deals);
        }

        [Fact]
        public void FifoAndLifoCloseDifferentPairsAndLeaveTheRestOpen()
        {
            TradesSimpleItemData[] deals = {
                Deal("14 10:00", "SBER", TypeTrade.Buy, 2, 100), Deal("14 11:00", "SBER", TypeTrade.Buy, 1, 110),
                Deal("14 12:00", "SBER", TypeTrade.Sell, 2, 120), Deal("14 12:30", "GAZR", TypeTrade.Sell, 1, 50) };

            // FIFO sells 2 against the first buy of 2 at 100, giving one pair of count 2 with
            // profit (120 − 100) × 2 = 40. The buy at 110 and the GAZR sell at 50 stay open.
            Trades fifo = Close(true, deals);
            Assert.Single(fifo.Closed.List);
            Assert.Equal(2, fifo.Closed.List[0].Count);
            Assert.Equal(40, fifo.Closed.List[0].NettoProfitRub, 6);
            Assert.Equal(new[] { 110.0, 50.0 }, fifo.NotClosed.List.Select(p => p.PricePerOne));

            // LIFO closes 1 at 110 first, then 1 of the 2 at 100. That gives two pairs numbered 0
            // and 1 with 10 + 20 = 30, and one contract at 100 left open.
            Trades lifo = Close(false, deals);
            Assert.Equal(new[] { 110.0, 100.0 }, lifo.Closed.List.Select(p => p.EntryPricePunkt));
            Assert.Equal(new[] { 0, 1 }, lifo.Closed.List.Select(p => p.NumTrade));
            Assert.Equal(30, lifo.Closed.List.Sum(p => p.NettoProfitRub), 6);
            Assert.Equal(100.0, lifo.NotClosed.List[0].PricePerOne);
            Assert.Equal(1, lifo.NotClosed.List[0].Amount);

            // The analysis counts deals per symbol: three for SBER and one for GAZR.
            Assert.Equal(new[] { 3, 1 }, fifo.TradesAnalyze.List.Select(p => p.NumberOfDeals));
            Assert.Equal(40, fifo.TradesAnalyze.List[0].NettoProfitRub, 6);
        }

        [Fact]
        public void SellFirstTradeProfitsFromAFallAndPaysFeesFromDealsOrInstruments()
        {
            using (FavoriteInstrumentRepository repository = new FavoriteInstrumentRepository(_bases.InstrumentsConnection))
            {
                // Only SIZ9 gets an instrument row: a step of 1 costing 1 ruble, exchange fee 2
                // (1.5 within a day) and broker fee 0.5 (0.25 within a day).
                _bases.Add(new RepositoryBindingList<FavInstr>(repository), "SIZ9", new DateTime(2009, 1, 1), "RUB", 1, 1, 2, 1.5m, 0.5m, 0.25m);
                repository.SaveAll();
            }
            Trades trades = Close(true,
                Deal("14 10:00", "LKOH", TypeTrade.Sell, 2, 100, 4, 2), Deal("14 11:00", "LKOH", TypeTrade.Buy, 2, 90, 2, 2),
                Deal("14 10:00", "SIZ9", TypeTrade.Sell, 2, 30000), Deal("15 11:00", "SIZ9", TypeTrade.Buy, 2, 30010));

            // LKOH fees come from the deals: 4 + 2 for the exchange and 2 + 2 for the broker. A
            // short from 100 to 90 on 2 gives 20 gross and 20 − 6 − 4 = 10 net.
            TradesClosedItemData lkoh = trades.Closed.List.Single(p => p.Symbol == "LKOH");
            Assert.Equal(TypeTrade.Sell, lkoh.TypePos);
            Assert.Equal(20, lkoh.BruttoProfitRub, 6);
            Assert.Equal(6, lkoh.ComissionBirga, 6);
            Assert.Equal(4, lkoh.ComissionBroker, 6);
            Assert.Equal(10, lkoh.NettoProfitRub, 6);

            // SIZ9 is held overnight, so the plain rates apply: exchange 2 × 2 contracts × 2 legs
            // = 8, and broker 0.5 × 2 × 2 = 2. Buying back 10 higher on 2 gives −20.
            TradesClosedItemData si = trades.Closed.List.Single(p => p.Symbol == "SIZ9");
            Assert.Equal(-20, si.BruttoProfitRub, 6);
            Assert.Equal(8, si.ComissionBirga, 6);
            Assert.Equal(2, si.ComissionBroker, 6);
        }

        [Fact]
        public void DoTradesTakesOnlyTheDealsInsideTheDateAndTimeFilters()
        {
            TradesSimpleItemData[] deals = {
                Deal("14 10:00", "SBER", TypeTrade.Buy, 1, 100), Deal("14 18:00", "SBER", TypeTrade.Sell, 1, 101),
                Deal("15 10:00", "SBER", TypeTrade.Buy, 1, 102), Deal("15 11:00", "SBER", TypeTrade.Sell, 1, 103) };
            ListDuoDateTime dates = new ListDuoDateTime();
            // Only the 15th passes the date filter, so 102/103 is the only pair closed.
            dates.Items.Add(new DuoDateTime(new DateTime(2009, 10, 15), new DateTime(2009, 10, 15)));
            ListDuoDateTime times = new ListDuoDateTime();
            // Only the time of day of these bounds is expected to count. The 9:00 to 12:00 window
            // drops the 18:00 sell, so FIFO closes the buy at 100 with the sell at 103 and leaves
            // the buy at 102 open.
            times.Items.Add(new DuoDateTime(DateTime.Today.AddHours(9), DateTime.Today.AddHours(12)));

            Assert.Equal(new[] { 102.0 }, Close(true, dates, new ListDuoDateTime(), deals).Closed.List.Select(p => p.EntryPricePunkt));
            Trades byTime = Close(true, new ListDuoDateTime(), times, deals);
            Assert.Equal(new[] { 100.0 }, byTime.Closed.List.Select(p => p.EntryPricePunkt));
            Assert.Equal(new[] { 102.0 }, byTime.NotClosed.List.Select(p => p.PricePerOne));
        }

        [Fact]
        public void DailySummaryTakesDepositsBeforeAndWithdrawalsAfterTheDay()
        {
            Trades trades = Close(true,
                Deal("14 10:00", "SBER", TypeTrade.Buy, 1, 100), Deal("14 11:00", "SBER", TypeTrade.Sell, 1, 200),
                Deal("16 10:00", "SBER", TypeTrade.Buy, 1, 100), Deal("16 11:00", "SBER", TypeTrade.Sell, 1, 50),
                Deal("19 10:00", "SBER", TypeTrade.Buy, 1, 100), Deal("19 11:00", "SBER", TypeTrade.Sell, 1, 150));
            // The daily results are +100 on the 14th, −50 on the 16th and +50 on the 19th.
            Depo depo = new Depo();
            depo.StartDepo = 1000;
            depo.ListChangingDepo.Add(new ChangingDepoItemData(new DateTime(2009, 10, 15), 300));
            depo.ListChangingDepo.Add(new ChangingDepoItemData(new DateTime(2009, 10, 16), 500));
            depo.ListChangingDepo.Add(new ChangingDepoItemData(new DateTime(2009, 10, 16), -400));

            MyList<SummaryTradeItemData> days = trades.CalculateSummaryOfTrade(SummaryTradeProcessed.IntervalSummary.Day, depo).List;
            // A day's deposits count before its trades and its withdrawals after them. The 16th
            // starts at 1100 + 300 + 500 = 1900 and ends at 1850. The −400 then brings the 19th's
            // start to 1450, and that day ends at 1500. The 15th has no trades and gives no row.
            Assert.Equal(new[] { 1000.0, 1900.0, 1450.0 }, days.Select(p => p.StartingCapital));
            Assert.Equal(new[] { 1100.0, 1850.0, 1500.0 }, days.Select(p => p.EndingCapital));
            Assert.Equal(-50 / 1900.0 * 100, days[1].ResultPersentFromCapital, 9);

            // The single month row is dated the 1st and sums 100 − 50 + 50 = 100.
            MyList<SummaryTradeItemData> months = trades.CalculateSummaryOfTrade(SummaryTradeProcessed.IntervalSummary.Month, depo).List;
            Assert.Equal(new DateTime(2009, 10, 1), months.Single().Date);
            Assert.Equal(100, months[0].ResultCurrency, 6);
        }

        [Fact]
        public void IndicatorsOfAKnownSeries()
        {
            SummaryTradeProcessed summary = new SummaryTradeProcessed();
            summary.List.Add(new SummaryTradeItemData(new DateTime(2009, 10, 16), 1000, -50));
            summary.List.Add(new SummaryTradeItemData(new DateTime(2009, 10, 14), 1000, 100));
            summary.List.Add(new SummaryTradeItemData(new DateTime(2009, 10, 19), 1000, 30));
            Depo depo = new Depo();
            depo.StartDepo = 1000;
            // Rows are added out of order and sorted by date before SinhronizeCurrencyPersent
            // runs, so the indicators see 100, −50, 30 in date order.
            summary.List.Sort(new Evredex.TestRobot.DateTimeSummaryTradeFromITinvestXComparer());
            summary.SinhronizeCurrencyPersent(depo);

            IndicatorsOfTrade indicators = summary.CalculateIndicators();
            // Net profit is 80 = 100 − 50 + 30. The only drawdown is the 50 lost on the 16th after
            // the peak. Two wins in three give 66.7 %, and the profit factor is 130 / 50. The
            // deviation divides by 3, not 2.
            Assert.Equal(80, indicators.Gen_NetProfit, 6);
            Assert.Equal(50, indicators.Gen_MaxDrawDown, 6);
            Assert.Equal(new DateTime(2009, 10, 16), indicators.Gen_MaxDrawDownDate);
            Assert.Equal(200 / 3.0, indicators.Win_WinningPers, 6);
            Assert.Equal(1, indicators.Los_LossMaxConsecutive);
            Assert.Equal(130 / 50.0, indicators.Add_ProfitFactor, 6);
            double mean = 80 / 3.0;
            Assert.Equal(Math.Sqrt((Math.Pow(100 - mean, 2) + Math.Pow(-50 - mean, 2) + Math.Pow(30 - mean, 2)) / 3), indicators.Add_StandartDeviation, 6);
        }

        [Fact]
        public void ITinvestSummaryMovesMoneyInBeforeAndOutAfterTheDay()
        {
            SummaryTradeFromITinvestLog log = new SummaryTradeFromITinvestLog();
            log.List.Add(new SummaryTradeFromITinvestItemData(new DateTime(2009, 10, 14), 0, 100, 0, 0, 0, 0, -300, 0, 0));
            log.List.Add(new SummaryTradeFromITinvestItemData(new DateTime(2009, 10, 15), 0, 0, 10, 0, 0, 200, 0, 0, 0));
            log.SinhronizeCurrencyPersent(1000);

            // Both days are expected to start at 1000 and end at 1100. Each day's 100 on 1000 is
            // 10 %, and 1000 × 1.1 × 1.1 = 1210 is the expected virtual ending capital.
            Assert.Equal(new[] { 1000.0, 1000.0 }, log.List.Select(p => p.StartingCapital));
            Assert.Equal(new[] { 1100.0, 1100.0 }, log.List.Select(p => p.EndingCapital));
            Assert.Equal(10, log.List[0].ResultPersentFromCapital, 9);
            Assert.Equal(100, log.List[1].ResultCurrency, 9);
            Assert.Equal(1210, log.List[1].VirtualEndingCapital, 9);
        }

        [Fact]
        public void CreateFromSimpleMarksWhatIncreasesThePosition()
        {
            Trades trades = Close(true,
                Deal("14 10:00", "SBER", TypeTrade.Buy, 2, 100), Deal("14 10:05", "SBER", TypeTrade.Buy, 1, 100),
                Deal("14 10:10", "SBER", TypeTrade.Sell, 1, 100), Deal("14 10:15", "SBER", TypeTrade.Sell, 4, 100),
                Deal("14 10:20", "SBER", TypeTrade.Buy, 2, 100));

            // The position runs 2, 3, 2, −2, 0. The sell of 4 counts as an increase because it
            // turns a long 2 into a short 2, while the last buy only reduces that short.
            Assert.Equal(new[] { true, true, false, true, false }, trades.AllPlus.List.Select(p => p.Increase));
            Assert.Equal(new[] { 2.0, 3, 2, -2, 0 }, trades.AllPlus.List.Select(p => p.InPosition));

            Trades nothing = Close(true, Deal("14 10:00", "SBER", TypeTrade.Buy, 2, 100), Deal("14 10:05", "GAZR", TypeTrade.Nothing, 0, 0));
            // A Nothing deal on another symbol is expected to show 0, not SBER's 2.
            Assert.Equal(new[] { 2.0, 0 }, nothing.AllPlus.List.Select(p => p.InPosition));
        }

        [Fact]
        public void MaeAndMfeComeFromTheBars()
        {
            string folder = Path.Combine(_bases.Folder, "bars");
            Directory.CreateDirectory(folder);
            // Each line holds a time and four prices. The holding time from 10:00 to 11:00 takes
            // in only the 10:00 and 10:30 bars. Their 95 and 112 give the buy's MAE −5, MFE 12 and
            // GenEff 10 / (112 − 95). The 09:30 and 11:30 bars, with 80/130 and 60/140, would give
            // other values.
            File.WriteAllLines(Path.Combine(folder, "SBERLASTDEAL.txt"), new[] {
                "2009-10-14 09:30;100;130;80;100", "2009-10-14 10:00;100;105;95;100",
                "2009-10-14 10:30;100;112;99;100", "2009-10-14 11:30;100;140;60;100" });
            // The historical data setting is static, and its bars folder lies inside the fixture
            // folder, which is deleted with the fixture.
            clGlobalVarGeneral.HistorycalData = new clHistorycalData(folder);
            clGlobalVarGeneral.bCalcMAEMFE = true;
            try
            {
                TradesClosedItemData buy = Close(true, Deal("14 10:00", "SBER", TypeTrade.Buy, 1, 100), Deal("14 11:00", "SBER", TypeTrade.Sell, 1, 110)).Closed.List[0];
                Assert.Equal(-5, buy.MAE, 6);
                Assert.Equal(12, buy.MFE, 6);
                Assert.Equal(10 / 17.0, buy.GenEff, 6);

                TradesClosedItemData sell = Close(true, Deal("14 10:00", "SBER", TypeTrade.Sell, 1, 100), Deal("14 11:00", "SBER", TypeTrade.Buy, 1, 110)).Closed.List[0];
                Assert.Equal(-12, sell.MAE, 6);
                Assert.Equal(5, sell.MFE, 6);
            }
            finally
            {
                // MAE/MFE is switched back off even when an assertion fails, since the setting is
                // static.
                clGlobalVarGeneral.bCalcMAEMFE = false;
            }
        }

        [Fact]
        public void TradesFileSavedAndLoadedBackIsTheSame()
        {
            AnalizeResultsOfTrade sample = FileUtilsTrades.LoadTradesFromFile(TypeLoad.tlTXT,
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", "SampleTrades.txt"));
            // The sample is read from the output folder's Samples directory and must hold 13 deals
            // and a deposit of 100000 with 3 changes.
            Assert.Equal(13, sample.Trades.All.List.Count);
            Assert.Equal(100000, sample.Depo.StartDepo);
            Assert.Equal(3, sample.Depo.ListChangingDepo.Count);

            string file = Path.Combine(_bases.Folder, "saved.txt");
            FileUtilsTrades.SaveTradesToFile(sample, file);
            AnalizeResultsOfTrade loaded = FileUtilsTrades.LoadTradesFromFile(TypeLoad.tlTXT, file);

            Assert.Equal(TypeLoad.tlTXT, loaded.TypeLoad);
            Assert.Equal(file, loaded.FileName);
            Assert.Equal(sample.Depo.StartDepo, loaded.Depo.StartDepo);
            Assert.Equal(sample.Depo.ListChangingDepo.Select(p => p.Date.ToString() + p.DeltaSum),
                         loaded.Depo.ListChangingDepo.Select(p => p.Date.ToString() + p.DeltaSum));
            // Fees per one are compared after rounding to 9 places, so a smaller difference after
            // the file round trip does not fail the test.
            Func<TradesSimpleItemData, string> text = p => string.Join("|", p.Symbol, p.DateTimeTrade, p.TypePosition, p.Amount,
                p.PricePerOne, Math.Round(p.ComissionBirgaPerOne, 9), Math.Round(p.ComissionBrokerPerOne, 9), p.Descr);
            Assert.Equal(sample.Trades.All.List.Select(text), loaded.Trades.All.List.Select(text));
        }

        [Fact]
        public void ChartData()
        {
            MyList<SummaryTradeItemData> days = new MyList<SummaryTradeItemData> {
                new SummaryTradeItemData(new DateTime(2009, 10, 14), 100, 1, 0, 0),
                new SummaryTradeItemData(new DateTime(2009, 10, 16), -40, -0.5, 0, 0),
                new SummaryTradeItemData(new DateTime(2009, 10, 19), 30, 0.2, 0, 0),
                new SummaryTradeItemData(new DateTime(2009, 11, 2), 20, 0.1, 0, 0) };

            // The results are 100, −40, 30 and 20. Grouped by week, each running total is keyed by
            // its Monday: 60, 90, 110. Grouped by month, the totals are 90 for October and 110 for
            // November.
            Assert.Equal(new Dictionary<DateTime, double> { { new DateTime(2009, 10, 12), 60 }, { new DateTime(2009, 10, 19), 90 }, { new DateTime(2009, 11, 2), 110 } },
                         CalculateCharts.ProfitGroupedTrades(1, days));
            Assert.Equal(new Dictionary<DateTime, double> { { new DateTime(2009, 10, 1), 90 }, { new DateTime(2009, 11, 1), 110 } },
                         CalculateCharts.ProfitGroupedTrades(2, days));
            // Values fall into buckets of the given width, rounded down. Results give −40 → −50,
            // 30 and 20 → 0, 100 → 100. Percents 1, −0.5, 0.2 and 0.1 with width 0.5 give 1, −0.5,
            // 0, 0.
            Assert.Equal(new Dictionary<double, double> { { -50, 1 }, { 0, 2 }, { 100, 1 } }, CalculateCharts.DistributionDensity(0, days, 50));
            Assert.Equal(new Dictionary<double, double> { { -0.5, 1 }, { 0, 2 }, { 1, 1 } }, CalculateCharts.DistributionDensity(1, days, 0.5));
            // Mondays 19 Oct and 2 Nov sum to 30 + 20 = 50, and October sums to 100 − 40 + 30 =
            // 90.
            Assert.Equal(50.0, CalculateCharts.ProfitPerInterval(0, days)[DayOfWeek.Monday]);
            Assert.Equal(90.0, CalculateCharts.ProfitPerInterval(1, days)[10]);

            Trades trades = Close(true,
                Deal("14 10:00", "SBER", TypeTrade.Buy, 1, 100), Deal("14 10:00", "GAZR", TypeTrade.Buy, 1, 100),
                Deal("14 12:00", "SBER", TypeTrade.Sell, 1, 110), Deal("14 11:00", "GAZR", TypeTrade.Sell, 1, 95));
            // Pairs are numbered by close time, so GAZR, closing at 11:00 with −5, comes before
            // SBER, closing at 12:00 with +5.
            Dictionary<int, ProfitTradeItemData> profit = CalculateCharts.ProfitTrades(0, trades.Closed.List);
            Assert.Equal(new[] { 0, 1 }, profit.Keys);
            Assert.Equal(new[] { -5.0, 5 }, profit.Values.Select(p => p.Profit));
            Assert.Equal(DateTime.Parse("2009-10-14 11:00"), profit[0].TimeOfCloseTrade);
        }
    }
}
