// Stand-in for DevExpress XtraGrid, which no registry here serves: only what Evredex Analytics uses.
// GridControl is a DataGridView that shows the rows of its DataSource; its MainView, a GridView, gives a row by its
// handle (GetRow) and raises RowCellCustomDraw while a cell is painted, so that a handler may colour the cell and
// draw it itself (Handled).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private GridView _MainView;

        public GridControl()
        {
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
        }

        public GridView MainView
        {
            get { return _MainView; }
            set
            {
                _MainView = value;
                _MainView.GridControl = this;
            }
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (_MainView == null || e.Handled || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            using (GraphicsCache cache = new GraphicsCache(e.Graphics))
            {
                // A new GridColumn carrying only the field name is built for each painted cell, so
                // handlers can compare Column.FieldName but not the column object, which in
                // XtraGrid is the view's own column.
                RowCellCustomDrawEventArgs args = new RowCellCustomDrawEventArgs(e.RowIndex,
                    new GridColumn(Columns[e.ColumnIndex].DataPropertyName), e.CellBounds,
                    new AppearanceObject(e.CellStyle.BackColor, e.CellStyle.ForeColor, e.CellStyle.Font),
                    cache, Convert.ToString(e.FormattedValue));
                _MainView.RaiseRowCellCustomDraw(args);
                e.Handled = args.Handled;
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : Component
    {
        private GridControl _GridControl;

        public GridControl GridControl
        {
            get { return _GridControl; }
            internal set { _GridControl = value; }
        }

        public event RowCellCustomDrawEventHandler RowCellCustomDraw;

        /// <summary>
        /// The object of the row; null when there is no such row.
        /// </summary>
        public object GetRow(int rowHandle)
        {
            // A handle is the DataGridView row index, so a negative handle always gives null here;
            // in XtraGrid negative handles name group rows.
            if (_GridControl == null || rowHandle < 0 || rowHandle >= _GridControl.Rows.Count)
                return null;
            return _GridControl.Rows[rowHandle].DataBoundItem;
        }

        internal void RaiseRowCellCustomDraw(RowCellCustomDrawEventArgs e)
        {
            if (RowCellCustomDraw != null)
                RowCellCustomDraw(this, e);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, Rectangle bounds, AppearanceObject appearance,
                                          GraphicsCache cache, string displayText)
        {
            RowHandle = rowHandle;
            Column = column;
            Bounds = bounds;
            Appearance = appearance;
            Cache = cache;
            DisplayText = displayText;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public Rectangle Bounds { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public GraphicsCache Cache { get; private set; }
        public string DisplayText { get; private set; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public GridColumn(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; set; }
    }
}

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public AppearanceObject(Color backColor, Color foreColor, Font font)
        {
            BackColor = backColor;
            ForeColor = foreColor;
            Font = font;
        }

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }

        public void DrawBackground(GraphicsCache cache, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(BackColor))
                cache.Graphics.FillRectangle(brush, bounds);
        }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds)
        {
            TextRenderer.DrawText(cache.Graphics, text, Font, bounds, ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }

        public void Dispose()
        {
        }
    }
}
