/*
 * Windows Forms dialog offering two date pickers, a year combo box and OK and Cancel buttons; the
 * constructor builds the controls and Dispose releases the component container before the base
 * form.
 */
using System;

using System.ComponentModel;
using System.Windows.Forms;

namespace Evredex.Analytics.Outside.RTSkonkurs
{
    public partial class FormSelectDataForInternetLoad : Form
    {
        /// <summary>
        /// May remain null, which is why Dispose checks it first.
        /// </summary>
        private IContainer components;
        private Button buttonOk;
        private Button buttonCancel;
        private Label labelFrom;
        private Label labelTo;
        private DateTimePicker dateTimePickerFrom;
        private DateTimePicker dateTimePickerTo;
        private Label labelYear;
        private ComboBox comboBoxYear;
        private bool dataSelected;
        private currentYear selectedYear;
        private string dateFromText = "";
        private string dateToText = "";
        private string period;

        private DateTime dateFrom;
        private DateTime dateTo;

        public FormSelectDataForInternetLoad()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Always called so the base form also releases its own resources.
            base.Dispose(disposing);
        }
    }
}
