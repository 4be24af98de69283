/*
 * Stores part-number check results in the local SQLite table NumberResult and keeps NumberIndex in
 * step through NumberIndexDAL. Add and DeleteByRecordId work on a connection and transaction owned
 * by the caller, which lets NumberRecordDAL write or delete a record and its results atomically.
 * The other methods open their own connection from Global.DbConnString. Inserting a result also
 * inserts its index rows, deleting results also deletes theirs, and lookups by part number go
 * through the index to find result ids.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Dratelor.AutoSearch.Winform.Core.Extensions;
using Dapper;
using Dratelor.AutoSearch.Winform.Core.Models;

namespace Dratelor.AutoSearch.Winform.Core.LocalData
{
    public class NumberCheckResultDAL
    {
        /// <summary>
        /// Updates only the supplier, supplier price and custom remark, and leaves the other
        /// columns as stored. Returns the number of rows changed, 0 when no row has the item's Id.
        /// </summary>
        public static int Save(NumberCheckResult item)
        {
            int ret = 0;
            using (var conn = new SQLiteConnection(Global.DbConnString))
            {
                var sql = @"update NumberResult set Supplier = @Supplier,SupplierPrice=@SupplierPrice,CustomRemark=@CustomRemark where Id = @Id ";

                try
                {
                    conn.Open();
                    ret = conn.Execute(sql, new { Id = item.Id, Supplier = item.Supplier, SupplierPrice = item.SupplierPrice, CustomRemark = item.CustomRemark });

                }
                finally
                {
                    conn.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// Needs an open connection and an active transaction from the caller and never commits.
        /// The caller decides whether the result row and its index rows are kept.
        /// </summary>
        public static int Add(SQLiteConnection conn,System.Data.IDbTransaction transaction, NumberCheckResult item)
        {

            int ret = 0;

            var sql = @"insert into NumberResult(RecordId,Seq,OriginNumber,
[From],DataId,Pic,PartName,Factory,Number,RefNumber,
Price,Param,Remark,Make,Vehicle,BigPic,Supplier,SupplierPrice,CustomRemark)
values(@RecordId,@Seq,@OriginNumber,@From,@DataId,@Pic,@PartName,@Factory,@Number,@RefNumber,
@Price,@Param,@Remark,@Make,@Vehicle,@BigPic,@Supplier,@SupplierPrice,@CustomRemark); ";

            // Appending last_insert_rowid() lets one ExecuteScalar call both insert and return the
            // new id, which is the rowid of the insert just made on this connection.
            sql += "select last_insert_rowid() from NumberResult limit 1;";

            ret = conn.ExecuteScalar<int>(sql, new
            {
                RecordId = item.RecordId,
                Seq = item.Seq,
                OriginNumber = item.OriginNumber,
                From = item.From,
                DataId = item.DataId,
                Pic = item.Pic,
                PartName = item.PartName,
                Factory = item.Factory,
                Number = item.Number,
                RefNumber = item.RefNumber,
                Price = item.Price,
                Param = item.Param,
                Remark = item.Remark,
                Make = item.Make,
                Vehicle = item.Vehicle,
                BigPic = item.BigPic,
                Supplier = item.Supplier,
                SupplierPrice = item.SupplierPrice,
                CustomRemark = item.CustomRemark
            },transaction);

            // The id is written back before GetNumberIndexs is called, so that call runs on an
            // item that already carries its database id.
            item.Id = ret;

            var numbers = item.GetNumberIndexs();
            NumberIndexDAL.Add(conn, transaction, numbers);

            return ret;
        }

        /// <summary>
        /// Removes the given results and their index rows in one transaction, rolling back and
        /// rethrowing on failure. The count returned covers NumberResult rows only.
        /// </summary>
        public static int Delete(int[] ids)
        {
            int ret = 0;
            using (var conn = new SQLiteConnection(Global.DbConnString))
            {
                // Dapper expands 'in @Ids' to one parameter per array element, e.g. {3, 7} becomes
                // (@Ids1,@Ids2).
                var sql = @"delete from NumberResult where Id in @Ids ";



                conn.Open();
                var tran = conn.BeginTransaction();
                try
                {
                    ret = conn.Execute(sql, new { Ids = ids },tran);

                    NumberIndexDAL.DeleteByResultId(conn, tran, ids);

                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    throw ex;
                }
                finally
                {
                    conn.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// Inside the caller's transaction, deletes every result of the given records, then the
        /// index rows with the same record ids.
        /// </summary>
        public static void DeleteByRecordId(SQLiteConnection conn,System.Data.IDbTransaction transaction, int[] recordIds)
        {
            var sql = @"delete from NumberResult where RecordId in @RecordIds ";

            conn.Execute(sql, new { RecordIds = recordIds },transaction);

            NumberIndexDAL.DeleteByRecordId(conn, transaction, recordIds);            
        }

        /// <summary>
        /// 获取记录数据
        /// </summary>
        /// <param name="recordId"></param>
        /// <returns></returns>
        public static List<NumberCheckResultView> GetListByRecordId(int recordId)
        {
            List<NumberCheckResultView> ret = null;

            var sql = $@"select * from NumberResult where RecordId=@RecordId";

            using (var conn = new SQLiteConnection(Global.DbConnString))
            {
                conn.Open();

                try
                {
                    ret = conn.Query<NumberCheckResultView>(sql, new { RecordId = recordId }).AsList();
                }
                finally
                {
                    conn.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the supplier, price and remark of the newest result whose index entry matches
        /// the number exactly, or null when the index has no match. The number is compared as
        /// passed in.
        /// </summary>
        public static SupplierPriceInfo GetHisSupplierPrice(string number)
        {
            SupplierPriceInfo ret = null;

            var sql = $@"select Supplier,SupplierPrice,CustomRemark from NumberResult where Id = @Id ";

            using (var conn = new SQLiteConnection(Global.DbConnString))
            {
                var id = NumberIndexDAL.GetFirstResultId(conn, number);

                // Dapper's ExecuteScalar<int> gives 0 when no row comes back, and 0 is read here
                // as no history.
                if (id == 0) return ret;

                try
                {
                    conn.Open();

                    ret = conn.QueryFirstOrDefault<SupplierPriceInfo>(sql, new { Id = id });
                }
                finally
                {
                    conn.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// 搜索及列表
        /// </summary>
        /// <returns></returns>
        public static List<NumberCheckResultView> GetListBySearch(NumberCheckResultSearch search)
        {

            // The left join keeps results whose record row is missing, with null Time and Remark2.
            // Remark2 renames the record's remark so it does not clash with the result's own
            // Remark.
            var sql = $@"select  t1.*,t2.Time,t2.Remark as 'Remark2'  from  NumberResult t1
left join NumberRecords t2 on t2.Id = t1.RecordId";

            List<NumberCheckResultView> ret = null;

            if (search != null)
            {

                sql += $" where 1=1";



                if (!search.Remark2.IsNullOrEmpty())
                {
                    sql += $" and t2.Remark like @Remark2";
                    // The caller's search object is changed in place. Text filters are wrapped in
                    // % for substring matching, e.g. 'abc' becomes '%abc%'.
                    search.Remark2 = string.Format("%{0}%", search.Remark2);

                }

                // A year of 1000 or earlier, as in an unset DateTime, means no bound. Begin is cut
                // to midnight of its day.
                if (search.Begin.Year > 1000)
                {
                    sql += $" and t2.Time > @Begin";
                    search.Begin = search.Begin.Date;
                }

                if (search.End.Year > 1000)
                {
                    sql += $" and t2.Time < @End";                    
                    // End moves to the next midnight so that '<' admits its whole day, e.g. an End
                    // at 15:00 still includes entries at 23:59 that day.
                    search.End = search.End.Date.AddDays(1);
                }

                if (!search.Number.IsNullOrEmpty())
                {
                    sql += $" and t1.Id in @Ids";

                }

                if (!search.Supplier.IsNullOrEmpty())
                {
                    sql += $" and t1.Supplier like @Supplier";
                    search.Supplier = string.Format("%{0}%", search.Supplier);

                }
            }

            using (var conn = new SQLiteConnection(Global.DbConnString))
            {

                // Turns the number filter into result ids, exact or LIKE as
                // NumberIndexDAL.GetResultIds decides. Without a number it returns null, and no
                // clause then references Ids.
                int[] ids = NumberIndexDAL.GetResultIds(conn, search?.Number);

                try
                {
                    conn.Open();
                    ret = conn.Query<NumberCheckResultView>(sql, new { Remark2 = search?.Remark2, Begin = search?.Begin, End = search?.End, Supplier = search?.Supplier, Ids = ids }).AsList();
                }
                finally
                {
                    conn.Close();
                }
            }

            return ret;
        }
    }
}
