using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dratelor.AutoSearch.Winform.Core.Controls;

namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    /// <summary>
    /// 启动时的更新进度，Status 和 Progress 可由更新线程设置
    /// </summary>
    public class UpgradeModule : BaseUserControl
    {
        private LabelControl lbl_status;
        private ProgressBarControl pbc_progress;

        public UpgradeModule()
        {
            InitializeComponent();
        }

        public string Status
        {
            get => lbl_status.Text;
            set => RunOnUI(() => lbl_status.Text = value);
        }

        public int Progress
        {
            get => pbc_progress.Position;
            set => RunOnUI(() => pbc_progress.Position = value);
        }

        private void RunOnUI(MethodInvoker action)
        {
            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void InitializeComponent()
        {
            this.lbl_status = new DevExpress.XtraEditors.LabelControl();
            this.pbc_progress = new DevExpress.XtraEditors.ProgressBarControl();
            this.SuspendLayout();
            // 
            // lbl_status
            // 
            this.lbl_status.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lbl_status.Appearance.Options.UseFont = true;
            this.lbl_status.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lbl_status.Location = new System.Drawing.Point(40, 110);
            this.lbl_status.Name = "lbl_status";
            this.lbl_status.Size = new System.Drawing.Size(370, 24);
            // 
            // pbc_progress
            // 
            this.pbc_progress.Location = new System.Drawing.Point(40, 145);
            this.pbc_progress.Name = "pbc_progress";
            this.pbc_progress.Properties.Maximum = 100;
            this.pbc_progress.Size = new System.Drawing.Size(370, 22);
            // 
            // UpgradeModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_status);
            this.Controls.Add(this.pbc_progress);
            this.Name = "UpgradeModule";
            this.Size = new System.Drawing.Size(450, 295);
            this.ResumeLayout(false);
        }
    }
}
