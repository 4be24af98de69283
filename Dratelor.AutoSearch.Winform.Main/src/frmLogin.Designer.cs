namespace Dratelor.AutoSearch.Winform.Main
{
    partial class frmLogin
    {
        private System.ComponentModel.IContainer components = null;

        private Dratelor.AutoSearch.Winform.Main.Modules.UpgradeModule upgradeModule1;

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
            this.upgradeModule1 = new Dratelor.AutoSearch.Winform.Main.Modules.UpgradeModule();
            this.SuspendLayout();
            // 
            // upgradeModule1
            // 
            this.upgradeModule1.Location = new System.Drawing.Point(0, 0);
            this.upgradeModule1.Name = "upgradeModule1";
            this.upgradeModule1.Progress = 0;
            this.upgradeModule1.Size = new System.Drawing.Size(450, 295);
            this.upgradeModule1.Status = null;
            this.upgradeModule1.TabIndex = 0;
            // 
            // frmLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 295);
            this.Controls.Add(this.upgradeModule1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "frmLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmLogin_Load);
            this.ResumeLayout(false);
        }
    }
}
