/*
 * Maintains NumberIndex, which links a formatted part number to the result row and record it
 * belongs to. Add and the two deletes run on the caller's connection and transaction, while the
 * two lookups take a connection only.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Dratelor.AutoSearch.Winform.Core.Extensions;
using Dratelor.AutoSearch.Winform.Core.Models;
using Dapper;

namespace Dratelor.AutoSearch.Winform.Core.LocalData
{
    public class NumberIndexDAL
    {
        public static void Add(SQLiteConnection conn, System.Data.IDbTransaction transaction, IEnumerable<NumberIndex> numbers)
        {
            // Null or empty input runs no statement. Otherwise Dapper executes the insert once per
            // element, binding NumberIndex properties by name.
            if (numbers == null || numbers.Count() == 0) return;
            var sql = @"insert into NumberIndex(FormatNumber,ResultId,RecordId) 
values(@FormatNumber,@ResultId,@RecordId) ";

            conn.Execute(sql, numbers, transaction);
        }

        public static int GetFirstResultId(SQLiteConnection conn, string number)
        {
            // The highest Id is the newest entry, so the latest result for that exact number wins.
            var sql = @"select ResultId from NumberIndex where FormatNumber = @FormatNumber order by Id DESC  limit 1 ";

            return conn.ExecuteScalar<int>(sql, new { FormatNumber = number });
        }

        public static int[] GetResultIds(SQLiteConnection conn, string number)
        {
            if (number.IsNullOrEmpty())
                return null;

            var sql = @"select ResultId from NumberIndex ";

            // A '%' in the input switches to LIKE, e.g. 'AB%' finds every number starting with AB;
            // otherwise the match is exact. The returned ids can repeat when several index rows
            // point at one result.
            if (number.IndexOf("%") > -1)
                sql += " where FormatNumber like @FormatNumber";
            else
                sql += " where FormatNumber = @FormatNumber";

            var ls = conn.Query<int>(sql, new { FormatNumber = number }).AsList();


            if (ls == null) return null;

            return ls.ToArray();
        }

        public static void DeleteByRecordId(SQLiteConnection conn, System.Data.IDbTransaction transaction, int[] recordIds)
        {
            var sql = @"delete from NumberIndex where RecordId in @RecordIds";

            conn.Execute(sql, new { RecordIds = recordIds },transaction);
        }

        public static void DeleteByResultId(SQLiteConnection conn, System.Data.IDbTransaction transaction, int[] resultIds)
        {
            var sql = @"delete from NumberIndex where ResultId in @ResultIds";

            conn.Execute(sql, new { ResultIds = resultIds },transaction);
        }
    }
}
