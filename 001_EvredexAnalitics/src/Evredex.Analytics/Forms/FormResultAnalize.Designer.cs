using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Evredex.Analytics.Forms
{
    partial class FormResultAnalize
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private ToolStripMenuItem NewMenuItem(string text, System.EventHandler onClick, params ToolStripItem[] items)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, onClick);
            item.DropDownItems.AddRange(items);
            return item;
        }

        private TabPage NewTabPage(string text, params Control[] controls)
        {
            TabPage page = new TabPage(text);
            // the anchored controls' bounds are made for the final page: the page is that size before they are added
            page.Size = new System.Drawing.Size(controls.Max(c => c.Right) + 6, controls.Max(c => c.Bottom) + 6);
            page.Controls.AddRange(controls);
            this.tabControlMain.TabPages.Add(page);
            return page;
        }

        private DataGridView NewGrid(DataGridView grid, string name)
        {
            grid.Name = name;
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            return grid;
        }

        private ComboBox NewCombo(string name, int x, params object[] items)
        {
            ComboBox combo = new ComboBox();
            combo.Name = name;
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.SetBounds(x, 6, 150, 21);
            combo.Items.AddRange(items);
            return combo;
        }

        private Chart NewChart(string name)
        {
            Chart chart = new Chart();
            chart.Name = name;
            chart.SetBounds(0, 36, 1000, 540);
            chart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chart.ChartAreas.Add(new ChartArea("ChartArea1"));
            chart.Series.Add(new Series("Series1"));
            return chart;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.clBgWorker = new System.ComponentModel.BackgroundWorker();
            this.tabControlMain = new TabControl();
            this.statusStrip = new StatusStrip();
            this.tsslStatus = new ToolStripStatusLabel();
            this.SuspendLayout();
            // 
            // menu
            // 
            this.tsmAddTrading = NewMenuItem("Добавить", new System.EventHandler(this.tsmAddTrading_Click),
                NewMenuItem("Из файла", new System.EventHandler(this.tsmImportResultTrades_Click)));
            this.tsmiLoadRTS = NewMenuItem("Конкурс РТС", new System.EventHandler(this.tsmiLoadRTS_Click),
                NewMenuItem("2009", new System.EventHandler(this.updateResults2009ToolStripMenuItem_Click)),
                NewMenuItem("2010", new System.EventHandler(this.update2010ToolStripMenuItem_Click)));
            this.menuStripMain = new MenuStrip();
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Items.AddRange(new ToolStripItem[] {
                NewMenuItem("Сделки", null,
                    NewMenuItem("Импорт", null,
                        NewMenuItem("Текстовый файл", null,
                            NewMenuItem("Открыть", new System.EventHandler(this.tsmIVTrader16Import_Click)),
                            this.tsmAddTrading,
                            NewMenuItem("Перезагрузить", new System.EventHandler(this.tsmLoad_Click))),
                        this.tsmiLoadRTS),
                    NewMenuItem("Сохранить в файл", new System.EventHandler(this.tsmSaveToFile_Click)),
                    NewMenuItem("Сбросить", new System.EventHandler(this.tsReset_Click)),
                    NewMenuItem("Пересчитать", new System.EventHandler(this.recalculateToolStripMenuItem_Click))),
                NewMenuItem("Анализ", null,
                    NewMenuItem("График прибыли", new System.EventHandler(this.tsmAnalize_Click)),
                    NewMenuItem("Плотность распределения", new System.EventHandler(this.tsmAnalizeVolatility_Click))),
                NewMenuItem("Настройки", null,
                    NewMenuItem("Настройки расчета", new System.EventHandler(this.settingsToolStripMenuItem_Click)),
                    NewMenuItem("Параметры инструментов", new System.EventHandler(this.settingsDetalToolStripMenuItem_Click)),
                    NewMenuItem("Обновить курс валюты ЦБ РФ", new System.EventHandler(this.обновитьКурсВалютыЦБРФToolStripMenuItem_Click))),
                NewMenuItem("Помощь", null,
                    NewMenuItem("Проверить обновление", new System.EventHandler(this.tsmUpdateProgram_Click)),
                    NewMenuItem("Сообщения", new System.EventHandler(this.smToolStripMenuItem_Click)),
                    NewMenuItem("Написать разработчикам", new System.EventHandler(this.sendMessageToolStripMenuItem_Click)),
                    NewMenuItem("Форум", new System.EventHandler(this.forumToolStripMenuItem_Click)),
                    NewMenuItem("История версий", new System.EventHandler(this.historyToolStripMenuItem_Click)),
                    NewMenuItem("О программе", new System.EventHandler(this.tsmAbout_Click)))});
            // 
            // grids
            // 
            this.dgvAllTrades = NewGrid(new DataGridView(), "dgvAllTrades");
            this.dgvClosedTrades = NewGrid(new DataGridView(), "dgvClosedTrades");
            this.dgvNotClosed = NewGrid(new DataGridView(), "dgvNotClosed");
            this.dgvIndicators = NewGrid(new DataGridView(), "dgvIndicators");
            this.dgvIndicators.Columns.Add("Indicator", "Показатель");
            this.dgvIndicators.Columns.Add("Value", "Значение");
            this.dgvTradesAnalyze = NewGrid(new DataGridView(), "dgvTradesAnalyze");
            this.summaryGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.summaryGridView.RowCellCustomDraw += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.DataGridColumn3ToRowCellCustomDraw);
            this.gridControlSummary = (DevExpress.XtraGrid.GridControl)NewGrid(new DevExpress.XtraGrid.GridControl(), "gridControlSummary");
            this.gridControlSummary.MainView = this.summaryGridView;
            this.openPositionsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.openPositionsGridView.RowCellCustomDraw += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.openPositionsGridView_RowCellCustomDraw);
            this.gridControlOpenPositions = (DevExpress.XtraGrid.GridControl)NewGrid(new DevExpress.XtraGrid.GridControl(), "gridControlOpenPositions");
            this.gridControlOpenPositions.MainView = this.openPositionsGridView;
            // 
            // deposit
            // 
            this.labelStartDepo = new Label();
            this.labelStartDepo.Text = "Начальный депозит";
            this.labelStartDepo.SetBounds(6, 9, 130, 20);
            this.nudStartDepo = new NumericUpDown();
            this.nudStartDepo.Name = "nudStartDepo";
            this.nudStartDepo.SetBounds(140, 6, 150, 20);
            this.nudStartDepo.Maximum = 1000000000000M;
            this.nudStartDepo.DecimalPlaces = 2;
            this.nudStartDepo.ThousandsSeparator = true;
            this.nudStartDepo.Value = 100000M;
            this.nudStartDepo.ValueChanged += new System.EventHandler(this.DataChanged);
            this.dgvChangingDepo = new DataGridView();
            this.dgvChangingDepo.Name = "dgvChangingDepo";
            this.dgvChangingDepo.SetBounds(6, 36, 400, 400);
            this.dgvChangingDepo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.dgvChangingDepo.Columns.Add("Date", "Дата");
            this.dgvChangingDepo.Columns.Add("DeltaSum", "Ввод (+) / вывод (-)");
            this.dgvChangingDepo.Columns[0].ValueType = typeof(System.DateTime);
            this.dgvChangingDepo.Columns[1].ValueType = typeof(double);
            this.dgvChangingDepo.CellEndEdit += new DataGridViewCellEventHandler(this.DataChanged);
            this.dgvChangingDepo.UserDeletedRow += new DataGridViewRowEventHandler(this.DataChanged);
            // 
            // charts
            // 
            this.chartProfit = NewChart("chartProfit");
            this.cbProfitBy = NewCombo("cbProfitBy", 6, "По сделкам", "По датам");
            this.cbPeriod = NewCombo("cbPeriod", 162, "По дням", "По неделям", "По месяцам", "По годам");
            this.labelFormatTime = new Label();
            this.labelFormatTime.Name = "labelFormatTime";
            this.labelFormatTime.Text = "Подписи";
            this.labelFormatTime.SetBounds(162, 9, 60, 20);
            this.cbFormatTime = NewCombo("cbFormatTime", 226, "Нет", "Дата", "Дата и время", "Время");
            this.cbFormatTime.SelectedIndexChanged += new System.EventHandler(this.cbFormatTime_SelectedIndexChanged);
            this.chartDistributionDensity = NewChart("chartDistributionDensity");
            this.cbDistributionUnit = NewCombo("cbDistributionUnit", 6, "В деньгах", "В процентах");
            this.cbValueOfInterval = NewCombo("cbValueOfInterval", 162, "100", "500", "1000", "5000", "0,5", "1", "2");
            this.cbValueOfInterval.DropDownStyle = ComboBoxStyle.DropDown;
            this.chartProfitPerInterval = NewChart("chartProfitPerInterval");
            this.cbDateIntervals = NewCombo("cbDateIntervals", 6, "По дням недели", "По месяцам", "По годам");
            this.cbDateIntervals.SelectedIndexChanged += new System.EventHandler(this.cbDateIntervals_SelectedIndexChanged);
            // 
            // tabControlMain
            // 
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.Dock = DockStyle.Fill;
            NewTabPage("Сделки", this.dgvAllTrades);
            NewTabPage("Закрытые сделки", this.dgvClosedTrades);
            NewTabPage("Открытые позиции", this.dgvNotClosed);
            NewTabPage("По дням", this.gridControlSummary);
            NewTabPage("Итоги ITinvest", this.gridControlOpenPositions);
            NewTabPage("Показатели", this.dgvIndicators);
            NewTabPage("По инструментам", this.dgvTradesAnalyze);
            NewTabPage("Депозит", this.labelStartDepo, this.nudStartDepo, this.dgvChangingDepo);
            NewTabPage("График прибыли", this.cbProfitBy, this.cbPeriod, this.labelFormatTime, this.cbFormatTime, this.chartProfit);
            NewTabPage("Распределение", this.cbDistributionUnit, this.cbValueOfInterval, this.chartDistributionDensity);
            NewTabPage("По интервалам", this.cbDateIntervals, this.chartProfitPerInterval);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.Add(this.tsslStatus);
            // 
            // clBgWorker
            // 
            this.clBgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.clBgWorker_DoWork);
            this.clBgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.clBgWorker_RunWorkerCompleted);
            // 
            // FormResultAnalize
            // 
            this.ClientSize = new System.Drawing.Size(1024, 640);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStripMain);
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "FormResultAnalize";
            this.Text = "Evredex Analytics";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private MenuStrip menuStripMain;
        private ToolStripMenuItem tsmAddTrading;
        private ToolStripMenuItem tsmiLoadRTS;
        private TabControl tabControlMain;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel tsslStatus;
        private DataGridView dgvAllTrades;
        private DataGridView dgvClosedTrades;
        private DataGridView dgvNotClosed;
        private DataGridView dgvIndicators;
        private DataGridView dgvTradesAnalyze;
        private DevExpress.XtraGrid.GridControl gridControlSummary;
        private DevExpress.XtraGrid.Views.Grid.GridView summaryGridView;
        private DevExpress.XtraGrid.GridControl gridControlOpenPositions;
        private DevExpress.XtraGrid.Views.Grid.GridView openPositionsGridView;
        private Label labelStartDepo;
        private NumericUpDown nudStartDepo;
        private DataGridView dgvChangingDepo;
        private Chart chartProfit;
        private ComboBox cbProfitBy;
        private ComboBox cbPeriod;
        private Label labelFormatTime;
        private ComboBox cbFormatTime;
        private Chart chartDistributionDensity;
        private ComboBox cbDistributionUnit;
        private ComboBox cbValueOfInterval;
        private Chart chartProfitPerInterval;
        private ComboBox cbDateIntervals;
        private System.ComponentModel.BackgroundWorker clBgWorker;
    }
}
