namespace Dratelor.AutoSearch.Winform.Core.HttpApis.Models
{
    /// <summary>
    /// 登录信息
    /// </summary>
    public class AuthenticateResult
    {
        /// <summary>
        /// json格式的token信息，未加密
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// json格式的token，已加密
        /// </summary>
        public string EncryptedAccessToken { get; set; }

        /// <summary>
        /// 有效时长（秒）
        /// </summary>
        public int ExpireInSeconds { get; set; }

        /// <summary>
        /// 登录用户Id
        /// </summary>
        public long UserId { get; set; }
    }
}
