namespace Dratelor.AutoSearch.Winform.Core.HttpApis.Models
{
    /// <summary>
    /// 图片验证码，Image 为 data:image/jpeg;base64, 开头的图片
    /// </summary>
    public class VerifyCodeResult
    {
        public string Image { get; set; }

        public string Md5Key { get; set; }
    }

    /// <summary>
    /// 短信验证码发送结果，成功时 State 为 ok
    /// </summary>
    public class SmsCodeModel
    {
        public string State { get; set; }
    }

    /// <summary>
    /// Crc32 is a long, which holds every unsigned 32-bit value up to 4294967295 without going
    /// negative.
    /// </summary>
    public class FileInfoModel
    {
        public bool IsExist { get; set; }

        public long Crc32 { get; set; }
    }

    public class FilesInfoModel
    {
        public string Path { get; set; }

        /// <summary>
        /// Long for the same reason as Crc32 above.
        /// </summary>
        public long Crc { get; set; }
    }
}
