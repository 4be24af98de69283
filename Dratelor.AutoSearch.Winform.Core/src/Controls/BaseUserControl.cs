using DevExpress.XtraEditors;

namespace Dratelor.AutoSearch.Winform.Core.Controls
{
    /// <summary>
    /// Base of the program's modules. Init loads a module's data; IsInit tells whether it has run.
    /// </summary>
    public class BaseUserControl : XtraUserControl
    {
        public bool IsInit { get; private set; }

        public virtual void Init()
        {
            IsInit = true;
        }
    }
}
