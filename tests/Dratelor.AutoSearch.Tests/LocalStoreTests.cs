/*
 * Tests the local record store, in which a batch (NumberRecord) owns numbered result rows
 * (NumberCheckResult). Each test gets its own empty database: the constructor moves the process
 * working directory to a new temporary folder before it creates main.db, and Dispose moves it
 * back. The working directory is shared by the whole process, so the class belongs to the
 * CurrentDirectory collection, whose tests xUnit runs one at a time, together with
 * MainWindowTests. Batches are written through SaveBatch and then read back by the search, update
 * and delete calls under test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.LocalData;
using Dratelor.AutoSearch.Winform.Core.Models;
using Xunit;

namespace Dratelor.AutoSearch.Tests
{
    /// <summary>
    /// The local store in a fresh Data/main.db under a temporary working folder.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class LocalStoreTests : IDisposable
    {
        private readonly string oldDirectory = Environment.CurrentDirectory;

        public LocalStoreTests()
        {
            // A GUID-named folder for each test instance keeps tests from sharing a database.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            // This must follow the directory change, because the database is created under the
            // working directory.
            SqliteDapper.CreateDBFile("main.db");
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDirectory;
        }

        /// <summary>
        /// Numbers get Seq 1, 2 and so on in order, and a RefNumber made of the number, -R, X and
        /// the index; for example, 90915-YZZE1 at index 1 gets 90915-YZZE1-R, X1. Save is expected
        /// to write the new batch id into the items, and the id is returned from the first item, so
        /// at least one number is required.
        /// </summary>
        private static int SaveBatch(string remark, DateTime time, params string[] numbers)
        {
            var items = numbers.Select((n, i) => new NumberCheckResult { Seq = i + 1, OriginNumber = n, Number = n, RefNumber = n + "-R, X" + i, PartName = "part " + n }).ToList();
            NumberRecordDAL.Save(new NumberRecord { Time = time, Remark = remark }, items);
            return items[0].RecordId;
        }

        [Fact]
        public void BatchIsSavedWithResultsAndFoundByRemarkAndDates()
        {
            var first = SaveBatch("brake pads", DateTime.Now.AddDays(-3), "04465-33450", "90915-YZZE1");
            SaveBatch("filters", DateTime.Now, "90915-YZZE1");
            // A batch without results is saved as well, but the searches below count only two
            // batches, so empty batches are expected to be left out.
            NumberRecordDAL.Save(new NumberRecord { Time = DateTime.Now, Remark = "empty" }, new List<NumberCheckResult>());

            // The list is newest first: filters, saved now, comes before brake pads, saved three
            // days ago. A null search behaves like an empty one.
            Assert.Equal(new[] { "filters", "brake pads" }, NumberRecordDAL.Search(new NumberRecordSearch()).Select(t => t.Remark));
            Assert.Equal(2, NumberRecordDAL.Search(null).Count);
            Assert.Equal(first, NumberRecordDAL.Search(new NumberRecordSearch { Remark = "brake" }).Single().Id);
            // Begin set to today keeps only today's batch, and End set to yesterday keeps only the
            // three-day-old one.
            Assert.Equal("filters", NumberRecordDAL.Search(new NumberRecordSearch { Begin = DateTime.Today }).Single().Remark);
            Assert.Equal("brake pads", NumberRecordDAL.Search(new NumberRecordSearch { End = DateTime.Today.AddDays(-1) }).Single().Remark);

            var results = NumberCheckResultDAL.GetListByRecordId(first);
            Assert.Equal(new[] { "04465-33450", "90915-YZZE1" }, results.OrderBy(t => t.Seq).Select(t => t.OriginNumber));

            // Update gets only the Id and a new Remark, and the batch must then be found under
            // that remark.
            NumberRecordDAL.Update(new NumberRecord { Id = first, Remark = "pads" });
            Assert.Equal(first, NumberRecordDAL.Search(new NumberRecordSearch { Remark = "pads" }).Single().Id);
        }

        [Fact]
        public void ResultsAreFoundAcrossBatchesByNumberSupplierRemarkAndDates()
        {
            SaveBatch("old", DateTime.Now.AddDays(-10), "04465-33450");
            SaveBatch("new", DateTime.Now, "04465-33450", "90915-YZZE1");

            // Formatted number, a reference number, and a LIKE pattern.
            Assert.Equal(2, NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch { Number = CommonMethods.FormatNumber("04465 33450") }).Count);
            // No saved number contains 90915YZZE1R, so the match is expected to come through the
            // reference number 90915-YZZE1-R, X1, which exists only in the new batch.
            Assert.Equal("90915-YZZE1", NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch { Number = "90915YZZE1R" }).Single().OriginNumber);
            // A number containing % is used as a LIKE pattern and matches 04465-33450 in both
            // batches.
            Assert.Equal(2, NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch { Number = "%3345%" }).Count);
            Assert.Empty(NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch { Number = "NOSUCH" }));
            Assert.Equal(3, NumberCheckResultDAL.GetListBySearch(null).Count);

            // Remark2 carries the batch's remark on each result. Begin and End are both today and
            // still keep a batch saved now, so End is expected to cover the whole day.
            var recent = NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch { Remark2 = "new", Begin = DateTime.Today, End = DateTime.Today });
            Assert.Equal(2, recent.Count);
            Assert.All(recent, t => Assert.Equal("new", t.Remark2));

            var item = recent.First(t => t.OriginNumber == "04465-33450");
            item.Supplier = "Acme Parts";
            item.SupplierPrice = "12.50";
            item.CustomRemark = "in stock";
            // Save updates the existing row and returns 1 for the one row changed; the supplier
            // search then matches acme against Acme Parts regardless of case.
            Assert.Equal(1, NumberCheckResultDAL.Save(item));
            Assert.Equal(item.Id, NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch { Supplier = "acme" }).Single().Id);
        }

        [Fact]
        public void LastSupplierPriceIsOfferedForANumber()
        {
            SaveBatch("a", DateTime.Now, "04465-33450");
            var older = NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch()).Single();
            older.SupplierPrice = "10";
            NumberCheckResultDAL.Save(older);
            SaveBatch("b", DateTime.Now, "04465-33450");
            var newer = NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch { Remark2 = "b" }).Single();
            newer.SupplierPrice = "11";
            newer.Supplier = "Acme";
            NumberCheckResultDAL.Save(newer);

            // Both batches are saved almost at the same moment, and the price and supplier of the
            // row saved later must be returned; the number is given without its dash.
            var price = NumberCheckResultDAL.GetHisSupplierPrice("0446533450");
            Assert.Equal("11", price.SupplierPrice);
            Assert.Equal("Acme", price.Supplier);
            Assert.Null(NumberCheckResultDAL.GetHisSupplierPrice("UNKNOWN"));
        }

        [Fact]
        public void DeletingResultsAndBatchesRemovesTheirIndexRows()
        {
            var first = SaveBatch("a", DateTime.Now, "04465-33450", "90915-YZZE1");
            var second = SaveBatch("b", DateTime.Now, "04465-33450");
            var ids = NumberCheckResultDAL.GetListByRecordId(first).Where(t => t.OriginNumber == "04465-33450").Select(t => t.Id).ToArray();

            // Only one id is passed, the 04465-33450 row of the first batch, so one row is deleted
            // and the second batch's copy is the only match left.
            Assert.Equal(1, NumberCheckResultDAL.Delete(ids));
            Assert.Single(NumberCheckResultDAL.GetListBySearch(new NumberCheckResultSearch { Number = "0446533450" }));

            // Deleting batch b returns 1 and must remove its result rows too; batch a keeps its
            // 90915-YZZE1 row, so one batch is still listed.
            Assert.Equal(1, NumberRecordDAL.Delete(second));
            Assert.Empty(NumberCheckResultDAL.GetListByRecordId(second));
            Assert.Null(NumberCheckResultDAL.GetHisSupplierPrice("0446533450"));
            Assert.Single(NumberRecordDAL.Search(new NumberRecordSearch()));
        }
    }
}
