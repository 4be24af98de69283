/*
 * Shows saved search batches in the left grid and search results in the right grid, filtered by
 * remark, date range, number and supplier. RefreshData reloads both grids from the current
 * filters, and focusing a batch row replaces the right grid with that batch's results. Edits in
 * either grid are written back at once through CellValueChanged handlers. The results field holds
 * the list bound to the right grid, so deletions and export use the same rows the grid shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.LocalData;
using Dratelor.AutoSearch.Winform.Core.Models;

namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    /// <summary>
    /// 搜索记录：批次按备注和日期查询，结果按备注、日期、号码和供应商跨批次查询；
    /// 批次备注和结果的供应商、供应商价格、自己备注在表格中修改即保存
    /// </summary>
    public class RecordModule : BaseUserControl
    {
        /// <summary>
        /// List bound to gridControl2. ShowResults replaces it, and btn_deleteResult_Click removes
        /// rows from it in place.
        /// </summary>
        private List<ResultRow> results = new List<ResultRow>();

        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private LabelControl labelControl4;
        private LabelControl labelControl5;
        private TextEdit txt_remark;
        private System.Windows.Forms.DateTimePicker dtp_begin;
        private System.Windows.Forms.DateTimePicker dtp_end;
        private TextEdit txt_number;
        private TextEdit txt_supplier;
        private SimpleButton btn_search;
        private SimpleButton btn_deleteRecord;
        private SimpleButton btn_deleteResult;
        private SimpleButton btn_export;
        private GridControl gridControl1;
        private GridView gridView1;
        private GridControl gridControl2;
        private GridView gridView2;

        public RecordModule()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            base.Init();
            RefreshData();
        }

        /// <summary>
        /// 批次列表和跨批次的结果都按当前条件重新查询
        /// </summary>
        public void RefreshData()
        {
            // An unchecked picker passes default(DateTime) as the bound instead of the date it
            // displays.
            var begin = dtp_begin.Checked ? dtp_begin.Value : default(DateTime);
            var end = dtp_end.Checked ? dtp_end.Value : default(DateTime);
            gridControl1.DataSource = NumberRecordDAL.Search(new NumberRecordSearch { Remark = txt_remark.Text.Trim(), Begin = begin, End = end });
            // This query runs across all batches. It receives the remark filter as Remark2 and the
            // number after CommonMethods.FormatNumber.
            ShowResults(NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch
            {
                Remark2 = txt_remark.Text.Trim(),
                Begin = begin,
                End = end,
                Number = CommonMethods.FormatNumber(txt_number.Text),
                Supplier = txt_supplier.Text.Trim()
            }));
        }

        private void ShowResults(List<NumberCheckResultView> list)
        {
            // Each view is copied into a ResultRow so the grid can show the lazily loaded Picture
            // column.
            gridControl2.DataSource = results = list.Select(t => ResultRow.Create(t)).ToList();
        }

        private void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // The type test skips handles that have no NumberRecord behind them, such as a focus
            // change in an empty grid.
            if (gridView1.GetRow(e.FocusedRowHandle) is NumberRecord record)
            {
                ShowResults(NumberCheckResultDAL.GetListByRecordId(record.Id));
            }
        }

        private void btn_deleteRecord_Click(object sender, EventArgs e)
        {
            if (gridView1.GetFocusedRow() is NumberRecord record)
            {
                NumberRecordDAL.Delete(record.Id);
                // Both grids are queried again, so the right grid falls back to the cross-batch
                // search.
                RefreshData();
            }
        }

        private void btn_deleteResult_Click(object sender, EventArgs e)
        {
            // Row handles are turned into ids before anything is removed, because the handles
            // refer to the list as it is now.
            var ids = gridView2.GetSelectedRows().Select(h => ((ResultRow)gridView2.GetRow(h)).Id).ToArray();
            if (ids.Length > 0)
            {
                NumberCheckResultDAL.Delete(ids);
                // The local list is trimmed instead of queried again, so the grid keeps showing
                // its current batch or search set.
                results.RemoveAll(t => ids.Contains(t.Id));
                gridView2.RefreshData();
            }
        }

        /// <summary>
        /// The Time column is read-only, which leaves Remark as the only editable batch column. In
        /// the result grid, only fields that start with Supplier or equal CustomRemark can be
        /// edited, and each edit saves the whole row. VisibleChanged reloads the data only after
        /// Init has run.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.txt_remark = new DevExpress.XtraEditors.TextEdit();
            this.dtp_begin = new System.Windows.Forms.DateTimePicker();
            this.dtp_end = new System.Windows.Forms.DateTimePicker();
            this.txt_number = new DevExpress.XtraEditors.TextEdit();
            this.txt_supplier = new DevExpress.XtraEditors.TextEdit();
            this.btn_search = new DevExpress.XtraEditors.SimpleButton();
            this.btn_deleteRecord = new DevExpress.XtraEditors.SimpleButton();
            this.btn_deleteResult = new DevExpress.XtraEditors.SimpleButton();
            this.btn_export = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControl2 = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(10, 15);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "备注：";
            // 
            // txt_remark
            // 
            this.txt_remark.Location = new System.Drawing.Point(55, 11);
            this.txt_remark.Name = "txt_remark";
            this.txt_remark.Size = new System.Drawing.Size(120, 22);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(190, 15);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "日期：";
            // 
            // dtp_begin
            // 
            this.dtp_begin.Checked = false;
            this.dtp_begin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_begin.Location = new System.Drawing.Point(235, 11);
            this.dtp_begin.Name = "dtp_begin";
            this.dtp_begin.ShowCheckBox = true;
            this.dtp_begin.Size = new System.Drawing.Size(130, 22);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(370, 15);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Text = "至";
            // 
            // dtp_end
            // 
            this.dtp_end.Checked = false;
            this.dtp_end.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_end.Location = new System.Drawing.Point(390, 11);
            this.dtp_end.Name = "dtp_end";
            this.dtp_end.ShowCheckBox = true;
            this.dtp_end.Size = new System.Drawing.Size(130, 22);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(535, 15);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Text = "号码：";
            // 
            // txt_number
            // 
            this.txt_number.Location = new System.Drawing.Point(580, 11);
            this.txt_number.Name = "txt_number";
            this.txt_number.Size = new System.Drawing.Size(120, 22);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(715, 15);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Text = "供应商：";
            // 
            // txt_supplier
            // 
            this.txt_supplier.Location = new System.Drawing.Point(770, 11);
            this.txt_supplier.Name = "txt_supplier";
            this.txt_supplier.Size = new System.Drawing.Size(110, 22);
            // 
            // btn_search
            // 
            this.btn_search.Location = new System.Drawing.Point(890, 9);
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(80, 26);
            this.btn_search.Text = "查询";
            this.btn_search.Click += (sender, e) => RefreshData();
            // 
            // btn_deleteRecord
            // 
            this.btn_deleteRecord.Location = new System.Drawing.Point(10, 45);
            this.btn_deleteRecord.Name = "btn_deleteRecord";
            this.btn_deleteRecord.Size = new System.Drawing.Size(90, 26);
            this.btn_deleteRecord.Text = "删除批次";
            this.btn_deleteRecord.Click += new System.EventHandler(this.btn_deleteRecord_Click);
            // 
            // btn_deleteResult
            // 
            this.btn_deleteResult.Location = new System.Drawing.Point(270, 45);
            this.btn_deleteResult.Name = "btn_deleteResult";
            this.btn_deleteResult.Size = new System.Drawing.Size(90, 26);
            this.btn_deleteResult.Text = "删除结果";
            this.btn_deleteResult.Click += new System.EventHandler(this.btn_deleteResult_Click);
            // 
            // btn_export
            // 
            this.btn_export.Location = new System.Drawing.Point(370, 45);
            this.btn_export.Name = "btn_export";
            this.btn_export.Size = new System.Drawing.Size(90, 26);
            this.btn_export.Text = "导出Excel";
            this.btn_export.Click += (sender, e) => SearchModule.Export(gridView2, results);
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gridControl1.Location = new System.Drawing.Point(10, 80);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(250, 500);
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Columns.AddVisible("Time", "时间").Width = 130;
            this.gridView1.Columns[0].OptionsColumn.AllowEdit = false;
            this.gridView1.Columns.AddVisible("Remark", "备注").Width = 100;
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CellValueChanged += (sender, e) => NumberRecordDAL.Update((NumberRecord)gridView1.GetRow(e.RowHandle));
            // 
            // gridControl2
            // 
            this.gridControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControl2.Location = new System.Drawing.Point(270, 80);
            this.gridControl2.MainView = this.gridView2;
            this.gridControl2.Name = "gridControl2";
            this.gridControl2.Size = new System.Drawing.Size(700, 500);
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gridControl2;
            this.gridView2.OptionsSelection.MultiSelect = true;
            this.gridView2.Columns.AddVisible("Time", "批次时间").Width = 130;
            this.gridView2.Columns.AddVisible("Remark2", "批次备注");
            SearchModule.AddResultColumns(this.gridView2);
            foreach (var column in this.gridView2.Columns)
            {
                column.OptionsColumn.AllowEdit = column.FieldName.StartsWith("Supplier") || column.FieldName == "CustomRemark";
            }
            this.gridView2.CellValueChanged += (sender, e) => NumberCheckResultDAL.Save((ResultRow)gridView2.GetRow(e.RowHandle));
            // 
            // RecordModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.txt_remark);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.dtp_begin);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.dtp_end);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.txt_number);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.txt_supplier);
            this.Controls.Add(this.btn_search);
            this.Controls.Add(this.btn_deleteRecord);
            this.Controls.Add(this.btn_deleteResult);
            this.Controls.Add(this.btn_export);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.gridControl2);
            this.Name = "RecordModule";
            this.Size = new System.Drawing.Size(980, 592);
            this.VisibleChanged += (sender, e) => { if (Visible && IsInit) RefreshData(); };
            this.ResumeLayout(false);
        }
    }
}
