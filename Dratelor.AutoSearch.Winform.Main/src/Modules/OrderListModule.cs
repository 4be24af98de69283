/*
 * Lists orders in a read-only grid, filtered by an optional start date, an order status and a row
 * limit. Init fills the status combo from the OrderStatus enum, selects All and loads the first
 * results; the search button reloads with the current filters. The same status dictionary turns
 * raw status numbers in the grid into their display text, so Init must run before rows are shown.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Dratelor.AutoSearch.Common;
using Dratelor.AutoSearch.Enums;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;

namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    /// <summary>
    /// 购买记录：按开始日期、状态和条数筛选订单
    /// </summary>
    public class OrderListModule : BaseUserControl
    {
        /// <summary>
        /// Maps each OrderStatus value to its display text; filled in Init.
        /// </summary>
        private Dictionary<int, string> statuses;

        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private System.Windows.Forms.DateTimePicker dtp_begin;
        private ImageComboBoxEdit icbx_status;
        private System.Windows.Forms.NumericUpDown nud_limit;
        private SimpleButton btn_search;
        private GridControl gridControl1;
        private GridView gridView1;

        public OrderListModule()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            base.Init();
            statuses = EnumHelper.GetEnumValues(typeof(OrderStatus));
            foreach (var item in statuses)
            {
                // Each item shows the text, stores the numeric value and uses image index 0.
                icbx_status.Properties.Items.Add(item.Value, item.Key, 0);
            }
            icbx_status.EditValue = (int)OrderStatus.All;
            RefreshData();
        }

        public void RefreshData()
        {
            // The limit comes from the spinner, which starts at 50 and allows up to 1000.
            var input = new GetOrderInput
            {
                // An unchecked date sends no start filter.
                BeginTime = dtp_begin.Checked ? dtp_begin.Value.Date : default(DateTime),
                Limit = (int)nud_limit.Value,
                Status = (OrderStatus)Convert.ToInt32(icbx_status.EditValue ?? 0)
            };
            gridControl1.DataSource = OrderApis.GetOrderList(input);
        }

        private void gridView1_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            // Status values with no dictionary entry keep the grid's default text.
            if (e.Column.FieldName == "Status" && e.Value != null && statuses.TryGetValue(Convert.ToInt32(e.Value), out var text))
            {
                e.DisplayText = text;
            }
        }

        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.dtp_begin = new System.Windows.Forms.DateTimePicker();
            this.icbx_status = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.nud_limit = new System.Windows.Forms.NumericUpDown();
            this.btn_search = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(10, 15);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "开始日期：";
            // 
            // dtp_begin
            // 
            this.dtp_begin.Checked = false;
            this.dtp_begin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_begin.Location = new System.Drawing.Point(80, 11);
            this.dtp_begin.Name = "dtp_begin";
            this.dtp_begin.ShowCheckBox = true;
            this.dtp_begin.Size = new System.Drawing.Size(140, 22);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(240, 15);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "状态：";
            // 
            // icbx_status
            // 
            this.icbx_status.Location = new System.Drawing.Point(285, 11);
            this.icbx_status.Name = "icbx_status";
            this.icbx_status.Size = new System.Drawing.Size(110, 22);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(415, 15);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Text = "条数：";
            // 
            // nud_limit
            // 
            this.nud_limit.Location = new System.Drawing.Point(460, 11);
            this.nud_limit.Maximum = 1000;
            this.nud_limit.Name = "nud_limit";
            this.nud_limit.Size = new System.Drawing.Size(70, 22);
            this.nud_limit.Value = 50;
            // 
            // btn_search
            // 
            this.btn_search.Location = new System.Drawing.Point(550, 9);
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(80, 26);
            this.btn_search.Text = "查询";
            this.btn_search.Click += (sender, e) => RefreshData();
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControl1.Location = new System.Drawing.Point(10, 45);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(792, 540);
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.Columns.AddVisible("OrderNo", "订单号");
            this.gridView1.Columns.AddVisible("LevelName", "会员级别");
            this.gridView1.Columns.AddVisible("Month", "时长（月）");
            this.gridView1.Columns.AddVisible("Money", "金额");
            this.gridView1.Columns.AddVisible("Status", "状态");
            this.gridView1.Columns.AddVisible("CreationTime", "下单时间").Width = 150;
            this.gridView1.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridView1_CustomColumnDisplayText);
            // 
            // OrderListModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.dtp_begin);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.icbx_status);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.nud_limit);
            this.Controls.Add(this.btn_search);
            this.Controls.Add(this.gridControl1);
            this.Name = "OrderListModule";
            this.Size = new System.Drawing.Size(812, 594);
            this.ResumeLayout(false);
        }
    }
}
