/*
 * Defines a blank ad window on BaseForm; its constructor only runs InitializeComponent, which sets
 * font-based scaling, an 800 by 450 client area and the window title.
 */
using DevExpress.XtraEditors;
using System.Drawing;
using System.Windows.Forms;
using Dratelor.AutoSearch.Winform.Core.Forms;

namespace Dratelor.AutoSearch.Winform.Main
{
    public class frmAd : BaseForm
    {
        private System.ComponentModel.IContainer components = null;

        public frmAd()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Name = "frmAd";
            this.Text = "广告";
            this.ResumeLayout(false);
        }
    }
}
