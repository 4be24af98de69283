using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Dratelor.AutoSearch.DataEngine;
using Dratelor.AutoSearch.Winform.Core;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.LocalData;
using Dratelor.AutoSearch.Winform.Core.Models;
using Dratelor.AutoSearch.Winform.Main;
using Dratelor.AutoSearch.Winform.Main.Helper;
using Dratelor.AutoSearch.Winform.Main.Modules;
using OfficeOpenXml;
using Xunit;

namespace Dratelor.AutoSearch.Tests
{
    /// <summary>
    /// Number search, search records and Excel export in the main window, against the server stand-in.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class MainWindowTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture f;
        readonly string oldDirectory = Environment.CurrentDirectory, dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), url;

        public MainWindowTests(ServerFixture f)
        {
            this.f = f;
            Global.ApiHost = f.Host;
            Global.mainForm = null;
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            SqliteDapper.CreateDBFile("main.db");
            // Reading NetDataPlugin composes the plug-ins if no earlier test has, so the eBay
            // instance exists before its private url is replaced.
            Assert.NotNull(CoreTests.NetDataPlugin);
            url = f.Host + "sch/i.html?_nkw={0}&_sacat=6000";
            typeof(EbayNetDataDownload).GetField("url", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(EbayNetDataDownload.instance, url);
        }

        public void Dispose()
        {
            // ToList copies OpenForms first, because disposing a form removes it from that
            // collection while it is being enumerated.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            Global.mainForm = null;
            Environment.CurrentDirectory = oldDirectory;
        }

        void SignIn()
        {
            // Next(100000000) gives 0 to 99,999,999, and D8 pads it to eight digits, so 4321 makes
            // the mobile 13500004321.
            var mobile = "135" + new Random().Next(100000000).ToString("D8");
            var v = CommonApis.GetVerifyCode();
            CommonApis.GetSmsCodeForRegister(mobile, v.Md5Key, HttpHelper.Get<string>("test/VerifyCode/Peek?Key=" + v.Md5Key));
            MemberApis.Register(new RegisterDto { Mobile = mobile, Password = "secret1", SmsCode = Ui.LastSmsCode(f, mobile) });
            var auth = MemberApis.Login(new LoginInput { Mobile = mobile, Password = "secret1" });
            Global.token = auth.AccessToken;
            Global.CurrentMember = MemberApis.GetMemberByUserId(auth.UserId);
        }

        static T Host<T>(T module) where T : Control
        {
            // The form is shown so that the module's controls get their window handles before the
            // test works with them.
            var form = new Form { Size = new Size(1000, 700) };
            form.Controls.Add(module);
            form.Show();
            return module;
        }

        /// <summary>
        /// Rows reads the list bound behind a DevExpress grid; Grid takes the grid field's first
        /// child control as a DataGridView, on which row counts, selection and cell edits are done.
        /// </summary>
        static List<ResultRow> Rows(object module, string grid) => (List<ResultRow>)Ui.Field<DevExpress.XtraGrid.GridControl>(module, grid).DataSource;
        static DataGridView Grid(object module, string grid) => (DataGridView)Ui.Field<Control>(module, grid).Controls[0];
        static void Type(object module, string box, string text) => Ui.Field<Control>(module, box).Text = text;
        /// <summary>
        /// The column is found by its header caption, so a caption that matches no column, or more
        /// than one, makes Single throw.
        /// </summary>
        static void Edit(DataGridView grid, int row, string caption, string value) => grid[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == caption).Index, row].Value = value;

        bool AskedPlugin(string number)
        {
            // Rebuilds the plug-in's cache path from the same template and takes an existing file
            // as a sign that the plug-in was asked; the html folder is under the application base
            // directory, not the temporary working directory.
            var md5 = CommonMethods.ToMd5(string.Format(url, CommonMethods.FormatNumber(number)));
            return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "html", md5.Substring(0, 2), md5 + ".html"));
        }

        static void SaveBatch(string remark, DateTime time, string pic, params string[] numbers)
        {
            // Seq runs 1, 2 and so on in the order of the numbers, and every result gets the same
            // picture URL, or none when pic is null.
            NumberRecordDAL.Save(new NumberRecord { Time = time, Remark = remark }, numbers.Select((n, i) => new NumberCheckResult { Seq = i + 1, OriginNumber = n, Number = n, Pic = pic }).ToList());
        }

        [Fact]
        public void Search_ServerThenPluginOnlyWhereServerHasNothing_SavedShownAndMemberRefreshed()
        {
            SignIn();
            var main = new frmMain();
            main.Show();
            var search = Ui.Field<SearchModule>(main, "searchModule1");
            Assert.True(search.IsInit && Ui.Field<RecordModule>(main, "recordModule1").IsInit);
            // With the number box empty, the search only shows this one message.
            Assert.Equal(new[] { "请输入配件编号，每行一个！" }, Ui.Answer(() => Ui.Click(search, "btn_search")));

            // The blank line is expected to be dropped, so lr-011279 gets Seq 2.
            Type(search, "txt_numbers", "04152 yzza1\r\n\r\nlr-011279\r\nNOPE12345");
            Type(search, "txt_remark", "第一批");
            Ui.Click(search, "btn_search");

            var rows = Rows(search, "gridControl1");
            // Seven rows: two from the server (From 1) for the first number, five from the plug-in
            // (From 0) for the second, and none for NOPE12345, which neither source knows.
            Assert.Equal(7, rows.Count);
            Assert.Equal(new[] { "04152-YZZA1", "0 986 452 041" }, rows.Where(r => r.Seq == 1 && r.From == 1).Select(r => r.Number));
            Assert.Equal(5, rows.Count(r => r.Seq == 2 && r.From == 0 && r.OriginNumber == "lr-011279"));
            // In the grid, the first row (from the server) and the last row (from the plug-in)
            // both show 225-pixel thumbnails.
            Assert.Equal(225, rows[0].Picture.Width);
            Assert.Equal(225, rows[6].Picture.Width);
            // The plug-in is asked only for numbers the server had nothing for, so the first
            // number leaves no cache file while the other two do.
            Assert.False(AskedPlugin("04152 yzza1"));
            Assert.True(AskedPlugin("lr-011279") && AskedPlugin("NOPE12345"));
            var record = NumberRecordDAL.Search(new NumberRecordSearch()).Single();
            Assert.Equal("第一批", record.Remark);
            // The batch is saved with its remark, and its results are stored in the same order as
            // the grid rows.
            Assert.Equal(rows.Select(r => r.Id), NumberCheckResultDAL.GetListByRecordId(record.Id).Select(r => r.Id));
            // Three of the five daily queries are used, one for each number searched.
            Assert.Contains("今日查询：3/5", Ui.Field<LabelControl>(main, "lbl_member").Text);
            // The member centre's query bar is read again when its tab is opened.
            var view = Ui.Field<MemberInfoView>(Ui.Field<MemberCenter>(main, "memberCenter1"), "memberInfoView1");
            Ui.Field<XtraTabControl>(main, "tabcontrol1").SelectedTabPage = Ui.Field<XtraTabPage>(main, "tab_member");
            Assert.Equal(3, Ui.Field<ProgressBarControl>(view, "pbc_querycount").Position);

            Ui.Click(search, "btn_pic");
            var pics = Application.OpenForms.Cast<Form>().Single(x => x.Text == "图片搜索：04152 yzza1").Controls[0].Controls.Cast<PictureEdit>();
            // The picture window is titled with the number as it was typed, and it shows the
            // 500-pixel large pictures rather than the grid's 225-pixel thumbnails.
            Assert.Equal(new[] { 500, 500, 500 }, pics.Select(p => p.Image.Width));
        }

        [Fact]
        public void Search_OffersLastSupplierPriceAndStopsAtTheDailyLimit()
        {
            SignIn();
            // A saved result for 04152-YZZA1 gives that number a supplier history, which the
            // search must offer for 04152yzza1, typed without a dash.
            NumberRecordDAL.Save(new NumberRecord { Time = DateTime.Now }, new List<NumberCheckResult> { new NumberCheckResult { OriginNumber = "04152-YZZA1", Supplier = "Acme", SupplierPrice = "33", CustomRemark = "ok" } });
            var search = Host(new SearchModule());
            Type(search, "txt_numbers", "04152yzza1\n17220-R6A-J00\n58101-2SA70\n06J 115 403 Q\n8K0 698 151 A\n0 986 452 041");

            // Six numbers exceed the five daily queries; the server's refusal comes out of the
            // click as an HttpErrorException whose message contains 上限.
            Assert.Contains("上限", Assert.Throws<HttpErrorException>(() => Ui.Field<Button>(search, "btn_search").PerformClick()).Message);

            // Even after the exception, the grid holds six rows and the saved batch all six
            // results; only Seq 1 carries the history, and the other rows have an empty supplier,
            // price and remark.
            var rows = Rows(search, "gridControl1");
            Assert.Equal(6, rows.Count);
            Assert.All(rows, r => Assert.Equal(r.Seq == 1 ? "Acme 33 ok" : "  ", $"{r.Supplier} {r.SupplierPrice} {r.CustomRemark}"));
            Assert.Equal(6, NumberCheckResultDAL.GetListByRecordId(rows[0].RecordId).Count);
        }

        [Fact]
        public void Records_ListedFilteredEditedAndDeleted()
        {
            SaveBatch("brake", DateTime.Now.AddDays(-3), null, "04465-33450", "90915-YZZE1");
            SaveBatch("filter", DateTime.Now, null, "90915-YZZE1");
            var records = Host(new RecordModule());
            // Init loads every batch and every result: two batches and three results.
            records.Init();
            var batches = Grid(records, "gridControl1");
            var results = Grid(records, "gridControl2");
            Func<(int, int)> counts = () => (batches.RowCount, results.RowCount);
            Assert.Equal((2, 3), counts());
            // In the results view, only the supplier, supplier price and custom remark columns can
            // be edited.
            Assert.Equal(new[] { "Supplier", "SupplierPrice", "CustomRemark" }, Ui.Field<GridView>(records, "gridView2").Columns.Where(c => c.OptionsColumn.AllowEdit).Select(c => c.FieldName));

            Type(records, "txt_remark", "brake");
            Ui.Click(records, "btn_search");
            Assert.Equal((1, 2), counts());
            Type(records, "txt_remark", "");
            // The begin date filters only while the picker is checked; unchecking it below removes
            // the filter again.
            var begin = Ui.Field<DateTimePicker>(records, "dtp_begin");
            begin.Value = DateTime.Today;
            begin.Checked = true;
            Ui.Click(records, "btn_search");
            Assert.Equal((1, 1), counts());
            begin.Checked = false;
            // The typed number is formatted before the search, so 90915 yzze1 finds the row in
            // both batches, and both batches are listed.
            Type(records, "txt_number", "90915 yzze1");
            Ui.Click(records, "btn_search");
            Assert.Equal((2, 2), counts());
            Type(records, "txt_number", "");

            // Choosing a batch shows its results; edits in the grids are saved as they are made.
            Ui.Click(records, "btn_search");
            // Handle 1 is the older brake batch, because batches are listed newest first.
            Ui.Field<GridView>(records, "gridView1").FocusedRowHandle = 1;
            Assert.Equal(new[] { "04465-33450", "90915-YZZE1" }, Rows(records, "gridControl2").Select(r => r.OriginNumber));
            Edit(results, 0, "供应商", "Acme Parts");
            Edit(results, 0, "供应商价格", "12.5");
            // Each edit must reach the database at once: the batch remark and the supplier price
            // are read straight back through the DAL.
            Edit(batches, 1, "备注", "brake pads");
            Assert.Equal("brake pads", NumberRecordDAL.Search(new NumberRecordSearch { Remark = "pads" }).Single().Remark);
            Assert.Equal("12.5", NumberCheckResultDAL.GetHisSupplierPrice("0446533450").SupplierPrice);
            Type(records, "txt_supplier", "acme");
            Ui.Click(records, "btn_search");
            Assert.Equal("04465-33450", Rows(records, "gridControl2").Single().OriginNumber);
            Type(records, "txt_supplier", "");

            Ui.Click(records, "btn_search");
            results.ClearSelection();
            // Two of the three results are selected and deleted together, which leaves one row in
            // the grid and one in the database.
            results.Rows[0].Selected = results.Rows[2].Selected = true;
            Ui.Click(records, "btn_deleteResult");
            Assert.Equal(1, results.RowCount);
            Assert.Single(NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch()));
            Ui.Field<GridView>(records, "gridView1").FocusedRowHandle = 0;
            Ui.Click(records, "btn_deleteRecord");
            Assert.Equal((1, 1), counts());
        }

        [Fact]
        public void Export_WritesTheVisibleColumnsWithPictures()
        {
            SaveBatch("export", DateTime.Now, f.Host + "pic/P1001/s-l225.jpg", "04152-YZZA1", "90915-YZZE1");
            var records = Host(new RecordModule());
            records.Init();
            var file = Path.Combine(dir, "out.xlsx");
            // Export takes the results view, the rows bound to it and the target file; the sheet's
            // columns and captions follow what the view shows.
            SearchModule.Export(Ui.Field<GridView>(records, "gridView2"), Rows(records, "gridControl2"), file);

            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.Single();
                var captions = Enumerable.Range(1, sheet.Dimension.End.Column).Select(c => sheet.Cells[1, c].Text).ToList();
                Assert.Equal(new[] { "批次时间", "批次备注", "序号", "搜索号码", "图片", "号码" }, captions.Take(6));
                Assert.Equal("export", sheet.Cells[2, 2].Text);
                Assert.Equal("90915-YZZE1", sheet.Cells[3, 6].Text);
                // EPPlus positions count from zero: rows 1 and 2 are the two data rows under the
                // header, and column 4 is the fifth column, 图片.
                Assert.Equal(new[] { (1, 4), (2, 4) }, sheet.Drawings.Cast<OfficeOpenXml.Drawing.ExcelPicture>().Select(p => (p.From.Row, p.From.Column)));
                // A row that holds a picture is expected to be 52 pixels high, converted at 0.75
                // point per pixel to 39 points.
                Assert.Equal(52 * 0.75, sheet.Row(2).Height);
            }
        }

        [Fact]
        public void ExcelHelper_SplitsSheetsPast65536RowsAndSizesPictures()
        {
            var excel = new ExcelHelper();
            // Rows count from zero: row 65535 is the last row of a 65536-row sheet, and row 65536
            // becomes the first row of sheet2.
            excel.WriteString(65535, 0, "last", 70, null);
            excel.WriteString(65536, 0, "next", 70, null);
            // A 200 x 100 image fitted into 300 x 50 keeps its 2:1 shape: the height limit gives
            // 50, so the width is 100, below the 300 limit. Empty bytes give null and add no
            // picture.
            Assert.Equal(Tuple.Create(100, 50), excel.InsertPicture(65537, 1, 300, 50, ImageHelper.ImageToByteArray(new Bitmap(200, 100))));
            Assert.Null(excel.InsertPicture(65538, 1, 300, 50, new byte[0]));
            var file = Path.Combine(dir, "split.xlsx");
            excel.SaveAs(file);

            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheets = package.Workbook.Worksheets;
                Assert.Equal(2, sheets.Count);
                Assert.Equal("last", sheets[1].Cells[65536, 1].Text);
                Assert.Equal(("sheet2", "next"), (sheets[2].Name, sheets[2].Cells[1, 1].Text));
                Assert.Single(sheets[2].Drawings);
                // Row 65537 is row 2 of sheet2; its 52-pixel height and the column's 102 pixels,
                // at 7 pixels per width unit, are each two pixels more than the 100 x 50 picture.
                Assert.Equal(52 * 0.75, sheets[2].Row(2).Height);
                Assert.Equal(102 / 7.0, sheets[2].Column(2).Width, 3);
            }
        }
    }
}
