/*
 * Drives FormResultAnalize by reflection, calling its private handlers and reading its private
 * fields. It checks that importing, loading, saving and resetting fill or empty its grids, and
 * that deposit edits and the FIFO/LIFO setting change results. It also covers the charts following
 * their options, an instrument row and the USD rate changing ruble results, and the about, history
 * and cell painting paths. The constructor fills clGlobalVarGeneral and Program with the logger,
 * shared TempBases databases, settings and support path before showing the form. Windows.Answer
 * runs a handler and hands the dialogs it opens to the given callback.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Evredex.Analytics;
using Evredex.Analytics.AnalizeTrades;
using Evredex.Analytics.Forms;
using Evredex.Analytics.Trades;
using Evredex.Analytics.Utils.IO;
using Evredex.Instruments;
using Evredex.Instruments.Entities;
using Evredex.Log;
using Evredex.Utils;
using Xunit;

namespace Evredex.Tests
{
    public class FormResultAnalizeTests : IClassFixture<TempBases>, IDisposable
    {
        private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", "SampleTrades.txt");
        private readonly TempBases _bases;
        private readonly FormResultAnalize _form;

        public FormResultAnalizeTests(TempBases bases)
        {
            _bases = bases;
            string config = Path.Combine(bases.Folder, "Logging.config");
            if (!File.Exists(config))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logging.config"), config);
            clGlobalVarGeneral.Logger = new LogClass(config, "loggingConfiguration");
            clGlobalVarGeneral.CurrencyDB = bases.CurrencyDB;
            clGlobalVarGeneral.InstrumentsDB = new InstrumentsDB(bases.InstrumentsConnection, bases.CurrencyDB);
            clGlobalVarGeneral.FormAnalyticsSettings = new FormAnalyticsSettings();
            clGlobalVarGeneral.bCalcMAEMFE = false;
            Program.sSupportPath = SupportTests.Support;
            _form = new FormResultAnalize();
            _form.Show();
        }

        public void Dispose()
        {
            _form.Close();
            _form.Dispose();
        }

        private object Call(string method, params object[] args)
        {
            // Looks up a non-public instance method by name. A missing name leaves GetMethod null,
            // and the call then throws.
            return typeof(FormResultAnalize).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, args);
        }

        private void Click(string handler)
        {
            // Handlers get a null sender and empty arguments, as a click handler would take them.
            Call(handler, null, EventArgs.Empty);
        }

        private T Get<T>(string field)
        {
            return (T)typeof(FormResultAnalize).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        private int Rows(string grid)
        {
            // The placeholder row for new entries is not counted.
            return Get<DataGridView>(grid).Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow);
        }

        private void LoadSample()
        {
            AnalizeResultsOfTrade file = new AnalizeResultsOfTrade();
            file.TypeLoad = TypeLoad.tlTXT;
            file.FileName = Sample;
            // Sets the sample as the form's current TXT file, so the Load handler reads it without
            // a file dialog.
            Call("SetCurrentResultsOfTrade", file);
            Click("tsmLoad_Click");
        }

        private static Action<Form> ChooseFile(string path)
        {
            return form =>
            {
                // A window without a focused combo box is left as it is. Otherwise the path goes
                // into that box and its Open or Save button is clicked.
                ComboBox fileName = All(form).OfType<ComboBox>().FirstOrDefault(c => c.Focused);
                if (fileName == null) return;
                fileName.Text = path;
                All(form).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control control)
        {
            // Walks the control tree depth first, each control before its children.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        [Fact]
        public void FileJobsFillEveryGrid()
        {
            Windows.Answer(() => Click("tsmIVTrader16Import_Click"), ChooseFile(Sample));
            // One import of the sample gives 13 deals, 8 closed trades, none left unclosed and 3
            // symbol rows.
            Assert.Equal(13, Rows("dgvAllTrades"));
            Assert.Equal(8, Rows("dgvClosedTrades"));
            Assert.Equal(0, Rows("dgvNotClosed"));
            Assert.Equal(4, Rows("gridControlSummary"));
            Assert.Equal(4, Rows("gridControlOpenPositions"));
            Assert.Equal(3, Rows("dgvTradesAnalyze"));
            Assert.Equal(3, Rows("dgvChangingDepo"));
            Assert.Contains(Get<DataGridView>("dgvIndicators").Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == "Gen_NetProfit");
            Assert.Equal(100000m, Get<NumericUpDown>("nudStartDepo").Value);

            Windows.Answer(() => Click("tsmImportResultTrades_Click"), ChooseFile(Sample));
            // A second import adds to the first, doubling the deals and the deposit rows.
            Assert.Equal(26, Rows("dgvAllTrades"));
            Assert.Equal(6, Rows("dgvChangingDepo"));

            string saved = Path.Combine(_bases.Folder, "window-saved.txt");
            Windows.Answer(() => Click("tsmSaveToFile_Click"), ChooseFile(saved));
            Assert.Equal(26, File.ReadAllLines(saved).Count(l => l.StartsWith("DEAL;")));

            // Load gives 13 deals, not the 26 just saved, so saving does not make the saved file
            // the one Load reads.
            Click("tsmLoad_Click");
            Assert.Equal(13, Rows("dgvAllTrades"));

            Windows.Answer(() => Click("tsReset_Click"), f => All(f).OfType<Button>().First(b => b.Text == "Yes").PerformClick());
            Assert.Equal(0, Rows("dgvAllTrades"));
            Assert.Equal(0, Rows("dgvChangingDepo"));
            // After the reset, Load opens exactly one window and fills nothing.
            Assert.Single(Windows.Answer(() => Click("tsmLoad_Click")));
            Assert.Equal(0, Rows("dgvAllTrades"));
        }

        [Fact]
        public void DepositEditsAndSettingsChangeTheResults()
        {
            LoadSample();
            Get<NumericUpDown>("nudStartDepo").Value = 200000;
            // Changing the start deposit updates the summary without a recalculation.
            Assert.Equal(200000, Get<SummaryTradeProcessed>("DSTrades").List[0].StartingCapital);

            Get<DataGridView>("dgvChangingDepo").Rows.Add(new DateTime(2009, 10, 14), 1000.0);
            Click("recalculateToolStripMenuItem_Click");
            // After recalculation, the deposit row of 1000 on 14 October gives a starting capital
            // of 200000 + 1000 = 201000.
            Assert.Equal(201000, Get<SummaryTradeProcessed>("DSTrades").List[0].StartingCapital);

            AnalizeResultsOfTrade results = Get<AnalizeResultsOfTrade>("currResultsOfTrade");
            Assert.Equal(new[] { 76.5, 76.8 }, results.Trades.Closed.List.Where(p => p.Symbol == "SBER").Take(2).Select(p => p.EntryPricePunkt));
            Windows.Answer(() => Click("settingsToolStripMenuItem_Click"), f =>
            {
                ((RadioButton)f.Controls.Find("radioButtonLIFO", true).Single()).Checked = true;
                ((Button)f.Controls.Find("buttonOk", true).Single()).PerformClick();
            });
            // Choosing LIFO and pressing Ok recomputes the closed trades at once, so the first two
            // SBER trades take their entry prices in reverse order.
            Assert.Equal(new[] { 76.8, 76.5 }, results.Trades.Closed.List.Where(p => p.Symbol == "SBER").Take(2).Select(p => p.EntryPricePunkt));
        }

        [Fact]
        public void ChartsDrawTheResults()
        {
            LoadSample();
            Chart chartProfit = Get<Chart>("chartProfit");
            Click("tsmAnalize_Click");
            // Eight points, as many as the sample's closed trades.
            Assert.Equal(8, chartProfit.Series[0].Points.Count);
            Get<ComboBox>("cbFormatTime").SelectedIndex = 1;
            Assert.Equal(new DateTime(2009, 10, 14).ToShortDateString(), chartProfit.Series[0].Points[0].AxisLabel);

            Get<ComboBox>("cbProfitBy").SelectedIndex = 1;
            Get<ComboBox>("cbPeriod").SelectedIndex = 2;
            Click("tsmAnalize_Click");
            Assert.Single(chartProfit.Series[0].Points);

            Get<ComboBox>("cbValueOfInterval").SelectedIndex = 2;
            Click("tsmAnalizeVolatility_Click");
            Assert.Equal(new[] { 1.0, 1, 2 }, Get<Chart>("chartDistributionDensity").Series[0].Points.Select(p => p.YValues[0]));
            Get<ComboBox>("cbDateIntervals").SelectedIndex = 2;
            Assert.Equal(new[] { 2009.0 }, Get<Chart>("chartProfitPerInterval").Series[0].Points.Select(p => p.XValue));
        }

        [Fact]
        public void InstrumentsEditorAndUsdRateChangeTheRubleResults()
        {
            LoadSample();
            AnalizeResultsOfTrade results = Get<AnalizeResultsOfTrade>("currResultsOfTrade");
            // Taken before any RI* row exists, while the point price for RIZ9 is 1, this sum
            // serves as the result in points.
            double points = results.Trades.Closed.List.Where(p => p.Symbol == "RIZ9").Sum(p => p.BruttoProfitRub);

            Windows.Answer(() => Click("settingsDetalToolStripMenuItem_Click"), f =>
            {
                BindingSource rows = (BindingSource)((DataGridView)f.Controls.Find("dataGridViewInstr", true).Single()).DataSource;
                ((Button)f.Controls.Find("buttonAdd", true).Single()).PerformClick();
                FavInstr row = (FavInstr)rows[rows.Count - 1];
                row.LongCode = row.ShortCode = "RI*";
                row.DateFrom = new DateTime(2009, 10, 1);
                row.CurrencyStepOfPrice = "USD";
                row.StepOfPrice = 10;
                // A step of 10 costing 2 USD gives 0.2 USD a point, which InstrumentsDB multiplies
                // by the USD rate of the date. The row covers dates after its DateFrom, since that
                // comparison is strict.
                row.CostStepOfPrice = 2;
                rows.EndEdit();
                ((Button)f.Controls.Find("buttonOk", true).Single()).PerformClick();
            });
            Click("recalculateToolStripMenuItem_Click");
            // The check holds when trades exiting before the 16th use 29.5 rubles per dollar and
            // later ones use 30. Scaling the later ones by 29.5/30 brings the whole sum to points
            // × 0.2 × 29.5, to 6 decimal places.
            Assert.Equal(points * 0.2 * 29.5, results.Trades.Closed.List.Where(p => p.Symbol == "RIZ9" && p.ExitDateTime.Day < 16).Sum(p => p.BruttoProfitRub)
                + results.Trades.Closed.List.Where(p => p.Symbol == "RIZ9" && p.ExitDateTime.Day >= 16).Sum(p => p.BruttoProfitRub) * 29.5 / 30, 6);

            using (new SitesProxy())
                Assert.Single(Windows.Answer(() => Click("обновитьКурсВалютыЦБРФToolStripMenuItem_Click")));
            // The deciphered code names the currency whose last stored date should match the last
            // date the update returns in CurrencyDBTests.
            Assert.Equal(new DateTime(2010, 9, 30), _bases.CurrencyDB.GetLastDate(StringCipher.DecipherThisString("VQBTAEQA")));
        }

        [Fact]
        public void AboutHistoryAndCellColouring()
        {
            Assert.Equal(new[] { "О программе Evredex Analytics" }, Windows.Answer(() => Click("tsmAbout_Click")));
            Assert.Single(Windows.Answer(() => Click("historyToolStripMenuItem_Click")));

            LoadSample();
            using (Bitmap bitmap = new Bitmap(100, 20))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                Func<int, string, RowCellCustomDrawEventArgs> cell = (row, field) => new RowCellCustomDrawEventArgs(row, new GridColumn(field),
                    new Rectangle(0, 0, 100, 20), new AppearanceObject(Color.White, Color.Black, SystemFonts.DefaultFont), new GraphicsCache(graphics), "1");
                // Rows 1 and 0 exist in the loaded grids and their cells are handled; row 99 does
                // not exist, and its cell is left unhandled.
                RowCellCustomDrawEventArgs summaryCell = cell(1, "ResultCurrency"), noRow = cell(99, "ResultCurrency"), itinvestCell = cell(0, "ResultCurrency");
                Call("DataGridColumn3ToRowCellCustomDraw", null, summaryCell);
                Call("DataGridColumn3ToRowCellCustomDraw", null, noRow);
                Call("openPositionsGridView_RowCellCustomDraw", null, itinvestCell);

                Assert.True(summaryCell.Handled);
                Assert.False(noRow.Handled);
                Assert.True(itinvestCell.Handled);
            }
        }
    }
}
