using System.Drawing;

namespace Dratelor.AutoSearch.Winform.Main.Properties
{
    /// <summary>
    /// 程序图片资源（空白占位图）
    /// </summary>
    internal class Resources
    {
        internal static Bitmap buy => new Bitmap(16, 16);
    }
}
