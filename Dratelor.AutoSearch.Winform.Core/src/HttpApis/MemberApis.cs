/*
 * Member account calls: login, registration, member lookup by user id, the list of membership
 * levels and password reset. Login, registration and reset post their input objects as request
 * bodies, while the lookups are GETs, and every call blocks until HttpHelper returns.
 */
using Dratelor.AutoSearch.Winform.Core.Common;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Dto;
using Dratelor.AutoSearch.Winform.Core.HttpApis.Models;
using System.Collections.Generic;

namespace Dratelor.AutoSearch.Winform.Core.HttpApis
{
    /// <summary>
    /// 会员接口
    /// </summary>
    public class MemberApis
    {
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static AuthenticateResult Login(LoginInput input)
        {
            // Returns the token pair, its lifetime in seconds and the user id; nothing is stored
            // by this method.
            return HttpHelper.Post<AuthenticateResult>("TokenAuth/MemberAuthenticate", input);
        }

        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static MemberInfo Register(RegisterDto input)
        {
            return HttpHelper.Post<MemberInfo>("services/app/Member/AddMember", input);
        }

        /// <summary>
        /// 通过userid获取会员信息
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static MemberInfo GetMemberByUserId(long userId)
        {
            return HttpHelper.Get<MemberInfo>($"services/app/Member/GetMemberByUserId?UserId={userId}");
        }

        /// <summary>
        /// 获取所有等级
        /// </summary>
        /// <returns></returns>
        public static List<MemberLevel> GetLevels()
        {
            return HttpHelper.Get<List<MemberLevel>>("services/app/Member/GetGetMemberLevels");
        }


        /// <summary>
        /// 忘记密码，修改密码，并保存到指定手机
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool ForgetPassword(ForgetPasswordInput input)
        {
            // The answer is read as text and converted with Convert.ToBoolean, which accepts only
            // "True" or "False" in any letter case. Any other text throws FormatException, and a
            // null answer gives false.
            return System.Convert.ToBoolean(HttpHelper.Post<string>("services/app/Member/ForgetPassword", input));
        }
    }
}
