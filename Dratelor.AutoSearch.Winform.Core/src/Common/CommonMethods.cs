using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Dratelor.AutoSearch.Winform.Core.Common
{
    public class CommonMethods
    {
        /// <summary>
        /// 号码的统一格式：只留字母和数字，字母大写
        /// </summary>
        public static string FormatNumber(string number)
        {
            if (number == null)
            {
                return null;
            }
            return new string(number.Where(c => (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z')).ToArray()).ToUpper();
        }

        public static string ToMd5(string str)
        {
            using (var md5 = MD5.Create())
            {
                var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
                return string.Concat(bytes.Select(b => b.ToString("x2")));
            }
        }
    }
}
