namespace Dratelor.AutoSearch.Winform.Main.Modules
{
    partial class MemberLevelInfo
    {
        private System.ComponentModel.IContainer components = null;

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
            DevExpress.Utils.ContextButton buyContextButton = new DevExpress.Utils.ContextButton();
            DevExpress.XtraGrid.Views.Tile.TileViewItemElement priceElement = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement();
            DevExpress.XtraGrid.Views.Tile.TileViewItemElement nameElement = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement();
            DevExpress.XtraGrid.Views.Tile.TileViewItemElement limitElement = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement();
            DevExpress.XtraGrid.Views.Tile.TileViewItemElement totalLimitElement = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement();
            DevExpress.XtraGrid.Views.Tile.TileViewItemElement picLimitElement = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement();
            DevExpress.XtraGrid.Views.Tile.TileViewItemElement picTotalLimitElement = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.col_Price = new DevExpress.XtraGrid.Columns.TileViewColumn();
            this.col_NameCN = new DevExpress.XtraGrid.Columns.TileViewColumn();
            this.col_Limit = new DevExpress.XtraGrid.Columns.TileViewColumn();
            this.col_TotalLimit = new DevExpress.XtraGrid.Columns.TileViewColumn();
            this.col_PicQueryLimit = new DevExpress.XtraGrid.Columns.TileViewColumn();
            this.col_PicTotalLimit = new DevExpress.XtraGrid.Columns.TileViewColumn();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.tileView1 = new DevExpress.XtraGrid.Views.Tile.TileView();
            this.col_buy = new DevExpress.XtraGrid.Columns.TileViewColumn();
            this.col_Button = new DevExpress.XtraGrid.Columns.TileViewColumn();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemButtonEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tileView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit2)).BeginInit();
            this.SuspendLayout();
            // 
            // col_Price
            // 
            this.col_Price.Caption = "价格(元/年)";
            this.col_Price.FieldName = "Price";
            this.col_Price.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.col_Price.Name = "col_Price";
            this.col_Price.OptionsColumn.AllowEdit = false;
            this.col_Price.Visible = true;
            this.col_Price.VisibleIndex = 2;
            this.col_Price.Width = 135;
            // 
            // col_NameCN
            // 
            this.col_NameCN.Caption = "会员级别";
            this.col_NameCN.FieldName = "NameCN";
            this.col_NameCN.Name = "col_NameCN";
            this.col_NameCN.OptionsColumn.AllowEdit = false;
            this.col_NameCN.Visible = true;
            this.col_NameCN.VisibleIndex = 0;
            this.col_NameCN.Width = 102;
            // 
            // col_Limit
            // 
            this.col_Limit.Caption = "号码查询次数(次/天)";
            this.col_Limit.FieldName = "Limit";
            this.col_Limit.Name = "col_Limit";
            this.col_Limit.OptionsColumn.AllowEdit = false;
            this.col_Limit.Visible = true;
            this.col_Limit.VisibleIndex = 1;
            this.col_Limit.Width = 161;
            // 
            // col_TotalLimit
            // 
            this.col_TotalLimit.Caption = "号码查询上限";
            this.col_TotalLimit.FieldName = "TotalLimit";
            this.col_TotalLimit.Name = "col_TotalLimit";
            this.col_TotalLimit.Visible = true;
            this.col_TotalLimit.VisibleIndex = 4;
            // 
            // col_PicQueryLimit
            // 
            this.col_PicQueryLimit.Caption = "图片查询次数(次/天)";
            this.col_PicQueryLimit.FieldName = "PicLimit";
            this.col_PicQueryLimit.Name = "col_PicQueryLimit";
            this.col_PicQueryLimit.Visible = true;
            this.col_PicQueryLimit.VisibleIndex = 6;
            // 
            // col_PicTotalLimit
            // 
            this.col_PicTotalLimit.Caption = "图片查询上限";
            this.col_PicTotalLimit.FieldName = "PicTotalLimit";
            this.col_PicTotalLimit.Name = "col_PicTotalLimit";
            this.col_PicTotalLimit.Visible = true;
            this.col_PicTotalLimit.VisibleIndex = 5;
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Bold);
            this.labelControl2.Appearance.Options.UseBackColor = true;
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Appearance.Options.UseTextOptions = true;
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControl2.Location = new System.Drawing.Point(0, 0);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.labelControl2.Size = new System.Drawing.Size(809, 48);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "会员权益";
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 48);
            this.gridControl1.MainView = this.tileView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEdit1,
            this.repositoryItemButtonEdit2});
            this.gridControl1.Size = new System.Drawing.Size(809, 278);
            this.gridControl1.TabIndex = 6;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.tileView1});
            // 
            // tileView1
            // 
            this.tileView1.Appearance.ItemFocused.BorderColor = System.Drawing.Color.Red;
            this.tileView1.Appearance.ItemFocused.ForeColor = System.Drawing.Color.Red;
            this.tileView1.Appearance.ItemFocused.Options.UseBorderColor = true;
            this.tileView1.Appearance.ItemFocused.Options.UseForeColor = true;
            this.tileView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.col_NameCN,
            this.col_Limit,
            this.col_Price,
            this.col_buy,
            this.col_TotalLimit,
            this.col_PicTotalLimit,
            this.col_PicQueryLimit,
            this.col_Button});
            buyContextButton.Alignment = DevExpress.Utils.ContextItemAlignment.CenterBottom;
            buyContextButton.Glyph = global::Dratelor.AutoSearch.Winform.Main.Properties.Resources.buy;
            buyContextButton.Id = new System.Guid("a3e1ba5d-3600-41cb-a973-627fb3f500df");
            buyContextButton.Name = "BuyButton";
            buyContextButton.Padding = new System.Windows.Forms.Padding(0, 0, 0, 20);
            buyContextButton.Visibility = DevExpress.Utils.ContextItemVisibility.Visible;
            this.tileView1.ContextButtons.Add(buyContextButton);
            this.tileView1.GridControl = this.gridControl1;
            this.tileView1.Name = "tileView1";
            this.tileView1.OptionsTiles.ItemSize = new System.Drawing.Size(244, 360);
            priceElement.Appearance.Normal.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            priceElement.Appearance.Normal.Options.UseFont = true;
            priceElement.Column = this.col_Price;
            priceElement.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            priceElement.ImageLocation = new System.Drawing.Point(0, 10);
            priceElement.Text = "col_Price";
            priceElement.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            priceElement.TextLocation = new System.Drawing.Point(0, 140);
            nameElement.Appearance.Hovered.Font = new System.Drawing.Font("微软雅黑", 42F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            nameElement.Appearance.Hovered.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            nameElement.Appearance.Hovered.Options.UseFont = true;
            nameElement.Appearance.Hovered.Options.UseForeColor = true;
            nameElement.Appearance.Normal.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            nameElement.Appearance.Normal.ForeColor = System.Drawing.Color.Turquoise;
            nameElement.Appearance.Normal.Options.UseFont = true;
            nameElement.Appearance.Normal.Options.UseForeColor = true;
            nameElement.Column = this.col_NameCN;
            nameElement.Text = "col_NameCN";
            nameElement.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            nameElement.TextLocation = new System.Drawing.Point(0, 50);
            limitElement.Column = this.col_Limit;
            limitElement.Text = "col_Limit";
            limitElement.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            limitElement.TextLocation = new System.Drawing.Point(0, 190);
            totalLimitElement.Column = this.col_TotalLimit;
            totalLimitElement.Text = "col_TotalLimit";
            totalLimitElement.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            totalLimitElement.TextLocation = new System.Drawing.Point(0, 210);
            picLimitElement.Column = this.col_PicQueryLimit;
            picLimitElement.Text = "col_PicQueryLimit";
            picLimitElement.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            picLimitElement.TextLocation = new System.Drawing.Point(0, 230);
            picTotalLimitElement.Column = this.col_PicTotalLimit;
            picTotalLimitElement.Text = "col_PicTotalLimit";
            picTotalLimitElement.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
            picTotalLimitElement.TextLocation = new System.Drawing.Point(0, 250);
            this.tileView1.TileTemplate.Add(priceElement);
            this.tileView1.TileTemplate.Add(nameElement);
            this.tileView1.TileTemplate.Add(limitElement);
            this.tileView1.TileTemplate.Add(totalLimitElement);
            this.tileView1.TileTemplate.Add(picLimitElement);
            this.tileView1.TileTemplate.Add(picTotalLimitElement);
            this.tileView1.ContextButtonClick += new DevExpress.Utils.ContextItemClickEventHandler(this.tileView1_ContextButtonClick);
            this.tileView1.ContextButtonCustomize += new DevExpress.XtraGrid.Views.Tile.TileViewContextButtonCustomizeEventHandler(this.tileView1_ContextButtonCustomize);
            this.tileView1.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.tileView1_CustomColumnDisplayText);
            // 
            // col_buy
            // 
            this.col_buy.Caption = "购买";
            this.col_buy.Name = "col_buy";
            this.col_buy.Visible = true;
            this.col_buy.VisibleIndex = 3;
            this.col_buy.Width = 146;
            // 
            // col_Button
            // 
            this.col_Button.Caption = "购买";
            this.col_Button.ColumnEdit = this.repositoryItemButtonEdit1;
            this.col_Button.Name = "col_Button";
            this.col_Button.Visible = true;
            this.col_Button.VisibleIndex = 7;
            // 
            // repositoryItemButtonEdit1
            // 
            this.repositoryItemButtonEdit1.AutoHeight = false;
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "购买", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, global::Dratelor.AutoSearch.Winform.Main.Properties.Resources.buy, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true)});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemButtonEdit2
            // 
            this.repositoryItemButtonEdit2.AutoHeight = false;
            this.repositoryItemButtonEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit2.Name = "repositoryItemButtonEdit2";
            // 
            // MemberLevelInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.labelControl2);
            this.Name = "MemberLevelInfo";
            this.Size = new System.Drawing.Size(809, 326);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tileView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit2)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraGrid.Views.Tile.TileView tileView1;
        private DevExpress.XtraGrid.Columns.TileViewColumn col_NameCN;
        private DevExpress.XtraGrid.Columns.TileViewColumn col_Limit;
        private DevExpress.XtraGrid.Columns.TileViewColumn col_Price;
        private DevExpress.XtraGrid.Columns.TileViewColumn col_buy;
        private DevExpress.XtraGrid.Columns.TileViewColumn col_TotalLimit;
        private DevExpress.XtraGrid.Columns.TileViewColumn col_PicTotalLimit;
        private DevExpress.XtraGrid.Columns.TileViewColumn col_PicQueryLimit;
        private DevExpress.XtraGrid.Columns.TileViewColumn col_Button;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit2;
    }
}
