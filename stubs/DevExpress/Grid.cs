// Stand-in for DevExpress WinForms XtraGrid (DevExpress.XtraGrid and its Columns and Views
// namespaces): a GridControl showing its bound list through a DataGridView-based GridView or an
// owner-drawn TileView. Row handles are indexes into the bound list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public enum ColumnFilterMode { Value, DisplayText }

    public class GridControl : Control, ISupportInitialize
    {
        object dataSource;
        BaseView mainView;

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public object DataSource { get => dataSource; set { dataSource = value; mainView?.RefreshData(); } }

        public BaseView MainView
        {
            get => mainView;
            set
            {
                if (mainView != null) Controls.Remove(mainView.ViewControl);
                mainView = value;
                if (value == null) return;
                value.GridControl = this;
                value.ViewControl.Dock = DockStyle.Fill;
                Controls.Add(value.ViewControl);
                value.RefreshData();
            }
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, so nothing is deferred during designer
        /// initialization, whereas XtraGrid's GridControl holds back layout and data updates until
        /// EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    public class GridColumn
    {
        string caption;
        bool visible;
        int visibleIndex = -1, width = 75;

        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get => caption; set { caption = value; Changed(); } }
        public bool Visible { get => visible; set { visible = value; Changed(); } }
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; visible = value >= 0; Changed(); } }
        public int Width { get => width; set { width = value; Changed(); } }
        /// <summary>
        /// FilterMode is only stored in this stub and no view reads it, whereas in XtraGrid it
        /// chooses whether column filtering compares cell values or their display text.
        /// </summary>
        public ColumnFilterMode FilterMode { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public RepositoryItem ColumnEdit { get; set; }
        public ColumnView View { get; internal set; }

        void Changed() => View?.OnColumnsChanged();

        internal object GetValue(object row) =>
            row == null || string.IsNullOrEmpty(FieldName) ? null : TypeDescriptor.GetProperties(row)[FieldName]?.GetValue(row);
    }

    public class TileViewColumn : GridColumn { }

    public class GridColumnCollection : ChangeCollection<GridColumn>
    {
        readonly ColumnView view;
        internal GridColumnCollection(ColumnView view) { this.view = view; Changed = view.OnColumnsChanged; }

        protected override void InsertItem(int index, GridColumn item) { item.View = view; base.InsertItem(index, item); }

        public GridColumn AddVisible(string fieldName, string caption)
        {
            var column = new GridColumn { FieldName = fieldName, Caption = caption, Visible = true };
            Add(column);
            return column;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : ISupportInitialize
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }
        internal abstract Control ViewControl { get; }
        public abstract void RefreshData();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public abstract class ColumnView : BaseView
    {
        protected ColumnView() { Columns = new GridColumnCollection(this); }

        public GridColumnCollection Columns { get; }
        public abstract int FocusedRowHandle { get; set; }
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        internal IList Rows => GridControl?.DataSource as IList ?? (GridControl?.DataSource as IListSource)?.GetList();
        internal int RowCount => Rows?.Count ?? 0;

        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount ? Rows[rowHandle] : null;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public virtual int[] GetSelectedRows() => FocusedRowHandle >= 0 ? new[] { FocusedRowHandle } : new int[0];

        internal virtual void OnColumnsChanged() { }
        internal bool HasDisplayTextHandler => CustomColumnDisplayText != null;

        internal string GetDisplayText(GridColumn column, object value)
        {
            // The display text here is just Convert.ToString of the raw value before
            // CustomColumnDisplayText runs, with no column format or editor applied, whereas
            // XtraGrid formats the value through the column's display format and in-place editor
            // first.
            var e = new CustomColumnDisplayTextEventArgs(column, value, Convert.ToString(value));
            CustomColumnDisplayText?.Invoke(this, e);
            return e.DisplayText;
        }

        protected void RaiseFocusedRowChanged(int previous, int focused) =>
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, focused));
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText) { Column = column; Value = value; DisplayText = displayText; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior { public bool Editable { get; set; } = true; }
    public class GridOptionsSelection { public bool MultiSelect { get; set; } }

    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);

    public class RowCellClickEventArgs : MouseEventArgs
    {
        public RowCellClickEventArgs(MouseEventArgs e, int rowHandle, GridColumn column) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
    }

    // A DataGridView bound to the grid's DataSource; a cell is edited only where both
    // OptionsBehavior.Editable and the column's OptionsColumn.AllowEdit allow it, and edits are
    // written to the row objects by the binding.
    public class GridView : ColumnView
    {
        /// <summary>
        /// This view offers no group panel, filtering or grouping, whereas an XtraGrid GridView
        /// shows a group panel and lets users filter and group by column by default.
        /// </summary>
        readonly DataGridView grid = new DataGridView
        {
            AutoGenerateColumns = false,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            BackgroundColor = SystemColors.Window,
        };
        static readonly Bitmap NoImage = new Bitmap(1, 1);
        /// <summary>
        /// With no rows or no current cell the focused handle is -1 in this stub, whereas XtraGrid
        /// reports GridControl.InvalidRowHandle in that case.
        /// </summary>
        int focused = -1;
        bool binding;

        public GridView()
        {
            grid.CellBeginEdit += (s, e) => e.Cancel = !OptionsBehavior.Editable || !Column(e.ColumnIndex).OptionsColumn.AllowEdit;
            grid.CellValueChanged += (s, e) =>
            {
                if (!binding && e.RowIndex >= 0)
                    CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, Column(e.ColumnIndex), grid[e.ColumnIndex, e.RowIndex].Value));
            };
            grid.CurrentCellChanged += (s, e) => { if (!binding) SetFocused(grid.CurrentCell?.RowIndex ?? -1); };
            grid.CellMouseClick += (s, e) => { if (e.RowIndex >= 0 && e.ColumnIndex >= 0) RowCellClick?.Invoke(this, new RowCellClickEventArgs(e, e.RowIndex, Column(e.ColumnIndex))); };
            // DoubleClick is raised only for double clicks on data cells in this stub, whereas
            // XtraGrid raises the view's DoubleClick for any double click on the view, including
            // headers and empty space, and handlers usually check the hit position themselves.
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) DoubleClick?.Invoke(this, EventArgs.Empty); };
            grid.CellFormatting += (s, e) =>
            {
                if (e.RowIndex < 0) return;
                var col = grid.Columns[e.ColumnIndex];
                if (col is DataGridViewImageColumn && e.Value == null) e.Value = NoImage;   // Mono draws a red cross for null
                else if (col is DataGridViewTextBoxColumn && HasDisplayTextHandler) e.Value = GetDisplayText(Column(e.ColumnIndex), e.Value);
                else return;
                e.FormattingApplied = true;
            };
        }

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public event CellValueChangedEventHandler CellValueChanged;
        public event RowCellClickEventHandler RowCellClick;
        public event EventHandler DoubleClick;

        internal override Control ViewControl => grid;
        GridColumn Column(int index) => (GridColumn)grid.Columns[index].Tag;

        public override int FocusedRowHandle
        {
            get => focused;
            set { if (value >= 0 && value < grid.RowCount && grid.ColumnCount > 0) grid.CurrentCell = grid[0, value]; }
        }

        public override int[] GetSelectedRows()
        {
            var rows = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
            return rows.Length > 0 ? rows : base.GetSelectedRows();
        }

        internal override void OnColumnsChanged() => RefreshData();

        // Rebuilds the columns and rebinds the rows, keeping the focused row where it can.
        public override void RefreshData()
        {
            int keep = focused;
            binding = true;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.DataSource = null;
            grid.Columns.Clear();
            var source = GridControl?.DataSource;
            var props = source == null ? null : ListBindingHelper.GetListItemProperties(source);
            foreach (var c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex))
            {
                var type = props?.Find(c.FieldName ?? "", false)?.PropertyType;
                // Of ColumnEdit, only a RepositoryItemPictureEdit has any effect here, turning the
                // column into an image column; any other repository item is ignored, whereas
                // XtraGrid uses the column's ColumnEdit as its in-place editor and display
                // formatter.
                DataGridViewColumn col = c.ColumnEdit is RepositoryItemPictureEdit || typeof(Image).IsAssignableFrom(type)
                    ? new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom }
                    : type == typeof(bool) ? new DataGridViewCheckBoxColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                col.DataPropertyName = c.FieldName;
                col.HeaderText = c.Caption ?? c.FieldName;
                col.Width = c.Width;
                // Columns never sort from a header click in this stub, whereas XtraGrid columns
                // sort on header click by default.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.Tag = c;
                grid.Columns.Add(col);
            }
            grid.DataSource = source;
            binding = false;
            if (keep >= 0 && keep < grid.RowCount) FocusedRowHandle = keep;
            SetFocused(grid.CurrentCell?.RowIndex ?? -1);
        }

        void SetFocused(int row)
        {
            if (row == focused) return;
            int previous = focused;
            focused = row;
            RaiseFocusedRowChanged(previous, row);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Tile
{
    public class TileViewAppearances { public AppearanceObject ItemFocused { get; } = new AppearanceObject(); }
    public class TileViewOptionsTiles { public Size ItemSize { get; set; } = new Size(248, 120); }

    public class TileItemElementAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
    }

    public class TileViewItemElement
    {
        public TileItemElementAppearances Appearance { get; } = new TileItemElementAppearances();
        public GridColumn Column { get; set; }
        public string Text { get; set; }
        public TileItemContentAlignment TextAlignment { get; set; }
        public Point TextLocation { get; set; }
        public TileItemContentAlignment ImageAlignment { get; set; }
        public Point ImageLocation { get; set; }
    }

    public class TileViewItem
    {
        internal TileViewItem(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    public delegate void TileViewContextButtonCustomizeEventHandler(object sender, TileViewContextButtonCustomizeEventArgs e);

    public class TileViewContextButtonCustomizeEventArgs : EventArgs
    {
        public TileViewContextButtonCustomizeEventArgs(int rowHandle, ContextButton item) { RowHandle = rowHandle; Item = item; }
        public int RowHandle { get; }
        public ContextButton Item { get; }
    }

    // One tile a row, wrapped to the width and scrolled vertically. Each tile shows its template's
    // elements (the column's display text) and the context buttons left visible by
    // ContextButtonCustomize, which gets a copy of each button for each tile.
    public class TileView : ColumnView
    {
        readonly TilePanel panel;
        int focused = -1, hovered = -1;

        public TileView() { panel = new TilePanel(this); }

        public TileViewAppearances Appearance { get; } = new TileViewAppearances();
        public List<ContextButton> ContextButtons { get; } = new List<ContextButton>();
        public List<TileViewItemElement> TileTemplate { get; } = new List<TileViewItemElement>();
        public TileViewOptionsTiles OptionsTiles { get; } = new TileViewOptionsTiles();
        public event ContextItemClickEventHandler ContextButtonClick;
        public event TileViewContextButtonCustomizeEventHandler ContextButtonCustomize;

        internal override Control ViewControl => panel;

        public override int FocusedRowHandle
        {
            get => focused;
            set
            {
                if (value == focused) return;
                int previous = focused;
                focused = value;
                panel.Invalidate();
                RaiseFocusedRowChanged(previous, value);
            }
        }

        public override void RefreshData()
        {
            FocusedRowHandle = Math.Min(Math.Max(focused, 0), RowCount - 1);
            panel.Relayout();
        }

        internal override void OnColumnsChanged() => panel.Invalidate();

        // Position of a size inside a rectangle, from an alignment name such as TopCenter or CenterBottom.
        static Point Place(Rectangle r, Size size, string align)
        {
            float x = align.Contains("Left") || align.Contains("Near") || align == "Default" ? 0 : align.Contains("Right") || align.Contains("Far") ? 1 : .5f;
            float y = align.Contains("Top") || align == "Default" ? 0 : align.Contains("Bottom") ? 1 : .5f;
            return new Point(r.X + (int)((r.Width - size.Width) * x), r.Y + (int)((r.Height - size.Height) * y));
        }

        void DrawTile(Graphics g, int row, Rectangle r, List<(Rectangle Bounds, int Row, ContextButton Button)> hits)
        {
            bool isFocused = row == focused, isHovered = row == hovered;
            var f = Appearance.ItemFocused;
            // The tile background and the unfocused border use fixed colors here, whereas
            // XtraGrid's TileView takes them from the active skin and its appearance settings.
            g.FillRectangle(isHovered ? Brushes.AliceBlue : Brushes.WhiteSmoke, r);
            using (var pen = new Pen(isFocused && f.Options.UseBorderColor ? f.BorderColor : Color.Silver, isFocused ? 2 : 1))
                g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);

            foreach (var el in TileTemplate)
            {
                var normal = el.Appearance.Normal;
                var hover = el.Appearance.Hovered;
                string text = el.Column != null ? GetDisplayText(el.Column, el.Column.GetValue(GetRow(row))) : el.Text;
                var font = isHovered && hover.Options.UseFont ? hover.Font : normal.Options.UseFont ? normal.Font : panel.Font;
                var color = isHovered && hover.Options.UseForeColor ? hover.ForeColor
                    : normal.Options.UseForeColor ? normal.ForeColor
                    : isFocused && f.Options.UseForeColor ? f.ForeColor : panel.ForeColor;
                var at = Place(r, TextRenderer.MeasureText(g, text, font), el.TextAlignment.ToString());
                at.Offset(el.TextLocation);
                TextRenderer.DrawText(g, text, font, at, color);
            }

            foreach (var original in ContextButtons)
            {
                var button = original.Copy();
                ContextButtonCustomize?.Invoke(this, new TileViewContextButtonCustomizeEventArgs(row, button));
                if (button.Glyph == null || button.Visibility == ContextItemVisibility.Hidden
                    || button.Visibility == ContextItemVisibility.Auto && !isHovered) continue;
                var p = button.Padding;
                var inner = new Rectangle(r.X + p.Left, r.Y + p.Top, r.Width - p.Horizontal, r.Height - p.Vertical);
                var bounds = new Rectangle(Place(inner, button.Glyph.Size, button.Alignment.ToString()), button.Glyph.Size);
                g.DrawImage(button.Glyph, bounds);
                hits.Add((bounds, row, button));
            }
        }

        class TilePanel : Panel
        {
            const int Gap = 10;
            readonly TileView view;
            readonly List<(Rectangle Bounds, int Row, ContextButton Button)> hits = new List<(Rectangle, int, ContextButton)>();

            public TilePanel(TileView view)
            {
                this.view = view;
                DoubleBuffered = true;
                ResizeRedraw = true;
                AutoScroll = true;
                BackColor = Color.White;
            }

            int PerRow => Math.Max(1, (ClientSize.Width - Gap) / (view.OptionsTiles.ItemSize.Width + Gap));

            Rectangle TileBounds(int i)
            {
                var s = view.OptionsTiles.ItemSize;
                return new Rectangle(Gap + i % PerRow * (s.Width + Gap) + AutoScrollPosition.X,
                    Gap + i / PerRow * (s.Height + Gap) + AutoScrollPosition.Y, s.Width, s.Height);
            }

            int TileAt(Point p) => Enumerable.Range(0, view.RowCount).Where(i => TileBounds(i).Contains(p)).DefaultIfEmpty(-1).First();

            public void Relayout()
            {
                int rows = (view.RowCount + PerRow - 1) / PerRow;
                AutoScrollMinSize = new Size(0, rows == 0 ? 0 : Gap + rows * (view.OptionsTiles.ItemSize.Height + Gap));
                Invalidate();
            }

            protected override void OnResize(EventArgs e) { base.OnResize(e); Relayout(); }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                hits.Clear();
                for (int i = 0; i < view.RowCount; i++)
                {
                    var r = TileBounds(i);
                    if (r.IntersectsWith(ClientRectangle)) view.DrawTile(e.Graphics, i, r, hits);
                }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                int tile = TileAt(e.Location);
                if (tile != view.hovered) { view.hovered = tile; Invalidate(); }
                Cursor = hits.Any(h => h.Bounds.Contains(e.Location)) ? Cursors.Hand : Cursors.Default;
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                view.hovered = -1;
                Invalidate();
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);
                Focus();
                int tile = TileAt(e.Location);
                if (tile >= 0) view.FocusedRowHandle = tile;
                var hit = hits.FirstOrDefault(h => h.Bounds.Contains(e.Location));
                if (hit.Button != null)
                    view.ContextButtonClick?.Invoke(view, new ContextItemClickEventArgs(hit.Button, new TileViewItem(hit.Row)));
            }
        }
    }
}
