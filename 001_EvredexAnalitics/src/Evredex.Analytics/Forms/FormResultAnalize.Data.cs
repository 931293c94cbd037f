using System;
using System.Reflection;
using System.Windows.Forms;
using Evredex.Analytics.AnalizeTrades;
using Evredex.Analytics.Depo;
using Evredex.Analytics.Outside.RTSkonkurs;
using Evredex.Analytics.Trades;
using Evredex.Utils;
using Evredex.Utils.Forms;

namespace Evredex.Analytics.Forms
{
    public partial class FormResultAnalize
    {
        #region Fields

        private SummaryTradeProcessed DSTrades;
        private AnalizeResultsOfTrade currResultsOfTrade;
        private bool bStopLoad;                         // окно закрывается: остановить загрузку
        private RTSDayReport rtsDayReport;
        private FormSelectDataForInternetLoad formSelectData;
        private clMessager messager;
        private clSendMessage sendMessage;

        #endregion

        /// <summary>
        /// The combos exist only after InitializeComponent. Setting SelectedIndex below already
        /// raises the SelectedIndexChanged handlers wired there.
        /// </summary>
        public FormResultAnalize()
        {
            InitializeComponent();

            DSTrades = new SummaryTradeProcessed();
            currResultsOfTrade = new AnalizeResultsOfTrade();
            formSelectData = new FormSelectDataForInternetLoad();
            messager = new clMessager(Program.sSupportPath, Application.ProductName);
            sendMessage = new clSendMessage(Program.sSupportPath, Application.ProductName, Application.ProductVersion);

            cbProfitBy.SelectedIndex = 0;
            cbPeriod.SelectedIndex = 0;
            cbFormatTime.SelectedIndex = 0;
            cbDistributionUnit.SelectedIndex = 0;
            cbValueOfInterval.SelectedIndex = 0;
            cbDateIntervals.SelectedIndex = 0;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            bStopLoad = true;
            base.OnFormClosing(e);
        }

        private void SetCurrentResultsOfTrade(AnalizeResultsOfTrade resultsOfTrade)
        {
            currResultsOfTrade = resultsOfTrade;
        }

        private void SetTextToStaus(string text, Cursor cursor)
        {
            tsslStatus.Text = text;
            Cursor = cursor;
            // Refresh repaints at once, so the status is visible while the caller keeps the UI
            // thread busy.
            statusStrip.Refresh();
        }

        /// <summary>
        /// Применяет настройки к следующему расчету и пересчитывает
        /// </summary>
        private void ApplySettings()
        {
            // The global flag is copied before recalculating, so CalculateData runs with the
            // dialog's MAE/MFE choice.
            clGlobalVarGeneral.bCalcMAEMFE = clGlobalVarGeneral.FormAnalyticsSettings.bCalcMAEMFE;
            CalculateData();
        }

        /// <summary>
        /// Депозит из окна, закрытие сделок по настройкам, результаты по дням, показатели и итоги ITinvest
        /// </summary>
        private void CalculateData()
        {
            // The deposit changes are rebuilt from the grid on every calculation. The placeholder
            // new row and rows with an empty cell are skipped.
            Depo.Depo depo = currResultsOfTrade.Depo;
            depo.StartDepo = (double)nudStartDepo.Value;
            depo.ListChangingDepo.Clear();
            foreach (DataGridViewRow row in dgvChangingDepo.Rows)
            {
                if (row.IsNewRow || row.Cells[0].Value == null || row.Cells[1].Value == null)
                    continue;
                depo.ListChangingDepo.Add(new ChangingDepoItemData(Convert.ToDateTime(row.Cells[0].Value), Convert.ToDouble(row.Cells[1].Value)));
            }

            FormAnalyticsSettings settings = clGlobalVarGeneral.FormAnalyticsSettings;
            Trades.Trades trades = currResultsOfTrade.Trades;
            // Trades are refiltered by the current symbols, dates and times before summarizing.
            trades.DoTrades(null, settings.ListSymbols, settings.DateIntervals, settings.TimeIntervals);
            // This must follow the deposit setup above, because the day summary reads depo.
            DSTrades = trades.CalculateSummaryOfTrade(SummaryTradeProcessed.IntervalSummary.Day, depo);
            IndicatorsOfTrade indicators = DSTrades.CalculateIndicators();

            SummaryTradeFromITinvestLog itinvest = new SummaryTradeFromITinvestLog();
            foreach (SummaryTradeItemData item in DSTrades.List)
            {
                // Only date, currency result, deposit changes and MAE/MFE are filled. The
                // percentages come from SinhronizeCurrencyPersent against StartDepo.
                itinvest.List.Add(new SummaryTradeFromITinvestItemData(item.Date, 0, item.ResultCurrency, 0, 0, 0,
                    depo.FindPositiveChangeDepo(item.Date), depo.FindNegativeChangeDepo(item.Date), item.MAE, item.MFE));
            }
            itinvest.SinhronizeCurrencyPersent(depo.StartDepo);

            ShowList(dgvAllTrades, trades.All.List);
            ShowList(dgvClosedTrades, trades.Closed.List);
            ShowList(dgvNotClosed, trades.NotClosed.List);
            ShowList(dgvTradesAnalyze, trades.TradesAnalyze.List);
            ShowList(gridControlSummary, DSTrades.List);
            ShowList(gridControlOpenPositions, itinvest.List);
            dgvIndicators.Rows.Clear();
            // Adding a public property to IndicatorsOfTrade adds a row here.
            foreach (PropertyInfo property in typeof(IndicatorsOfTrade).GetProperties())
            {
                dgvIndicators.Rows.Add(property.Name, property.GetValue(indicators, null));
            }
        }

        private static void ShowList(DataGridView grid, object list)
        {
            // Clearing first makes the grid rebind even when the same list instance is assigned
            // again.
            grid.DataSource = null;
            grid.DataSource = list;
        }
    }
}
