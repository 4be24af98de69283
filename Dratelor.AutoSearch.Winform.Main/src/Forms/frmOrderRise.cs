/*
 * Hosts an OrderRiseModule that fills the whole window and passes a chosen level on to it; the
 * module is initialised in the constructor, so SetLevel can be called as soon as the form exists.
 */
using Dratelor.AutoSearch.Winform.Core.Forms;
using Dratelor.AutoSearch.Winform.Main.Modules;

namespace Dratelor.AutoSearch.Winform.Main.Forms
{
    /// <summary>
    /// 会员升级，由 OrderRiseModule 完成
    /// </summary>
    public class frmOrderRise : BaseForm
    {
        private OrderRiseModule orderRiseModule1;

        public frmOrderRise()
        {
            InitializeComponent();
            // Init runs before SetLevel, whose change of level is ignored until the module is initialised.
            orderRiseModule1.Init();
        }

        public void SetLevel(int levelId)
        {
            orderRiseModule1.SetLevel(levelId);
        }

        private void InitializeComponent()
        {
            this.orderRiseModule1 = new Dratelor.AutoSearch.Winform.Main.Modules.OrderRiseModule();
            this.SuspendLayout();
            // 
            // orderRiseModule1
            // 
            this.orderRiseModule1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.orderRiseModule1.Name = "orderRiseModule1";
            // 
            // frmOrderRise
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(864, 560);
            this.Controls.Add(this.orderRiseModule1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOrderRise";
            this.Text = "会员升级";
            this.ResumeLayout(false);
        }
    }
}
