/*
 * Looks up each entered part number on the server first. When the server returns nothing for a
 * number, it queries every INetDataDownload plugin instead. Each hit is then filled with the
 * supplier, price and remark last recorded for its number, and the whole run is saved as one
 * NumberRecord batch. ResultRow carries a result into a grid and downloads its picture the first
 * time Picture is read. AddResultColumns and both Export overloads are static, so RecordModule can
 * build the same result columns and export its own grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.Controls;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using Dratelor.AutoSearch.Winform.Core.LocalData;
using Dratelor.AutoSearch.Winform.Core.Log;
using Dratelor.AutoSearch.Winform.Core.Models;
using Dratelor.AutoSearch.Winform.Core.Plugin;
using Dratelor.AutoSearch.Winform.Main.Helper;

namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    /// <summary>
    /// 号码搜索：每行一个号码，先查服务器，服务器没有的再查网络数据插件，结果保存为一个批次
    /// </summary>
    public class SearchModule : BaseUserControl
    {
        /// <summary>
        /// 服务器上的数据来源编号
        /// </summary>
        private const int DataFrom = 1;

        /// <summary>
        /// List currently bound to gridControl1. The export button passes it to Export.
        /// </summary>
        private List<ResultRow> results = new List<ResultRow>();

        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private TextEdit txt_numbers;
        private TextEdit txt_remark;
        private SimpleButton btn_search;
        private SimpleButton btn_pic;
        private SimpleButton btn_export;
        private GridControl gridControl1;
        private GridView gridView1;

        public SearchModule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 服务器拒绝（如超过每日查询上限）时抛出，已查到的结果照样保存和显示
        /// </summary>
        private void btn_search_Click(object sender, EventArgs e)
        {
            // Blank lines and surrounding spaces are dropped. Duplicate numbers are kept, and each
            // one gets its own sequence number.
            var numbers = txt_numbers.Lines.Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
            if (numbers.Count == 0)
            {
                XtraMessageBox.Show("请输入配件编号，每行一个！");
                return;
            }
            var items = new List<ResultRow>();
            try
            {
                for (int i = 0; i < numbers.Count; i++)
                {
                    var found = NumberApis.Search(numbers[i], DataFrom);
                    // A null or empty server answer counts as not found for this number.
                    if (found == null || found.Count == 0)
                    {
                        // A null plugin list is treated as empty, and a plugin that returns null
                        // adds nothing. Hits from all plugins are concatenated.
                        found = (PluginProvider.GetPlugins<INetDataDownload>() ?? new INetDataDownload[0])
                            .SelectMany(p => p.Search(numbers[i]) ?? new List<SearchNumberResult>()).ToList();
                    }
                    // History is looked up by the formatted number, while OriginNumber keeps the
                    // text as typed. With no history, an empty SupplierPriceInfo is used.
                    var his = NumberCheckResultDAL.GetHisSupplierPrice(CommonMethods.FormatNumber(numbers[i])) ?? new SupplierPriceInfo();
                    // Seq, OriginNumber and the history fields are set before Create copies the
                    // hit's properties onto the row. For example, every hit for the third entered
                    // line gets Seq 3.
                    items.AddRange(found.Select(t => ResultRow.Create(t, new ResultRow
                    {
                        Seq = i + 1,
                        OriginNumber = numbers[i],
                        Supplier = his.Supplier,
                        SupplierPrice = his.SupplierPrice,
                        CustomRemark = his.CustomRemark
                    })));
                }
            }
            finally
            {
                // The finally block runs even when a lookup throws. Hits gathered so far are still
                // saved as a batch, bound and followed by a member-info refresh, and the exception
                // then propagates. ToList<NumberCheckResult> builds a new list typed as the base
                // class.
                NumberRecordDAL.Save(new NumberRecord { Time = DateTime.Now, Remark = txt_remark.Text.Trim() }, items.ToList<NumberCheckResult>());
                gridControl1.DataSource = results = items;
                // The null check skips the refresh when no main form is set.
                Global.mainForm?.RefreshMemberInfo();
            }
        }

        private void btn_pic_Click(object sender, EventArgs e)
        {
            // Pictures are searched by the number the user typed, not by the hit's Number.
            var row = gridView1.GetFocusedRow() as ResultRow;
            if (row == null)
            {
                XtraMessageBox.Show("请先选择一条结果！");
                return;
            }
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            // One client is reused for every big picture and disposed afterwards. The window
            // appears only after all downloads finish.
            using (var web = new WebClientPro())
            {
                foreach (var pic in PicSearchApis.Search(row.OriginNumber))
                {
                    panel.Controls.Add(new PictureEdit { Size = new Size(500, 375), Image = Image.FromStream(new MemoryStream(web.DownloadData(pic.BigPic))) });
                }
            }
            var form = new XtraForm { Text = "图片搜索：" + row.OriginNumber, Size = new Size(540, 440), StartPosition = FormStartPosition.CenterParent };
            form.Controls.Add(panel);
            form.Show(this);
        }

        /// <summary>
        /// 结果表格的列，搜索和记录共用
        /// </summary>
        internal static void AddResultColumns(GridView view)
        {
            // These field names must match ResultRow properties. RecordModule decides which
            // columns are editable by the names Supplier, SupplierPrice and CustomRemark.
            view.Columns.AddVisible("Seq", "序号").Width = 45;
            view.Columns.AddVisible("OriginNumber", "搜索号码").Width = 110;
            view.Columns.AddVisible("Picture", "图片");
            view.Columns.AddVisible("Number", "号码").Width = 110;
            view.Columns.AddVisible("PartName", "名称").Width = 140;
            view.Columns.AddVisible("Factory", "厂家");
            view.Columns.AddVisible("Make", "品牌");
            view.Columns.AddVisible("Vehicle", "车型").Width = 110;
            view.Columns.AddVisible("RefNumber", "参考号码").Width = 140;
            view.Columns.AddVisible("Price", "价格");
            view.Columns.AddVisible("Param", "参数");
            view.Columns.AddVisible("Remark", "备注");
            view.Columns.AddVisible("Supplier", "供应商");
            view.Columns.AddVisible("SupplierPrice", "供应商价格");
            view.Columns.AddVisible("CustomRemark", "自己备注");
        }

        /// <summary>
        /// 选择文件后导出表格
        /// </summary>
        internal static void Export(GridView view, List<ResultRow> list)
        {
            using (var dialog = new SaveFileDialog { Filter = "Excel 文件|*.xlsx", FileName = "搜索结果.xlsx" })
            {
                // Cancelling the dialog exports nothing.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Export(view, list, dialog.FileName);
                }
            }
        }

        /// <summary>
        /// 表格的可见列写入 Excel，图片列放入每条结果的图片
        /// </summary>
        public static void Export(GridView view, List<ResultRow> list, string file)
        {
            // Only visible columns are written. picIndex is the picture column's position among
            // them, or -1 when it is not visible.
            var columns = view.Columns.Where(c => c.Visible).ToList();
            var picIndex = columns.FindIndex(c => c.FieldName == "Picture");
            var excel = ExcelHelper.ExportToExcelFile(list, columns, 0, (row, col, style, column, property, item, helper) =>
            {
                // This callback runs for every cell. Cells outside the picture column get the text
                // of the matching property, and a picture cell stays empty when the item has no
                // Pic.
                if (col != picIndex)
                {
                    helper.WriteString(row, col, Convert.ToString(property.GetValue(item)), column.Width, null, style);
                }
                else if (!string.IsNullOrEmpty(item.Pic))
                {
                    using (var web = new WebClientPro())
                    {
                        helper.InsertPicture(row, col, column.Width, 50, web.DownloadData(item.Pic), style);
                    }
                }
            });
            excel.SetColumnWithAuto(new[] { picIndex });
            excel.SaveAs(file);
        }

        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.txt_numbers = new DevExpress.XtraEditors.TextEdit();
            this.txt_remark = new DevExpress.XtraEditors.TextEdit();
            this.btn_search = new DevExpress.XtraEditors.SimpleButton();
            this.btn_pic = new DevExpress.XtraEditors.SimpleButton();
            this.btn_export = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(10, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "配件编号（每行一个）：";
            // 
            // txt_numbers
            // 
            this.txt_numbers.Location = new System.Drawing.Point(10, 32);
            this.txt_numbers.Multiline = true;
            this.txt_numbers.Name = "txt_numbers";
            this.txt_numbers.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_numbers.Size = new System.Drawing.Size(220, 110);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(250, 35);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "备注：";
            // 
            // txt_remark
            // 
            this.txt_remark.Location = new System.Drawing.Point(295, 32);
            this.txt_remark.Name = "txt_remark";
            this.txt_remark.Size = new System.Drawing.Size(200, 22);
            // 
            // btn_search
            // 
            this.btn_search.Location = new System.Drawing.Point(295, 70);
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(90, 28);
            this.btn_search.Text = "搜索";
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // btn_pic
            // 
            this.btn_pic.Location = new System.Drawing.Point(395, 70);
            this.btn_pic.Name = "btn_pic";
            this.btn_pic.Size = new System.Drawing.Size(90, 28);
            this.btn_pic.Text = "图片搜索";
            this.btn_pic.Click += new System.EventHandler(this.btn_pic_Click);
            // 
            // btn_export
            // 
            this.btn_export.Location = new System.Drawing.Point(495, 70);
            this.btn_export.Name = "btn_export";
            this.btn_export.Size = new System.Drawing.Size(90, 28);
            this.btn_export.Text = "导出Excel";
            this.btn_export.Click += (sender, e) => Export(gridView1, results);
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControl1.Location = new System.Drawing.Point(10, 152);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(960, 430);
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.OptionsBehavior.Editable = false;
            AddResultColumns(this.gridView1);
            // 
            // SearchModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.txt_numbers);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.txt_remark);
            this.Controls.Add(this.btn_search);
            this.Controls.Add(this.btn_pic);
            this.Controls.Add(this.btn_export);
            this.Controls.Add(this.gridControl1);
            this.Name = "SearchModule";
            this.Size = new System.Drawing.Size(980, 592);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// 表格中的一条结果，Picture 在显示时按 Pic 下载
    /// </summary>
    public class ResultRow : NumberCheckResultView
    {
        /// <summary>
        /// Downloaded image, cached for later reads. It stays null when Pic is empty or the
        /// download fails.
        /// </summary>
        private Image picture;
        /// <summary>
        /// Set before the download starts, so a failed download is tried only once rather than on
        /// every grid repaint.
        /// </summary>
        private bool loaded;

        public Image Picture
        {
            get
            {
                // While Pic is empty, loaded stays false, so a Pic set later is still fetched.
                if (!loaded && !string.IsNullOrEmpty(Pic))
                {
                    loaded = true;
                    try
                    {
                        using (var web = new WebClientPro())
                        {
                            picture = Image.FromStream(new MemoryStream(web.DownloadData(Pic)));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged and Picture returns null instead of throwing into
                        // the grid.
                        LogHelper.Error(ex);
                    }
                }
                return picture;
            }
        }

        /// <summary>
        /// 把 item 的各字段抄到 row 上
        /// </summary>
        public static ResultRow Create(SearchNumberResult item, ResultRow row = null)
        {
            // A given row is filled in place and returned; otherwise a new row is created.
            row = row ?? new ResultRow();
            // Properties come from the runtime type of item, so a NumberCheckResultView from
            // RecordModule has its view fields copied as well. Each such property must exist and
            // be writable on ResultRow.
            foreach (var p in item.GetType().GetProperties())
            {
                p.SetValue(row, p.GetValue(item));
            }
            return row;
        }
    }
}
