/*
 * Dialog part for choosing an RTS contest year, a participant nick and a date range. Changing the
 * year calls SetValuesToYear. OK stores both picker dates without their time part and sets
 * dataSelected, which gates the Nick property.
 */
using System;
using System.Windows.Forms;

namespace Evredex.Analytics.Outside.RTSkonkurs
{
    public partial class FormSelectDataForInternetLoad
    {
        /// <summary>
        /// Год конкурса РТС
        /// </summary>
        public enum currentYear
        {
            /// <summary>
            /// Enum values equal the contest year numbers.
            /// </summary>
            Y2009 = 2009,
            Y2010 = 2010
        }

        private const string NameStock2009 = "Участник конкурса 2009";
        private const string NameStock2010 = "Участник конкурса 2010";

        private ComboBox comboBoxListStocks;

        #region Properties

        public DateTime DateFrom
        {
            get { return dateFrom; }
        }

        public DateTime DateTo
        {
            get { return dateTo; }
        }

        /// <summary>
        /// Ник участника
        /// </summary>
        public string Nick
        {
            // Nick stays empty unless OK was pressed, so a cancelled dialog yields an empty nick.
            get { return dataSelected ? comboBoxListStocks.Text : ""; }
        }

        #endregion

        private void comboBoxYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 selects 2009. Any other index, including -1, selects 2010.
            SetValuesToYear(comboBoxYear.SelectedIndex == 0 ? currentYear.Y2009 : currentYear.Y2010);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Date drops the time part, so the range is compared by whole days.
            dateFrom = dateTimePickerFrom.Value.Date;
            dateTo = dateTimePickerTo.Value.Date;
            dataSelected = true;
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelYear = new Label();
            this.comboBoxYear = new ComboBox();
            this.comboBoxListStocks = new ComboBox();
            this.labelFrom = new Label();
            this.dateTimePickerFrom = new DateTimePicker();
            this.labelTo = new Label();
            this.dateTimePickerTo = new DateTimePicker();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();

            this.labelYear.Location = new System.Drawing.Point(12, 15);
            this.labelYear.Size = new System.Drawing.Size(90, 20);
            this.labelYear.Text = "Год конкурса";

            this.comboBoxYear.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxYear.Items.AddRange(new object[] { "2009", "2010" });
            this.comboBoxYear.Location = new System.Drawing.Point(110, 12);
            this.comboBoxYear.Name = "comboBoxYear";
            this.comboBoxYear.Size = new System.Drawing.Size(200, 21);
            this.comboBoxYear.SelectedIndexChanged += new EventHandler(this.comboBoxYear_SelectedIndexChanged);

            this.comboBoxListStocks.Location = new System.Drawing.Point(12, 44);
            this.comboBoxListStocks.Name = "comboBoxListStocks";
            this.comboBoxListStocks.Size = new System.Drawing.Size(298, 21);

            this.labelFrom.Location = new System.Drawing.Point(12, 79);
            this.labelFrom.Size = new System.Drawing.Size(90, 20);
            this.labelFrom.Text = "С";

            this.dateTimePickerFrom.Format = DateTimePickerFormat.Short;
            this.dateTimePickerFrom.Location = new System.Drawing.Point(110, 76);
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.Size = new System.Drawing.Size(200, 20);

            this.labelTo.Location = new System.Drawing.Point(12, 109);
            this.labelTo.Size = new System.Drawing.Size(90, 20);
            this.labelTo.Text = "По";

            this.dateTimePickerTo.Format = DateTimePickerFormat.Short;
            this.dateTimePickerTo.Location = new System.Drawing.Point(110, 106);
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.Size = new System.Drawing.Size(200, 20);

            this.buttonOk.Location = new System.Drawing.Point(154, 142);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 25);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);

            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(235, 142);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.Text = "Отмена";

            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(322, 179);
            this.Controls.AddRange(new Control[] { this.labelYear, this.comboBoxYear, this.comboBoxListStocks, this.labelFrom,
                this.dateTimePickerFrom, this.labelTo, this.dateTimePickerTo, this.buttonOk, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FormSelectDataForInternetLoad";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Сделки участника конкурса РТС";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
