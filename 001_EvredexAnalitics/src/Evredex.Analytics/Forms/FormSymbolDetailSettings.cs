/*
 * Dialog for editing, adding and deleting FavInstr rows held by a FavoriteInstrumentRepository
 * over the instruments database. The grid is bound through a BindingSource to a
 * RepositoryBindingList over that repository. OK commits pending edits and calls SaveAll, while
 * Cancel closes with DialogResult.Cancel. The form owns the repository and disposes it in Dispose.
 */
using System;
using System.Windows.Forms;
using Data;
using Evredex.Instruments;
using Evredex.Instruments.Entities;
using Evredex.Utils;

namespace Evredex.Analytics.Forms
{
    /// <summary>
    /// Редактор параметров инструментов (таблица FavInstr): OK сохраняет изменения, Отмена - нет
    /// </summary>
    public partial class FormSymbolDetailSettings : Form
    {
        private FavoriteInstrumentRepository _repository;

        public FormSymbolDetailSettings()
        {
            InitializeComponent();
            // Uses the shared InstrumentsDB connection string, so clGlobalVarGeneral.InstrumentsDB
            // must be set before the form is created, as Program.Main does.
            _repository = new FavoriteInstrumentRepository(clGlobalVarGeneral.InstrumentsDB.ConnectionString);
            bindingSourceInstr.DataSource = new RepositoryBindingList<FavInstr>(_repository);
        }

        // FavInstr сообщает об изменении полей под именем из StringDecoder, не под именем поля, и список тогда
        // пересоздает строку прямо во время правки: пока ячейка правится, список об изменениях не сообщает.
        private void dataGridViewInstr_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            bindingSourceInstr.RaiseListChangedEvents = false;
        }

        /// <summary>
        /// Pairs with CellBeginEdit. Until this runs, the binding source sends no list-change
        /// notifications.
        /// </summary>
        private void dataGridViewInstr_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            bindingSourceInstr.RaiseListChangedEvents = true;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Rows are added only here, through the binding source, because the grid's own new-row
            // line is switched off.
            bindingSourceInstr.Add(new FavInstr());
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (bindingSourceInstr.Current != null)
                bindingSourceInstr.RemoveCurrent();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Commits the cell being edited and then the current row into the list, so the last
            // typed value is in the list before saving.
            dataGridViewInstr.EndEdit();
            bindingSourceInstr.EndEdit();
            try
            {
                // If saving fails, the error is logged and shown and DialogResult stays unset, so
                // the dialog remains open for another try or for Cancel.
                _repository.SaveAll();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                clGlobalVarGeneral.Logger.WriteLog(System.Diagnostics.TraceEventType.Error, ex.Message);
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _repository.Dispose();
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private DataGridView dataGridViewInstr;
        private BindingSource bindingSourceInstr;
        private Button buttonAdd;
        private Button buttonDelete;
        private Button buttonOk;
        private Button buttonCancel;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridViewInstr = new DataGridView();
            this.bindingSourceInstr = new BindingSource(this.components);
            this.buttonAdd = new Button();
            this.buttonDelete = new Button();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // dataGridViewInstr
            // 
            this.dataGridViewInstr.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewInstr.DataSource = this.bindingSourceInstr;
            this.dataGridViewInstr.Location = new System.Drawing.Point(8, 8);
            this.dataGridViewInstr.Name = "dataGridViewInstr";
            this.dataGridViewInstr.Size = new System.Drawing.Size(776, 400);
            this.dataGridViewInstr.AllowUserToAddRows = false;
            this.dataGridViewInstr.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dataGridViewInstr_CellBeginEdit);
            this.dataGridViewInstr.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridViewInstr_CellEndEdit);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonAdd.Location = new System.Drawing.Point(8, 416);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 25);
            this.buttonAdd.Text = "Добавить";
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonDelete.Location = new System.Drawing.Point(89, 416);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 25);
            this.buttonDelete.Text = "Удалить";
            this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Location = new System.Drawing.Point(628, 416);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 25);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(709, 416);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.Text = "Отмена";
            // 
            // FormSymbolDetailSettings
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(792, 449);
            this.Controls.Add(this.dataGridViewInstr);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Name = "FormSymbolDetailSettings";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Параметры инструментов";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
