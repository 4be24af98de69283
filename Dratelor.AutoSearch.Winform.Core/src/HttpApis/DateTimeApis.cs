/*
 * Reads the server's current time as a string and parses it with Convert.ToDateTime, which follows
 * the current culture's format rules.
 */
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using System;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis
{
    public class DateTimeApis
    {
        public static DateTime GetDateTime()
        {
            var str = HttpHelper.Get<string>("services/app/DateTime/GetNow");
            return Convert.ToDateTime(str);
        }

    }
}
