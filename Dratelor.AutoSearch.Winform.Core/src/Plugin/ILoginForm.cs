namespace Dratelor.AutoSearch.Winform.Core.Plugin
{
    /// <summary>
    /// 登录窗体（启动时显示更新进度）
    /// </summary>
    public interface ILoginForm
    {
        string Status { get; set; }

        /// <summary>
        /// This interface sets no range for Progress; the implementing form decides the scale.
        /// </summary>
        int Progress { get; set; }

        void HideForm();

        void CloseForm();
    }

    /// <summary>
    /// 主窗体
    /// </summary>
    public interface IMainForm
    {
        void RefreshMemberInfo();
    }
}
