/*
 * Manages search records in NumberRecords, each of which owns a set of NumberResult rows. Save
 * writes a record and all its results in one transaction. Delete removes a record, its results and
 * their index rows the same way, and both do this through NumberCheckResultDAL on a shared
 * connection. Update and Search touch only the record table.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Dratelor.AutoSearch.Winform.Core.Extensions;
using Dratelor.AutoSearch.Winform.Core.Models;

namespace Dratelor.AutoSearch.Winform.Core.LocalData
{
    public class NumberRecordDAL
    {
        public static void Save(NumberRecord record, List<NumberCheckResult> items)
        {
            // With no results nothing is written, not even the record row.
            if (items == null || items.Count == 0) return;

            using (var conn = new SQLiteConnection(Global.DbConnString))
            {
                var sql = @"insert into NumberRecords(Time,Remark) values(@Time,@Remark); ";

                // As in NumberCheckResultDAL.Add, last_insert_rowid() returns the id just assigned
                // within the same call.
                sql += "select last_insert_rowid() from NumberRecords limit 1;";



                conn.Open();

                var tran = conn.BeginTransaction();

                try
                {
                    var recordId = conn.ExecuteScalar<int>(sql, new { Time = record.Time, Remark = record.Remark });


                    foreach (var item in items)
                    {
                        // Each item is tagged with the new record id before it is inserted. The
                        // caller's items are modified this way, and Add also sets their Id.
                        item.RecordId = recordId;

                        //第一条记录列表
                        NumberCheckResultDAL.Add(conn, tran, item);

                    }

                    tran.Commit();

                }
                catch (Exception ex)
                {
                    // Rolling back drops the record and any results already inserted, and then the
                    // exception propagates.
                    tran.Rollback();
                    throw ex;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Only the remark can be edited. Returns the number of rows changed, 0 for an unknown id.
        /// </summary>
        public static int Update(NumberRecord item)
        {
            int ret = 0;

            using (var conn = new SQLiteConnection(Global.DbConnString))
            {
                conn.Open();

                var sql = @"update  NumberRecords set Remark = @Remark where Id = @Id ";

                try
                {
                    ret = conn.Execute(sql, new { Id = item.Id, Remark = item.Remark });
                }
                finally
                {
                    conn.Close();
                }
            }

            return ret;
        }

        public static int Delete(int id)
        {
            int ret = 0;
            using (var conn = new SQLiteConnection(Global.DbConnString))
            {
                var sql = @"delete from NumberRecords where Id = @id ";

                conn.Open();

                var tran = conn.BeginTransaction();

                try
                {
                    ret = conn.Execute(sql, new { id = id });

                    // The deleted record's results and their index rows are removed inside the
                    // same transaction.
                    NumberCheckResultDAL.DeleteByRecordId(conn, tran, new[] { id });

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
        /// 搜索记录
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        public static List<NumberRecord> Search(NumberRecordSearch search)
        {

            List<NumberRecord> ret = null;
            var sql = $@"select * from NumberRecords ";

            if (search != null)
            {
                // 'where 1 = 1' lets each optional filter below append ' and ...'.
                sql += " where 1 = 1 ";

                if (!search.Remark.IsNullOrEmpty())
                {
                    sql += $" and Remark like @Remark";
                    // Remark is wrapped for substring matching, and Begin and End are adjusted,
                    // all in the caller's search object itself. A year of 1000 or earlier means no
                    // bound, Begin is cut to midnight, and End moves to the following midnight so
                    // its whole day counts.
                    search.Remark = string.Format("%{0}%", search.Remark);
                }

                if (search.Begin.Year > 1000)
                {
                    sql += $" and Time > @Begin";
                    search.Begin = search.Begin.Date;
                }

                if (search.End.Year > 1000)
                {
                    sql += $" and Time < @End";
                    search.End = search.End.Date.AddDays(1);
                }
            }

            using (var conn = new SQLiteConnection(Global.DbConnString))
            {
                try
                {
                    conn.Open();

                    // Newest records come first, by descending Id.
                    sql +=  " order by Id desc ";

                    ret = conn.Query<NumberRecord>(sql, new { Remark = search?.Remark, Begin = search?.Begin, End = search?.End }).AsList();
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
