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
            this.qb = new System.ComponentModel.BackgroundWorker();
            this.tabControlMain = new TabControl();
            this.statusStrip = new StatusStrip();
            this.tsslStatus = new ToolStripStatusLabel();
            this.SuspendLayout();
            // 
            // menu
            // 
            this.lf = NewMenuItem("Добавить", new System.EventHandler(this.tsmAddTrading_Click),
                NewMenuItem("Из файла", new System.EventHandler(this.tsmImportResultTrades_Click)));
            this.nd = NewMenuItem("Конкурс РТС", new System.EventHandler(this.tsmiLoadRTS_Click),
                NewMenuItem("2009", new System.EventHandler(this.updateResults2009ToolStripMenuItem_Click)),
                NewMenuItem("2010", new System.EventHandler(this.update2010ToolStripMenuItem_Click)));
            this.pw = new MenuStrip();
            this.pw.Name = "pw";
            this.pw.Items.AddRange(new ToolStripItem[] {
                NewMenuItem("Сделки", null,
                    NewMenuItem("Импорт", null,
                        NewMenuItem("Текстовый файл", null,
                            NewMenuItem("Открыть", new System.EventHandler(this.tsmIVTrader16Import_Click)),
                            this.lf,
                            NewMenuItem("Перезагрузить", new System.EventHandler(this.tsmLoad_Click))),
                        this.nd),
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
                    NewMenuItem("Проверить обновление", new System.EventHandler(this.tsmU_S3SM_Click)),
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
            this.nk = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.nk.RowCellCustomDraw += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.DataGridColumn3ToRowCellCustomDraw);
            this.gridControlSummary = (DevExpress.XtraGrid.GridControl)NewGrid(new DevExpress.XtraGrid.GridControl(), "gridControlSummary");
            this.gridControlSummary.MainView = this.nk;
            this.ln = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ln.RowCellCustomDraw += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.openPositionsGridView_RowCellCustomDraw);
            this.gridControlOpenPositions = (DevExpress.XtraGrid.GridControl)NewGrid(new DevExpress.XtraGrid.GridControl(), "gridControlOpenPositions");
            this.gridControlOpenPositions.MainView = this.ln;
            // 
            // deposit
            // 
            this.labelStartDepo = new Label();
            this.labelStartDepo.Text = "Начальный депозит";
            this.labelStartDepo.SetBounds(6, 9, 130, 20);
            this.my = new NumericUpDown();
            this.my.Name = "my";
            this.my.SetBounds(140, 6, 150, 20);
            this.my.Maximum = 1000000000000M;
            this.my.DecimalPlaces = 2;
            this.my.ThousandsSeparator = true;
            this.my.Value = 100000M;
            this.my.ValueChanged += new System.EventHandler(this.DataChanged);
            this.qy = new DataGridView();
            this.qy.Name = "qy";
            this.qy.SetBounds(6, 36, 400, 400);
            this.qy.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.qy.Columns.Add("Date", "Дата");
            this.qy.Columns.Add("DeltaSum", "Ввод (+) / вывод (-)");
            this.qy.Columns[0].ValueType = typeof(System.DateTime);
            this.qy.Columns[1].ValueType = typeof(double);
            this.qy.CellEndEdit += new DataGridViewCellEventHandler(this.DataChanged);
            this.qy.UserDeletedRow += new DataGridViewRowEventHandler(this.DataChanged);
            // 
            // charts
            // 
            this.pr = NewChart("pr");
            this.pq = NewCombo("pq", 6, "По сделкам", "По датам");
            this.og = NewCombo("og", 162, "По дням", "По неделям", "По месяцам", "По годам");
            this.rg = new Label();
            this.rg.Name = "rg";
            this.rg.Text = "Подписи";
            this.rg.SetBounds(162, 9, 60, 20);
            this.ps = NewCombo("ps", 226, "Нет", "Дата", "Дата и время", "Время");
            this.ps.SelectedIndexChanged += new System.EventHandler(this.cbFormatTime_SelectedIndexChanged);
            this.ou = NewChart("ou");
            this.ot = NewCombo("ot", 6, "В деньгах", "В процентах");
            this.op = NewCombo("op", 162, "100", "500", "1000", "5000", "0,5", "1", "2");
            this.op.DropDownStyle = ComboBoxStyle.DropDown;
            this.ol = NewChart("ol");
            this.ok = NewCombo("ok", 6, "По дням недели", "По месяцам", "По годам");
            this.ok.SelectedIndexChanged += new System.EventHandler(this.cbDateIntervals_SelectedIndexChanged);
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
            NewTabPage("Депозит", this.labelStartDepo, this.my, this.qy);
            NewTabPage("График прибыли", this.pq, this.og, this.rg, this.ps, this.pr);
            NewTabPage("Распределение", this.ot, this.op, this.ou);
            NewTabPage("По интервалам", this.ok, this.ol);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.Add(this.tsslStatus);
            // 
            // qb
            // 
            this.qb.DoWork += new System.ComponentModel.DoWorkEventHandler(this.clBgWorker_DoWork);
            this.qb.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.clBgWorker_RunWorkerCompleted);
            // 
            // FormResultAnalize
            // 
            this.ClientSize = new System.Drawing.Size(1024, 640);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.pw);
            this.MainMenuStrip = this.pw;
            this.Name = "FormResultAnalize";
            this.Text = "Evredex Analytics";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private MenuStrip pw;
        private ToolStripMenuItem lf;
        private ToolStripMenuItem nd;
        private TabControl tabControlMain;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel tsslStatus;
        private DataGridView dgvAllTrades;
        private DataGridView dgvClosedTrades;
        private DataGridView dgvNotClosed;
        private DataGridView dgvIndicators;
        private DataGridView dgvTradesAnalyze;
        private DevExpress.XtraGrid.GridControl gridControlSummary;
        private DevExpress.XtraGrid.Views.Grid.GridView nk;
        private DevExpress.XtraGrid.GridControl gridControlOpenPositions;
        private DevExpress.XtraGrid.Views.Grid.GridView ln;
        private Label labelStartDepo;
        private NumericUpDown my;
        private DataGridView qy;
        private Chart pr;
        private ComboBox pq;
        private ComboBox og;
        private Label rg;
        private ComboBox ps;
        private Chart ou;
        private ComboBox ot;
        private ComboBox op;
        private Chart ol;
        private ComboBox ok;
        private System.ComponentModel.BackgroundWorker qb;
    }
}
