using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Evredex.Analytics.AnalizeTrades;
using Evredex.Analytics.Outside.RTSkonkurs;
using Evredex.Analytics.Trades;
using Evredex.Instruments;
using Evredex.Utils;
using Xunit;

namespace Evredex.Tests
{
    public class RtsTests : IClassFixture<TempBases>
    {
        public RtsTests(TempBases bases)
        {
            clGlobalVarGeneral.InstrumentsDB = new InstrumentsDB(bases.InstrumentsConnection, bases.CurrencyDB);
            clGlobalVarGeneral.FormAnalyticsSettings.bFIFO = true;
        }

        [Fact]
        public void DayReportReadsTheDayAndItsDealsThatCloseIntoTrades()
        {
            RTSDayReport report = new RTSDayReport();
            using (new SitesProxy())
                report.LoadFromURL("http://www.investor.rts.ru/ru/statistics/2009/?act=deals&nick=trader00120091015");

            Assert.Equal(new DateTime(2009, 10, 15), report.DateTo);
            Assert.Equal(new[] { 14, 15, 16 }, report.ListDates.Select(p => p.Day));
            AnalizeResultsOfTrade results = new AnalizeResultsOfTrade();
            results.AddNewResultsOfTrade(report.ConvertToAnalizeResultsOfTrade());
            Assert.Equal(4, results.Trades.All.List.Count);
            Assert.Equal(new DateTime(2009, 10, 15, 10, 15, 44), results.Trades.All.List[0].DateTimeTrade);

            results.Trades.DoTrades(null, new System.Collections.Generic.List<string>(), new ListDuoDateTime(), new ListDuoDateTime());
            Assert.Equal(new[] { 4, 6 }, results.Trades.Closed.List.Select(p => p.Count));
            Assert.All(results.Trades.Closed.List, p => Assert.Equal(TypeTrade.Sell, p.TypePos));
            Assert.Equal(160, results.Trades.Closed.List.Sum(p => p.BruttoProfitRub), 6);
            Assert.Equal(new[] { "RIZ9" }, results.Trades.NotClosed.List.Select(p => p.Symbol));

            report = new RTSDayReport();
            using (new SitesProxy())
                report.LoadFromURL("http://www.investor.rts.ru/ru/statistics/2009/?act=deals&nick=trader00120091017");
            Assert.Equal(new DateTime(2009, 10, 17), report.DateTo);
            Assert.Empty(report.ConvertToAnalizeResultsOfTrade().Trades.All.List);
        }

        [Fact]
        public void DialogListsTheNicksAndDatesOfTheYear()
        {
            using (FormSelectDataForInternetLoad dialog = new FormSelectDataForInternetLoad())
            {
                dialog.SetValuesToYear(FormSelectDataForInternetLoad.currentYear.Y2010);
                ComboBox nicks = (ComboBox)typeof(FormSelectDataForInternetLoad)
                    .GetField("comboBoxListStocks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                Assert.Contains("trader562", nicks.Items.Cast<string>());
                Assert.DoesNotContain("trader001", nicks.Items.Cast<string>());

                nicks.Text = "trader562";
                typeof(FormSelectDataForInternetLoad).GetMethod("buttonOk_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(dialog, new object[] { null, EventArgs.Empty });
                Assert.Equal(new DateTime(2010, 9, 16), dialog.DateFrom);
                Assert.Equal(new DateTime(2010, 9, 16), dialog.DateTo);
                Assert.Equal("trader562", dialog.Nick);
            }
        }
    }
}
