/*
 * Trade-analysis window handlers: menu clicks load, import, reset or download trade results into
 * the shared currResultsOfTrade, fill the deposit-change grid and start deposit, then call
 * CalculateData to rebuild everything. The chart methods take series data from CalculateCharts and
 * plot it, and the axis setup in tsmAnalize_Click depends on which grouping CreateCharts used. The
 * yearly download handlers drive clBgWorker one day at a time: the worker fills the rtsDayReport
 * field, and the UI thread waits, merges that report and moves to the next trading date. Two grid
 * handlers paint selected cells by column field name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using Evredex.Analytics;
using Evredex.Analytics.Trades;
using Evredex.Analytics.AnalizeTrades;
using Evredex.Analytics.Utils;
using Evredex.Utils;
using System.Windows.Forms.DataVisualization.Charting;
using Evredex.HistorycalData;
using Evredex.Analytics.Depo;
using Evredex.Analytics.Utils.IO;
using Evredex.Analytics.Outside.RTSkonkurs;
using System.Reflection;
using Evredex.Utils.Forms;

namespace Evredex.Analytics.Forms
{
    public partial class FormResultAnalize : Form
    {

        #region FORM EVENTS

        /// <summary>
        /// Rebuilds the profit chart for the chosen grouping. Mode 1 plots
        /// CalculateCharts.ProfitGroupedTrades over dstrades. Mode 0 ignores dstrades and plots
        /// per-trade values from the closed trades of currResultsOfTrade. Any other mode leaves the
        /// chart empty after the clear.
        /// </summary>
        private void CreateCharts(int filter, int timeGr, MyList<SummaryTradeItemData> dstrades)
        {
            chartProfit.Series[0].Points.Clear();


            if (timeGr == 1)
            {
                var dgtrades = CalculateCharts.ProfitGroupedTrades(filter, dstrades);

                foreach (var item in dgtrades)
                    chartProfit.Series[0].Points.AddXY(item.Key, item.Value);
            }

            else
            {
                if (timeGr == 0)
                {
                    var dgtrades = CalculateCharts.ProfitTrades(filter, currResultsOfTrade.Trades.Closed.List);
                    foreach (var item in dgtrades)
                    {
                        // Each value is shifted by the start deposit, so the curve shows account
                        // size rather than bare profit; for example, Profit 2500 with StartDepo
                        // 100000 is plotted at 102500.
                        chartProfit.Series[0].Points.AddXY(item.Key, item.Value.Profit + currResultsOfTrade.Depo.StartDepo);
                        // The close time is stored on the point so
                        // cbFormatTime_SelectedIndexChanged can later cast it back to DateTime.
                        // Indexing Points by item.Key requires the keys to match the order the
                        // points were just added, starting at 0.
                        chartProfit.Series[0].Points[item.Key].Tag = item.Value.TimeOfCloseTrade;
                    }
                }

            }

        }

        /// <summary>
        /// Draws the profit chart and then sets up the axes to match the mode. cbProfitBy index 0
        /// is the per-trade mode of CreateCharts, where X is an integer point number. The other
        /// index uses date X values with day intervals. The period box only matters for the grouped
        /// mode, and the time-format box only for the per-trade mode, so each one is shown only in
        /// its own mode.
        /// </summary>
        private void tsmAnalize_Click(object sender, EventArgs e)
        {
            CreateCharts(cbPeriod.SelectedIndex, cbProfitBy.SelectedIndex, DSTrades.List);

            chartProfit.ChartAreas[0].AxisY.LabelStyle.Format = StringCipher.DecipherThisString("TgAwAA==");

            if (cbProfitBy.SelectedIndex == 0)
            {
                cbPeriod.Visible = false;
                cbFormatTime.Visible = true;
                labelFormatTime.Visible = true;

                chartProfit.Series[0].XValueType = ChartValueType.Int32;
                chartProfit.ChartAreas[0].AxisX.LabelStyle.Angle = 0;
                chartProfit.ChartAreas[0].AxisX.ScaleView.MinSize = 0;
                chartProfit.ChartAreas[0].AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Number;
                chartProfit.ChartAreas[0].AxisX.LabelStyle.Format = StringCipher.DecipherThisString("RwA=");

                // Applies the currently selected label format right away, because the points were
                // just recreated without axis labels. Null sender and args are fine since the
                // handler does not read them.
                cbFormatTime_SelectedIndexChanged(null, null);
            }
            else
            {
                cbPeriod.Visible = true;
                cbFormatTime.Visible = false;
                labelFormatTime.Visible = false;

                chartProfit.Series[0].XValueType = ChartValueType.Date;
                chartProfit.ChartAreas[0].AxisX.LabelStyle.Angle = 0;
                chartProfit.ChartAreas[0].AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Days;
                chartProfit.ChartAreas[0].AxisX.LabelStyle.Format = StringCipher.DecipherThisString("ZAA=");
            }
        }

        /// <summary>
        /// Sets each point's X-axis label from the DateTime in its Tag: index 0 clears the labels
        /// so the numeric axis format shows, 1 uses the short date, 2 the full date and time, and 3
        /// the short time. Only per-trade points carry a Tag, and this runs from tsmAnalize_Click
        /// only in that mode.
        /// </summary>
        private void cbFormatTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (DataPoint currentPoint in chartProfit.Series[0].Points)
            {
                switch (cbFormatTime.SelectedIndex)
                {
                    case 0:
                        currentPoint.AxisLabel = "";
                        break;
                    case 1:
                        currentPoint.AxisLabel = ((DateTime)currentPoint.Tag).ToShortDateString();
                        break;
                    case 2:
                        currentPoint.AxisLabel = ((DateTime)currentPoint.Tag).ToString();
                        break;
                    case 3:
                        currentPoint.AxisLabel = ((DateTime)currentPoint.Tag).ToShortTimeString();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces the distribution chart with the bucket/value pairs that
        /// CalculateCharts.DistributionDensity builds for the chosen unit and interval width.
        /// </summary>
        private void CreateChartDistributionDensity(int IntervalIndex, MyList<SummaryTradeItemData> dstrades, double valueOfInterval)
        {

            chartDistributionDensity.Series[0].Points.Clear();

            Dictionary<double, double> volatility = CalculateCharts.DistributionDensity(IntervalIndex, dstrades, valueOfInterval);

            foreach (var item in volatility)
                chartDistributionDensity.Series[0].Points.AddXY(item.Key, item.Value);
        }

        /// <summary>
        /// Replaces the per-interval profit chart. The data comes back as a Hashtable, so points
        /// are added in the Hashtable's enumeration order, which does not follow key order.
        /// </summary>
        private void CreateChartProfitPerInterval(int IntervalIndex, MyList<SummaryTradeItemData> dstrades)
        {

            chartProfitPerInterval.Series[0].Points.Clear();

            Hashtable profitPerInterval = CalculateCharts.ProfitPerInterval(IntervalIndex, dstrades);

            foreach (DictionaryEntry item in profitPerInterval)
                chartProfitPerInterval.Series[0].Points.AddXY(item.Key, item.Value);
        }

        private void cbDateIntervals_SelectedIndexChanged(object sender, EventArgs e)
        {
            CreateChartProfitPerInterval(cbDateIntervals.SelectedIndex, DSTrades.List);
        }



        /// <summary>
        /// Runs only when both the interval width and the distribution unit have a selection. The
        /// width text goes through clUtils.ConvertDecimalSeparator and then double.Parse, which
        /// throws if the result is not a number.
        /// </summary>
        private void tsmAnalizeVolatility_Click(object sender, EventArgs e)
        {
            if (cbValueOfInterval.SelectedIndex != -1 && cbDistributionUnit.SelectedIndex != -1)
            {
                CreateChartDistributionDensity(cbDistributionUnit.SelectedIndex, DSTrades.List, double.Parse(clUtils.ConvertDecimalSeparator(cbValueOfInterval.Text)));
            }

        }


        private void tsmSaveToFile_Click(object sender, EventArgs e)
        {
            FileUtilsTrades.SaveTradesToFile(currResultsOfTrade);
        }

        private void tsmAddTrading_Click(object sender, EventArgs e)
        {
            tsmAddTrading.ShowDropDown();
        }

        /// <summary>
        /// After the user confirms, clears all loaded results and recalculates, which leaves the
        /// views showing an empty data set.
        /// </summary>
        private void tsReset_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(clGlobalVariable.BasicLang.Data[510], StringCipher.DecipherThisString("HwQ+BDQEQgQyBDUEQAQ2BDQENQQ9BDgENQQ="),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ResetForm();
                CalculateData();
            }
        }

        /// <summary>
        /// Puts the form back to its empty state: a new results object, no deposit-change rows and
        /// a start deposit of 100000. Callers that need values from the old currResultsOfTrade must
        /// read them before calling this.
        /// </summary>
        private void ResetForm()
        {
            SetCurrentResultsOfTrade(new AnalizeResultsOfTrade());
            dgvChangingDepo.Rows.Clear();
            nudStartDepo.Value = 100000;
        }

        /// <summary>
        /// Imports a file and merges it into the current results instead of replacing them. Its
        /// deposit changes are appended to the grid rows already there. The start deposit is
        /// overwritten only when the file supplied one, which means it is not NaN.
        /// </summary>
        private void tsmImportResultTrades_Click(object sender, EventArgs e)
        {
            var results = FileUtilsTrades.LoadTradesFromFileOpenDialog();
            foreach (var depo in results.Depo.ListChangingDepo)
            {
                dgvChangingDepo.Rows.Add(depo.Date, depo.DeltaSum);
            }
            if (!double.IsNaN(results.Depo.StartDepo))
            {
                nudStartDepo.Value = (decimal)results.Depo.StartDepo;
            }

            currResultsOfTrade.AddNewResultsOfTrade(results);
            CalculateData();
        }

        /// <summary>
        /// Replaces the current results with one file chosen in a dialog. ResetForm runs first, so
        /// the grid ends up holding only this file's deposit changes.
        /// </summary>
        private void tsmIVTrader16Import_Click(object sender, EventArgs e)
        {
            ResetForm();


            SetCurrentResultsOfTrade(FileUtilsTrades.LoadTradesFromFileOpenDialog());

            foreach (var depo in currResultsOfTrade.Depo.ListChangingDepo)
            {
                dgvChangingDepo.Rows.Add(depo.Date, depo.DeltaSum);
            }

            if (!double.IsNaN(currResultsOfTrade.Depo.StartDepo))
            {
                nudStartDepo.Value = (decimal)currResultsOfTrade.Depo.StartDepo;
            }

            CalculateData();

        }

        /// <summary>
        /// Reloads the file the current results came from, read as a TXT load. TypeLoad.tlNone
        /// means nothing was loaded, and then only an information message is shown.
        /// </summary>
        private void tsmLoad_Click(object sender, EventArgs e)
        {
            if (currResultsOfTrade.TypeLoad != TypeLoad.tlNone)
            {
                // The file name is captured before ResetForm, because ResetForm swaps
                // currResultsOfTrade for a new object and the name would be lost.
                string fileName = currResultsOfTrade.FileName;
                ResetForm();
                SetCurrentResultsOfTrade(FileUtilsTrades.LoadTradesFromFile(TypeLoad.tlTXT, fileName));

                foreach (var depo in currResultsOfTrade.Depo.ListChangingDepo)
                {
                    dgvChangingDepo.Rows.Add(depo.Date, depo.DeltaSum);
                }

                if (!double.IsNaN(currResultsOfTrade.Depo.StartDepo))
                {
                    nudStartDepo.Value = (decimal)currResultsOfTrade.Depo.StartDepo;
                }
                CalculateData();
            }
            else
                MessageBox.Show(StringCipher.DecipherThisString("HQQ1BDIEPgQ3BDwEPgQ2BD0EPgQgAD8ENQRABDUENwQwBDMEQARDBDcEOARMBCAAQgRABDUEOQQ0BEsEIAA4BDcEIABEBDAEOQQ7BDAELAAgAEIELgA6BC4AIAA/BD4EQQQ7BDUENAQ9BE8ETwQgADcEMAQzBEAEQwQ3BDoEMAQgADEESwQ7BDAEIAA9BDUEIAA4BDcEIAAUBDAEPQQ9BEsENQQtAD4AFwQwBDMEQARDBDcEOARCBEwELQA+ACQEMAQ5BDsELQA+AB0EPgQyBEsENQQ="),
                    StringCipher.DecipherThisString(""), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void tsmAbout_Click(object sender, EventArgs e)
        {
            AboutBox box = new AboutBox(Assembly.GetExecutingAssembly());
            box.ShowDialog();
        }

        private void tsmUpdateProgram_Click(object sender, EventArgs e)
        {
            clUtils.UpdateProgram(Program.sSupportPath, Application.ProductVersion, clGlobalVariable.BasicLang.Data[530], true);
        }


        /// <summary>
        /// Asks the currency store to update its rate series from 1 January 2000, then reports the
        /// date range now stored. A MinValue result means the update returned no date, so the first
        /// line of the message is left empty. Any exception is logged and shown instead.
        /// </summary>
        private void обновитьКурсВалютыЦБРФToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DateTime res = clGlobalVarGeneral.CurrencyDB.UpdateCurrencyUSD_CBRF(new DateTime(2000, 1, 1),
                                                                      StringCipher.DecipherThisString("VQBTAEQA"));
                string messageBoxText;
                if (res != DateTime.MinValue)
                {
                    messageBoxText = StringCipher.DecipherThisString("GgRDBEAEQQQgADQEPgQ7BDsEMARABDAEIAA+BDEEPQQ+BDIEOwQ1BD0E");
                }
                else
                {
                    messageBoxText = "";
                }

                messageBoxText = messageBoxText + Environment.NewLine +
                StringCipher.DecipherThisString("GARBBD8EPgQ7BEwENwRDBE4EQgRBBE8EIAA6BEMEQARBBEsEIAA0BD4EOwQ7BDAEQAQwBCAAQQQgAA==") +
                clGlobalVarGeneral.CurrencyDB.GetFirstDate(StringCipher.DecipherThisString("VQBTAEQA")).ToShortDateString() + StringCipher.DecipherThisString("IAA/BD4EIAA=") +
                clGlobalVarGeneral.CurrencyDB.GetLastDate(StringCipher.DecipherThisString("VQBTAEQA")).ToShortDateString();

                MessageBox.Show(messageBoxText, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                clGlobalVarGeneral.Logger.WriteLog(TraceEventType.Error, 0, StringCipher.DecipherThisString("HgRIBDgEMQQ6BDAEIAA/BEAEOAQgAD4EMQQ9BD4EMgQ7BDUEPQQ4BDgEIAA6BEMEQARBBDAEIAA0BD4EOwQ7BDAEQAQwBCAA") + ex.Message);
                MessageBox.Show(StringCipher.DecipherThisString("HgRIBDgEMQQ6BDAEIAA/BEAEOAQgAD4EMQQ9BD4EMgQ7BDUEPQQ4BDgEIAA6BEMEQARBBDAEIAA0BD4EOwQ7BDAEQAQwBC4AIAA=") + ex.Message, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void smToolStripMenuItem_Click(object sender, EventArgs e)
        {
            messager.ShowMessagerWindow();
        }

        private void sendMessageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            sendMessage.ShowWindow();
        }

        /// <summary>
        /// Runs on the worker thread. Each run replaces the shared rtsDayReport field with a new
        /// report loaded from the URL passed as the argument. The UI loop reads that field once the
        /// worker is no longer busy.
        /// </summary>
        private void clBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            rtsDayReport = new RTSDayReport();
            rtsDayReport.LoadFromURL(e.Argument.ToString());

        }

        /// <summary>
        /// A successful run shows nothing, because the waiting loop handles the result. A
        /// cancellation or an error is reported in a message box, and an error message is formatted
        /// with the exception text.
        /// </summary>
        private void clBgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                MessageBox.Show(StringCipher.DecipherThisString(""));
            }
            else if (e.Error != null)
            {
                MessageBox.Show(string.Format(StringCipher.DecipherThisString("HgRIBDgEMQQ6BDAEIAA/BEAEOAQgADcEMAQzBEAEQwQ3BDoENQQgADQEMAQ9BD0ESwRFBCAAQQQgAEEEMAQ5BEIEMAQgACAEIgQhBDoAIAB7ADAAfQA="), e.Error.Message));
            }
        }

        /// <summary>
        /// Downloads day reports for the chosen nick over the selected date range and merges them
        /// into the current results. The main menu is disabled for the whole run so no other load
        /// can start.
        /// </summary>
        private void updateResults2009ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            formSelectData.SetValuesToYear(FormSelectDataForInternetLoad.currentYear.Y2009);
            if (formSelectData.ShowDialog() == DialogResult.OK)
            {
                menuStripMain.Enabled = false;
                try
                {
                    string urlSK_ReportDay;
                    DateTime date = formSelectData.DateFrom;
                    do
                    {
                        // bStopLoad lets the user end the download between days. The break still
                        // falls through to re-enabling the menu and recalculating.
                        if (bStopLoad)
                            break;

                        SetTextToStaus(StringCipher.DecipherThisString("FwQwBDMEQARDBDcEOgQwBCAAQQQ0BDUEOwQ+BDoEIABBBCAAQQQwBDkEQgQwBCAAIAQiBCEEOgAgAA==") + formSelectData.Nick + StringCipher.DecipherThisString("IAA3BDAEIAA=") + date.ToShortDateString() + StringCipher.DecipherThisString("LgAuAC4A"), Cursors.Default);


                        // The URL is a fixed prefix followed by the nick, then the year, month and
                        // day, with month and day formatted by the same format string.
                        urlSK_ReportDay = StringCipher.DecipherThisString("aAB0AHQAcAA6AC8ALwB3AHcAdwAuAGkAbgB2AGUAcwB0AG8AcgAuAHIAdABzAC4AcgB1AC8AcgB1AC8AcwB0AGEAdABpAHMAdABpAGMAcwAvADIAMAAwADkALwA/AGEAYwB0AD0AZABlAGEAbABzACYAbgBpAGMAawA9AA==") + formSelectData.Nick + StringCipher.DecipherThisString("") + date.Year.ToString() + date.Month.ToString(StringCipher.DecipherThisString("MAAwAA==")) + date.Day.ToString(StringCipher.DecipherThisString("MAAwAA=="));

                        // Waits for the worker while pumping UI messages with DoEvents, so the
                        // window keeps repainting and can still see bStopLoad change, but each day
                        // is processed in order.
                        clBgWorker.RunWorkerAsync(urlSK_ReportDay);
                        while (clBgWorker.IsBusy)
                            Application.DoEvents();

                        // The report is merged only if it is for the requested day, judged by its
                        // DateTo. When the server returns data for a different day, nothing is
                        // added.
                        if (date.Date == rtsDayReport.DateTo.Date)
                            currResultsOfTrade.AddNewResultsOfTrade(rtsDayReport.ConvertToAnalizeResultsOfTrade());

                        // Moves forward one day at a time until it reaches a date listed in the
                        // report's ListDates or passes DateTo. For example, from a Friday with the
                        // next listed date on Monday, Saturday and Sunday are skipped and Monday
                        // is requested next.
                        while (date.Date <= formSelectData.DateTo.Date)
                        {
                            date = date.Date.AddDays(1);
                            int index = rtsDayReport.ListDates.FindIndex(p => p.Date == date.Date);
                            if (index != -1)
                                break;
                        }

                    } while (date.Date <= formSelectData.DateTo.Date);

                    menuStripMain.Enabled = true;
                }
                catch (Exception er)
                {
                    // On failure the loop stops, the status is cleared, the menu is re-enabled and
                    // the error is logged. CalculateData below still runs, so any days merged
                    // before the error are shown.
                    MessageBox.Show(StringCipher.DecipherThisString("HgRIBDgEMQQ6BDAEIAA/BEAEOAQgADcEMAQzBEAEQwQ3BDoENQQgAEEENAQ1BDsEPgQ6BCAAQQQgAEEEMAQ5BEIEMAQgAFIAVABTAA==") + Environment.NewLine + er.Message);
                    SetTextToStaus("", Cursors.Default);
                    menuStripMain.Enabled = true;
                    clGlobalVarGeneral.Logger.WriteLog(TraceEventType.Error, StringCipher.DecipherThisString("HgRIBDgEMQQ6BDAEIAA/BEAEOAQgADcEMAQzBEAEQwQ3BDoENQQgAEEENAQ1BDsEPgQ6BCAAQQQgAEEEMAQ5BEIEMAQgAFIAVABTAA==") + er.Message);
                }
                CalculateData();

            }
        }

        /// <summary>
        /// Same day-by-day download as the 2009 handler, but the dialog is preset to 2010 and the
        /// URL has a different fixed prefix.
        /// </summary>
        private void update2010ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            formSelectData.SetValuesToYear(FormSelectDataForInternetLoad.currentYear.Y2010);
            if (formSelectData.ShowDialog() == DialogResult.OK)
            {
                menuStripMain.Enabled = false;

                try
                {
                    string urlSK_ReportDay;
                    DateTime date = formSelectData.DateFrom;
                    do
                    {
                        if (bStopLoad)
                            break;

                        SetTextToStaus(StringCipher.DecipherThisString("FwQwBDMEQARDBDcEOgQwBCAAQQQ0BDUEOwQ+BDoEIABBBCAAQQQwBDkEQgQwBCAAIAQiBCEEOgAgAA==") + formSelectData.Nick + StringCipher.DecipherThisString("IAA3BDAEIAA=") + date.ToShortDateString() + StringCipher.DecipherThisString("LgAuAC4A"), Cursors.Default);


                        urlSK_ReportDay = StringCipher.DecipherThisString("aAB0AHQAcAA6AC8ALwB3AHcAdwAuAGkAbgB2AGUAcwB0AG8AcgAuAHIAdABzAC4AcgB1AC8AcgB1AC8AcwB0AGEAdABpAHMAdABpAGMAcwAvADIAMAAxADAALwA/AGEAYwB0AD0AZABlAGEAbABzACYAbgBpAGMAawA9AA==") + formSelectData.Nick + StringCipher.DecipherThisString("") + date.Year.ToString() + date.Month.ToString(StringCipher.DecipherThisString("MAAwAA==")) + date.Day.ToString(StringCipher.DecipherThisString("MAAwAA=="));


                        clBgWorker.RunWorkerAsync(urlSK_ReportDay);
                        while (clBgWorker.IsBusy)
                            Application.DoEvents();

                        if (date.Date == rtsDayReport.DateTo.Date)
                            currResultsOfTrade.AddNewResultsOfTrade(rtsDayReport.ConvertToAnalizeResultsOfTrade());

                        while (date.Date <= formSelectData.DateTo.Date)
                        {
                            date = date.Date.AddDays(1);
                            int index = rtsDayReport.ListDates.FindIndex(p => p.Date == date.Date);
                            if (index != -1)
                                break;
                        }

                    } while (date.Date <= formSelectData.DateTo.Date);

                    menuStripMain.Enabled = true;
                }
                catch (Exception er)
                {
                    MessageBox.Show(StringCipher.DecipherThisString("HgRIBDgEMQQ6BDAEIAA/BEAEOAQgADcEMAQzBEAEQwQ3BDoENQQgAEEENAQ1BDsEPgQ6BCAAQQQgAEEEMAQ5BEIEMAQgAFIAVABTAA==") + Environment.NewLine + er.Message);
                    SetTextToStaus("", Cursors.Default);
                    menuStripMain.Enabled = true;
                    clGlobalVarGeneral.Logger.WriteLog(TraceEventType.Error, StringCipher.DecipherThisString("HgRIBDgEMQQ6BDAEIAA/BEAEOAQgADcEMAQzBEAEQwQ3BDoENQQgAEEENAQ1BDsEPgQ6BCAAQQQgAEEEMAQ5BEIEMAQgAFIAVABTAA==") + er.Message);
                }
                CalculateData();


            }
        }

        private void tsmiLoadRTS_Click(object sender, EventArgs e)
        {
            tsmiLoadRTS.ShowDropDown();
        }

        /// <summary>
        /// Opens a fixed web address with the system's default handler through Process.Start.
        /// </summary>
        private void forumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(StringCipher.DecipherThisString("aAB0AHQAcAA6AC8ALwB3AHcAdwAuAHQAcgBhAGQAaQBzAG8AbgAuAHIAdQAvAGYAbwByAHUAbQBzAG0AZgAvAGkAbgBkAGUAeAAuAHAAaABwAA=="));
        }

        /// <summary>
        /// Shows the history text from a file in the application's startup folder, titled with the
        /// product name.
        /// </summary>
        private void historyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            History.ShowHistory(StringCipher.DecipherThisString("") + Application.ProductName, Application.StartupPath + StringCipher.DecipherThisString("XABIAGkAcwB0AG8AcgB5AC4AdAB4AHQA"));
        }

        /// <summary>
        /// Settings are applied only when the dialog is confirmed with OK, so cancelling leaves the
        /// current settings in effect.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (clGlobalVarGeneral.FormAnalyticsSettings.ShowDialog() == DialogResult.OK)
            {
                ApplySettings();
            }
        }

        private void settingsDetalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormSymbolDetailSettings symbolSettings = new FormSymbolDetailSettings();
            symbolSettings.ShowDialog();
        }

        private void recalculateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CalculateData();
        }

        /// <summary>
        /// Shared handler for inputs that affect the results, so any change to them recalculates
        /// everything.
        /// </summary>
        private void DataChanged(object sender, EventArgs e)
        {
            CalculateData();
        }

        #endregion

        #region DATAGRID EVENTS

        /// <summary>
        /// Custom-draws summary grid cells. Columns whose field name starts with a fixed
        /// three-character prefix get a light green background, and one specific field gets light
        /// pink. Because the pink check runs second, pink wins if both match. Substring(0, 3) needs
        /// field names of at least three characters.
        /// </summary>
        private void DataGridColumn3ToRowCellCustomDraw(object sender, RowCellCustomDrawEventArgs e)
        {
            SummaryTradeItemData row = (SummaryTradeItemData)summaryGridView.GetRow(e.RowHandle);
            if (row != null)
            {
                Rectangle r = e.Bounds;
                if (e.Column.FieldName.Substring(0, 3) == StringCipher.DecipherThisString("VgBpAHIA"))
                {
                    e.Appearance.BackColor = Color.LightGreen;
                }
                if (e.Column.FieldName == StringCipher.DecipherThisString("UgBlAHMAdQBsAHQAUABlAHIAcwBlAG4AdABGAHIAbwBtAFUAcwBpAG4AZwBDAGEAcABpAHQAYQBsAA=="))
                {
                    e.Appearance.BackColor = Color.LightPink;
                }
                // The background and text are drawn here and Handled is set, so the grid skips its
                // default painting for the cell. Cells with a null row fall back to default
                // drawing.
                e.Appearance.DrawBackground(e.Cache, r);
                e.Appearance.DrawString(e.Cache, e.DisplayText, r);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same colouring as the summary grid, applied to the open-positions grid, whose rows are
        /// SummaryTradeFromITinvestItemData.
        /// </summary>
        private void openPositionsGridView_RowCellCustomDraw(object sender, RowCellCustomDrawEventArgs e)
        {
            SummaryTradeFromITinvestItemData row = (SummaryTradeFromITinvestItemData)openPositionsGridView.GetRow(e.RowHandle);
            if (row != null)
            {
                Rectangle r = e.Bounds;
                if (e.Column.FieldName.Substring(0, 3) == StringCipher.DecipherThisString("VgBpAHIA"))
                {
                    e.Appearance.BackColor = Color.LightGreen;
                }
                if (e.Column.FieldName == StringCipher.DecipherThisString("UgBlAHMAdQBsAHQAUABlAHIAcwBlAG4AdABGAHIAbwBtAFUAcwBpAG4AZwBDAGEAcABpAHQAYQBsAA=="))
                {
                    e.Appearance.BackColor = Color.LightPink;
                }
                e.Appearance.DrawBackground(e.Cache, r);
                e.Appearance.DrawString(e.Cache, e.DisplayText, r);
                e.Handled = true;
            }
        }



        #endregion


    }
}
