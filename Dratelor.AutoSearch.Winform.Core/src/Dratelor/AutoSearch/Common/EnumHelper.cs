/*
 * Maps each enum member's integer value to the text of its Description attribute. Members without
 * one are left out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dratelor.AutoSearch.Common
{
    /// <summary>
    /// 枚举帮助类
    /// </summary>
    public class EnumHelper
    {
        /// <summary>
        /// 获取枚举成员值和描述 Dictionary
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Dictionary<int, string> GetEnumValues(Type type)
        {
            Dictionary<int, string> dic = new Dictionary<int, string>();
            foreach (var i in Enum.GetValues(type))
            {
                // The unboxing cast throws for enums whose underlying type is not int.
                var value = (int)i;
                var memInfo = type.GetMember(i.ToString()).FirstOrDefault();
                if (memInfo != null)
                {
                    var objs = memInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (objs != null && objs.Length > 0)
                    {
                        string text = ((DescriptionAttribute)objs[0]).Description;
                        // Members that share one value appear twice in GetValues and resolve to
                        // the same name, so Add throws on the second one.
                        dic.Add(value, text);
                    }
                }
            }
            return dic;
        }
    }
}
