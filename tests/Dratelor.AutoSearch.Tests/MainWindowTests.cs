// The main window's number search, search records and Excel export, driven through its modules' buttons and grids against the server stand-in.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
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
    [Collection("CurrentDirectory")]
    public class MainWindowTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture f;
        readonly string oldDirectory = Environment.CurrentDirectory, dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly string url;
        readonly List<Form> forms = new List<Form>();

        public MainWindowTests(ServerFixture f)
        {
            this.f = f;
            Global.ApiHost = f.Host;
            Global.mainForm = null;
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            SqliteDapper.CreateDBFile("main.db");
            Assert.NotNull(CoreTests.NetDataPlugin);
            url = f.Host + "sch/i.html?_nkw={0}&_sacat=6000";
            typeof(EbayNetDataDownload).GetField("url", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(EbayNetDataDownload.instance, url);
        }

        public void Dispose()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            Global.mainForm = null;
            Environment.CurrentDirectory = oldDirectory;
        }

        void SignIn()
        {
            var mobile = "137" + new Random().Next(100000000).ToString("D8");
            var v = CommonApis.GetVerifyCode();
            CommonApis.GetSmsCodeForRegister(mobile, v.Md5Key, HttpHelper.Get<string>("test/VerifyCode/Peek?Key=" + v.Md5Key));
            var sms = File.ReadAllLines(Path.Combine(f.State, "sms.txt")).Last(x => x.StartsWith(mobile + " ")).Split(' ')[1];
            MemberApis.Register(new RegisterDto { Mobile = mobile, Password = "secret1", SmsCode = sms });
            var auth = MemberApis.Login(new LoginInput { Mobile = mobile, Password = "secret1" });
            Global.token = auth.AccessToken;
            Global.CurrentMember = MemberApis.GetMemberByUserId(auth.UserId);
        }

        static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();
        static DataGridView Grid(Control parent, string name) => (DataGridView)Find<GridControl>(parent, name).Controls[0];
        static GridView View(Control parent, string name) => (GridView)Find<GridControl>(parent, name).MainView;
        static List<ResultRow> Rows(Control parent, string name) => (List<ResultRow>)Find<GridControl>(parent, name).DataSource;
        static void Click(Control parent, string name) => Find<SimpleButton>(parent, name).PerformClick();
        static void Edit(DataGridView grid, int row, string caption, string value) => grid[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == caption).Index, row].Value = value;

        T Host<T>(T module) where T : Control
        {
            var form = new Form { Size = new Size(1000, 700) };
            module.Dock = DockStyle.Fill;
            form.Controls.Add(module);
            form.Show();
            return module;
        }

        bool CachedByPlugin(string number)
        {
            var md5 = CommonMethods.ToMd5(string.Format(url, CommonMethods.FormatNumber(number)));
            return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "html", md5.Substring(0, 2), md5 + ".html"));
        }

        static int SaveBatch(string remark, DateTime time, string pic, params string[] numbers)
        {
            var items = numbers.Select((n, i) => new NumberCheckResult { Seq = i + 1, OriginNumber = n, Number = n, PartName = "part " + n, Pic = pic }).ToList();
            NumberRecordDAL.Save(new NumberRecord { Time = time, Remark = remark }, items);
            return items[0].RecordId;
        }

        [Fact]
        public void SearchInMainWindow_ServerThenPlugin_SavedShownAndMemberRefreshed()
        {
            SignIn();
            var main = new frmMain();
            main.Show();
            var search = Find<SearchModule>(main, "searchModule1");
            Assert.True(search.IsInit && Find<RecordModule>(main, "recordModule1").IsInit);

            // An empty input only tells the user (a modal message, closed here) and saves nothing.
            var timer = new Timer { Interval = 300, Enabled = true };
            var shown = false;
            timer.Tick += (s, e) => { var box = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal); if (box != null) { shown = true; timer.Stop(); box.Close(); } };
            Click(search, "btn_search");
            Assert.True(shown);

            Find<TextEdit>(search, "txt_numbers").Text = "04152 yzza1\r\n\r\nlr-011279\r\nNOPE12345";
            Find<TextEdit>(search, "txt_remark").Text = "第一批";
            Click(search, "btn_search");

            var rows = Rows(search, "gridControl1");
            Assert.Equal(new[] { "04152-YZZA1", "0 986 452 041" }, rows.Where(r => r.Seq == 1).Select(r => r.Number));
            Assert.All(rows.Where(r => r.Seq == 1), r => Assert.Equal(1, r.From));
            Assert.Equal(5, rows.Count(r => r.Seq == 2 && r.From == 0 && r.OriginNumber == "lr-011279"));
            Assert.Equal(7, rows.Count);
            Assert.Equal(225, rows[0].Picture.Width);
            Assert.Equal(225, rows[2].Picture.Width);
            // The plug-in is asked (and caches the page) only for numbers the server has nothing for.
            Assert.False(CachedByPlugin("04152 yzza1"));
            Assert.True(CachedByPlugin("lr-011279") && CachedByPlugin("NOPE12345"));

            var record = NumberRecordDAL.Search(new NumberRecordSearch()).Single();
            Assert.Equal("第一批", record.Remark);
            Assert.Equal(rows.Select(r => r.Id), NumberCheckResultDAL.GetListByRecordId(record.Id).Select(r => r.Id));
            Assert.Contains("今日查询：3/5", Find<LabelControl>(main, "lbl_member").Text);

            Click(search, "btn_pic");
            var pics = Application.OpenForms.Cast<Form>().Single(x => x.Text == "图片搜索：04152 yzza1").Controls[0].Controls.Cast<PictureEdit>();
            Assert.Equal(new[] { 500, 500, 500 }, pics.Select(p => p.Image.Width));
        }

        [Fact]
        public void SearchModule_OffersLastSupplierPriceAndStopsAtDailyLimit()
        {
            SignIn();
            NumberRecordDAL.Save(new NumberRecord { Time = DateTime.Now, Remark = "old" }, new List<NumberCheckResult> { new NumberCheckResult { OriginNumber = "04152-YZZA1", Supplier = "Acme", SupplierPrice = "33", CustomRemark = "ok" } });
            var search = Host(new SearchModule());
            Find<TextEdit>(search, "txt_numbers").Text = "04152yzza1\n17220-R6A-J00\n58101-2SA70\n06J 115 403 Q\n8K0 698 151 A\n0 986 452 041";

            Assert.Contains("上限", Assert.Throws<HttpErrorException>(() => Click(search, "btn_search")).Message);

            var rows = Rows(search, "gridControl1");
            Assert.Equal(6, rows.Count);
            Assert.All(rows.Where(r => r.Seq == 1), r => Assert.Equal(("Acme", "33", "ok"), (r.Supplier, r.SupplierPrice, r.CustomRemark)));
            Assert.All(rows.Where(r => r.Seq > 1), r => Assert.Null(r.SupplierPrice));
            Assert.Equal(6, NumberCheckResultDAL.GetListByRecordId(NumberRecordDAL.Search(new NumberRecordSearch()).First().Id).Count);
        }

        [Fact]
        public void RecordModule_ListsFiltersEditsAndDeletes()
        {
            SaveBatch("brake", DateTime.Now.AddDays(-3), null, "04465-33450", "90915-YZZE1");
            SaveBatch("filter", DateTime.Now, null, "90915-YZZE1");
            var records = Host(new RecordModule());
            records.Init();
            var batches = Grid(records, "gridControl1");
            var results = Grid(records, "gridControl2");
            Assert.Equal(2, batches.RowCount);
            Assert.Equal(3, results.RowCount);
            Assert.Equal(new[] { "Supplier", "SupplierPrice", "CustomRemark" }, View(records, "gridControl2").Columns.Where(c => c.OptionsColumn.AllowEdit).Select(c => c.FieldName));

            Find<TextEdit>(records, "txt_remark").Text = "brake";
            Click(records, "btn_search");
            Assert.Equal((1, 2), (batches.RowCount, results.RowCount));
            Find<TextEdit>(records, "txt_remark").Text = "";
            var begin = Find<DateTimePicker>(records, "dtp_begin");
            begin.Value = DateTime.Today;
            begin.Checked = true;
            Click(records, "btn_search");
            Assert.Equal((1, 1), (batches.RowCount, results.RowCount));
            begin.Checked = false;
            Find<TextEdit>(records, "txt_number").Text = "90915 yzze1";
            Click(records, "btn_search");
            Assert.Equal((2, 2), (batches.RowCount, results.RowCount));
            Find<TextEdit>(records, "txt_number").Text = "";

            // Choosing a batch shows its results; edits are saved as they are made.
            Click(records, "btn_search");
            View(records, "gridControl1").FocusedRowHandle = 1;
            Assert.Equal(new[] { "04465-33450", "90915-YZZE1" }, Rows(records, "gridControl2").Select(r => r.OriginNumber));
            Edit(results, 1, "供应商", "Acme Parts");
            Edit(results, 1, "供应商价格", "12.5");
            var dbg = NumberCheckResultDAL.GetListByRecordId(Rows(records, "gridControl2")[1].RecordId);
            Assert.Equal("DBG", "DBG " + string.Join(";", dbg.Select(r => r.Id + ":" + r.Supplier + ":" + r.SupplierPrice)) + " obj " + Rows(records, "gridControl2")[1].Id);
            Edit(batches, 1, "备注", "brake pads");
            Assert.Equal("brake pads", NumberRecordDAL.Search(new NumberRecordSearch { Remark = "pads" }).Single().Remark);
            Find<TextEdit>(records, "txt_supplier").Text = "acme";
            Click(records, "btn_search");
            Assert.Equal("12.5", Rows(records, "gridControl2").Single().SupplierPrice);
            Assert.Equal("12.5", NumberCheckResultDAL.GetHisSupplierPrice("90915YZZE1").SupplierPrice);
            Find<TextEdit>(records, "txt_supplier").Text = "";

            Click(records, "btn_search");
            results.ClearSelection();
            results.Rows[0].Selected = results.Rows[2].Selected = true;
            Click(records, "btn_deleteResult");
            Assert.Equal(1, results.RowCount);
            Assert.Single(NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch()));
            View(records, "gridControl1").FocusedRowHandle = 0;
            Click(records, "btn_deleteRecord");
            Assert.Equal((1, 1), (batches.RowCount, results.RowCount));
        }

        [Fact]
        public void Export_WritesVisibleColumnsValuesAndPictures()
        {
            SaveBatch("export", DateTime.Now, f.Host + "pic/P1001/s-l225.jpg", "04152-YZZA1", "90915-YZZE1");
            var records = Host(new RecordModule());
            records.Init();
            var file = Path.Combine(dir, "out.xlsx");
            SearchModule.Export(View(records, "gridControl2"), Rows(records, "gridControl2"), file);

            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.Single();
                var captions = Enumerable.Range(1, sheet.Dimension.End.Column).Select(c => sheet.Cells[1, c].Text).ToList();
                Assert.Equal(new[] { "批次时间", "批次备注", "序号", "搜索号码", "图片", "号码", "名称" }, captions.Take(7));
                Assert.Equal("export", sheet.Cells[2, 2].Text);
                Assert.Equal("90915-YZZE1", sheet.Cells[3, captions.IndexOf("号码") + 1].Text);
                Assert.Equal(2, sheet.Drawings.Count);
                var pic = (OfficeOpenXml.Drawing.ExcelPicture)sheet.Drawings[0];
                Assert.Equal((1, 4), (pic.From.Row, pic.From.Column));
                Assert.Equal(52 * 0.75, sheet.Row(2).Height);
            }
        }

        [Fact]
        public void ExcelHelper_SplitsSheetsPast65536RowsAndSizesPictures()
        {
            var excel = new ExcelHelper();
            excel.WriteString(65535, 0, "last", 70, null);
            excel.WriteString(65536, 0, "next", 70, null);
            byte[] png;
            using (var ms = new MemoryStream())
            {
                new Bitmap(200, 100).Save(ms, ImageFormat.Png);
                png = ms.ToArray();
            }
            Assert.Equal(Tuple.Create(100, 50), excel.InsertPicture(65537, 1, 300, 50, png));
            Assert.Null(excel.InsertPicture(65538, 1, 300, 50, new byte[0]));
            var file = Path.Combine(dir, "split.xlsx");
            excel.SaveAs(file);

            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheets = package.Workbook.Worksheets;
                Assert.Equal(2, sheets.Count);
                Assert.Equal("last", sheets[1].Cells[65536, 1].Text);
                Assert.Equal("next", sheets[2].Cells[1, 1].Text);
                Assert.Equal("sheet2", sheets[2].Name);
                Assert.Single(sheets[2].Drawings);
                Assert.Equal(52 * 0.75, sheets[2].Row(2).Height);
                Assert.Equal(102 / 7.0, sheets[2].Column(2).Width, 3);
            }
        }
    }
}
