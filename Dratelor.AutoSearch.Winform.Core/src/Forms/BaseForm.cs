using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Dratelor.AutoSearch.Winform.Core.Forms
{
    /// <summary>
    /// Base of the program's forms: gives each the program icon (not in the designer).
    /// </summary>
    public class BaseForm : XtraForm
    {
        public BaseForm()
        {
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                Icon = Global.GetIcon;
            }
        }
    }
}
