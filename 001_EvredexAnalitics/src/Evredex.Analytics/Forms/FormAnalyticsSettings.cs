/*
 * Dialog for the calculation settings: FIFO or LIFO closing, MAE/MFE on bars, the symbol filter,
 * and date and time-of-day intervals. The caller sets the properties before showing the dialog.
 * OnShown copies them into the controls. OK parses the text boxes back into the properties. Each
 * interval box holds one "from;to" line per interval. Cancel, or a parse error, leaves every
 * property as it was.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evredex.Analytics.Trades;

namespace Evredex.Analytics.Forms
{
    /// <summary>
    /// Настройки расчета: FIFO или LIFO, MAE/MFE по барам, отбор сделок по инструментам, датам и времени дня
    /// </summary>
    public class FormAnalyticsSettings : Form
    {
        /// <summary>
        /// FIFO is the default, so a fresh dialog shows the FIFO radio button checked.
        /// </summary>
        private bool _bFIFO = true;
        private bool _bCalcMAEMFE;
        private List<string> _listSymbols = new List<string>();
        private ListDuoDateTime _dateIntervals = new ListDuoDateTime();
        private ListDuoDateTime _timeIntervals = new ListDuoDateTime();

        #region Properties

        /// <summary>
        /// Закрывать позиции по FIFO (иначе LIFO)
        /// </summary>
        public bool bFIFO
        {
            get { return _bFIFO; }
            set { _bFIFO = value; }
        }

        public bool bCalcMAEMFE
        {
            get { return _bCalcMAEMFE; }
            set { _bCalcMAEMFE = value; }
        }

        /// <summary>
        /// Инструменты для расчета; пустой список - все
        /// </summary>
        public List<string> ListSymbols
        {
            get { return _listSymbols; }
            set { _listSymbols = value; }
        }

        public ListDuoDateTime DateIntervals
        {
            get { return _dateIntervals; }
            set { _dateIntervals = value; }
        }

        public ListDuoDateTime TimeIntervals
        {
            get { return _timeIntervals; }
            set { _timeIntervals = value; }
        }

        #endregion

        public FormAnalyticsSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Controls are filled here rather than in the constructor, so properties set after
        /// construction but before ShowDialog still reach the controls.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            radioButtonFIFO.Checked = bFIFO;
            radioButtonLIFO.Checked = !bFIFO;
            checkBoxMAEMFE.Checked = bCalcMAEMFE;
            textBoxSymbols.Text = string.Join(" ", ListSymbols);
            textBoxDates.Text = IntervalsToText(DateIntervals, "d");
            textBoxTimes.Text = IntervalsToText(TimeIntervals, "t");
            base.OnShown(e);
        }

        /// <summary>
        /// Dates use the "d" format and times the "t" format, both short forms in the current
        /// culture, which TextToIntervals then parses back with DateTime.Parse. For times, "t"
        /// drops the seconds, and parsing gives today's date with that clock time. Only TimeOfDay
        /// counts in TimeInInterval.
        /// </summary>
        private static string IntervalsToText(ListDuoDateTime intervals, string format)
        {
            return string.Join(Environment.NewLine, intervals.Items.Select(p => p.From.ToString(format) + ";" + p.To.ToString(format)));
        }

        // Строка интервала: "с;по"
        private static ListDuoDateTime TextToIntervals(string text)
        {
            ListDuoDateTime intervals = new ListDuoDateTime();
            // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles Windows line breaks
            // and blank lines. Empty text therefore gives an empty interval list.
            foreach (string line in text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A line without ';' makes fields[1] throw IndexOutOfRangeException, and bad text
                // makes DateTime.Parse throw FormatException. Both reach the catch in
                // buttonOk_Click. Fields after the second are ignored.
                string[] fields = line.Split(';');
                intervals.Items.Add(new DuoDateTime(DateTime.Parse(fields[0]), DateTime.Parse(fields[1])));
            }
            return intervals;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Date intervals go to a local first and are stored only after the time intervals also
            // parse. If either parse fails, neither property changes.
            ListDuoDateTime dateIntervals;
            try
            {
                dateIntervals = TextToIntervals(textBoxDates.Text);
                TimeIntervals = TextToIntervals(textBoxTimes.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Интервал записывается как \"с;по\": " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning without setting DialogResult keeps the dialog open so the user can
                // correct the text.
                return;
            }
            DateIntervals = dateIntervals;
            bFIFO = radioButtonFIFO.Checked;
            bCalcMAEMFE = checkBoxMAEMFE.Checked;
            // Symbols may be separated by spaces, commas or semicolons, and runs of separators are
            // collapsed, e.g. "SBER, GAZP" gives ["SBER", "GAZP"].
            ListSymbols = textBoxSymbols.Text.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Setting DialogResult closes the modal dialog with OK, so this must come after all
            // properties are stored.
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private RadioButton radioButtonFIFO;
        private RadioButton radioButtonLIFO;
        private CheckBox checkBoxMAEMFE;
        private TextBox textBoxSymbols;
        private TextBox textBoxDates;
        private TextBox textBoxTimes;
        private Button buttonOk;
        private Button buttonCancel;

        /// <summary>
        /// Labels are added to Controls straight away and are not kept in fields. Only their text
        /// and position are set here.
        /// </summary>
        private Label NewLabel(string text, int y)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(12, y);
            label.AutoSize = true;
            Controls.Add(label);
            return label;
        }

        private void InitializeComponent()
        {
            this.radioButtonFIFO = new RadioButton();
            this.radioButtonLIFO = new RadioButton();
            this.checkBoxMAEMFE = new CheckBox();
            this.textBoxSymbols = new TextBox();
            this.textBoxDates = new TextBox();
            this.textBoxTimes = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();

            this.radioButtonFIFO.Name = "radioButtonFIFO";
            this.radioButtonFIFO.Text = "FIFO";
            this.radioButtonFIFO.Location = new Point(12, 12);
            this.radioButtonLIFO.Name = "radioButtonLIFO";
            this.radioButtonLIFO.Text = "LIFO";
            this.radioButtonLIFO.Location = new Point(130, 12);
            this.checkBoxMAEMFE.Name = "checkBoxMAEMFE";
            this.checkBoxMAEMFE.Text = "MAE/MFE по барам";
            this.checkBoxMAEMFE.Location = new Point(12, 40);
            this.checkBoxMAEMFE.Width = 250;
            NewLabel("Инструменты (пусто - все)", 72);
            this.textBoxSymbols.Name = "textBoxSymbols";
            this.textBoxSymbols.SetBounds(12, 90, 360, 20);
            NewLabel("Интервалы дат, строка \"с;по\" (пусто - все)", 120);
            this.textBoxDates.Name = "textBoxDates";
            this.textBoxDates.Multiline = true;
            this.textBoxDates.SetBounds(12, 138, 360, 60);
            NewLabel("Интервалы времени дня, строка \"с;по\" (пусто - все)", 206);
            this.textBoxTimes.Name = "textBoxTimes";
            this.textBoxTimes.Multiline = true;
            this.textBoxTimes.SetBounds(12, 224, 360, 60);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Text = "OK";
            this.buttonOk.SetBounds(216, 296, 75, 25);
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.SetBounds(297, 296, 75, 25);

            this.Controls.AddRange(new Control[] { this.radioButtonFIFO, this.radioButtonLIFO, this.checkBoxMAEMFE,
                this.textBoxSymbols, this.textBoxDates, this.textBoxTimes, this.buttonOk, this.buttonCancel });
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(384, 333);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Настройки расчета";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
