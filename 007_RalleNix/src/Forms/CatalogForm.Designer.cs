namespace RalleNix.Forms {
partial class CatalogForm
{
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #region Windows Forms Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        this.mainMenuCatalog = new System.Windows.Forms.MainMenu();
        this.menuBuy = new System.Windows.Forms.MenuItem();
        this.menuItem1 = new System.Windows.Forms.MenuItem();
        this.menuItemBack = new System.Windows.Forms.MenuItem();
        this.menuItem13 = new System.Windows.Forms.MenuItem();
        this.menuBack = new System.Windows.Forms.MenuItem();
        this.menuUpdate = new System.Windows.Forms.MenuItem();
        this.menuItem_Help = new System.Windows.Forms.MenuItem();
        this.panel1 = new System.Windows.Forms.Panel();
        this.rlCategories = new RalleNix.Controls.RenderedListControl();
        this.viewerImage = new RalleNix.Controls.CatalogImageViewer();
        this.viewerDetail = new RalleNix.Controls.CatalogItemViewerControl();
        this.rlCatalog = new RalleNix.Controls.RenderedListControl();
        this.TitleBar = new RalleNix.Controls.TitleBar();
        this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
        this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
        this.mainMenuDetail = new System.Windows.Forms.MainMenu();
        this.menuBuyDetail = new System.Windows.Forms.MenuItem();
        this.menuItem3 = new System.Windows.Forms.MenuItem();
        this.menuItem4 = new System.Windows.Forms.MenuItem();
        this.menuItem14 = new System.Windows.Forms.MenuItem();
        this.menuImage = new System.Windows.Forms.MenuItem();
        this.menuExtras = new System.Windows.Forms.MenuItem();
        this.menuItem_HelpDetails = new System.Windows.Forms.MenuItem();
        this.mainMenuImage = new System.Windows.Forms.MainMenu();
        this.menuBuyImage = new System.Windows.Forms.MenuItem();
        this.menuItem6 = new System.Windows.Forms.MenuItem();
        this.menuItem7 = new System.Windows.Forms.MenuItem();
        this.menuItem9 = new System.Windows.Forms.MenuItem();
        this.mainMenuTiles = new System.Windows.Forms.MainMenu();
        this.menuItem2 = new System.Windows.Forms.MenuItem();
        this.menuItem5 = new System.Windows.Forms.MenuItem();
        this.menuItem8 = new System.Windows.Forms.MenuItem();
        this.menuItem10 = new System.Windows.Forms.MenuItem();
        this.menuItem11 = new System.Windows.Forms.MenuItem();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // mainMenuCatalog
        // 
        this.mainMenuCatalog.MenuItems.Add(this.menuBuy);
        this.mainMenuCatalog.MenuItems.Add(this.menuItem1);
        // 
        // menuBuy
        // 
        this.menuBuy.Click += new System.EventHandler(this.menuBuy_Click);
        // 
        // menuItem1
        // 
        this.menuItem1.MenuItems.Add(this.menuItemBack);
        this.menuItem1.MenuItems.Add(this.menuItem13);
        this.menuItem1.MenuItems.Add(this.menuBack);
        this.menuItem1.MenuItems.Add(this.menuUpdate);
        this.menuItem1.MenuItems.Add(this.menuItem_Help);
        // 
        // menuItemBack
        // 
        this.menuItemBack.Click += new System.EventHandler(this.menuBack_Click);
        // 
        // menuItem13
        // 
        this.menuItem13.Text = "-";
        // 
        // menuBack
        // 
        this.menuBack.Click += new System.EventHandler(this.menuExtras_Click);
        // 
        // menuUpdate
        // 
        this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
        // 
        // menuItem_Help
        // 
        this.menuItem_Help.Click += new System.EventHandler(this.menuItem_Help_Click);
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.rlCategories);
        this.panel1.Controls.Add(this.viewerImage);
        this.panel1.Controls.Add(this.viewerDetail);
        this.panel1.Controls.Add(this.rlCatalog);
        this.panel1.Controls.Add(this.TitleBar);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panel1.Location = new System.Drawing.Point(0, 30);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(240, 240);
        // 
        // rlCategories
        // 
        this.rlCategories.Dock = System.Windows.Forms.DockStyle.Fill;
        this.rlCategories.Location = new System.Drawing.Point(0, 23);
        this.rlCategories.Name = "rlCategories";
        this.rlCategories.Size = new System.Drawing.Size(240, 217);
        this.rlCategories.TabIndex = 5;
        // 
        // viewerImage
        // 
        this.viewerImage.Dock = System.Windows.Forms.DockStyle.Fill;
        this.viewerImage.Location = new System.Drawing.Point(0, 23);
        this.viewerImage.Name = "viewerImage";
        this.viewerImage.Size = new System.Drawing.Size(240, 217);
        this.viewerImage.TabIndex = 4;
        // 
        // viewerDetail
        // 
        this.viewerDetail.Dock = System.Windows.Forms.DockStyle.Fill;
        this.viewerDetail.Location = new System.Drawing.Point(0, 23);
        this.viewerDetail.Name = "viewerDetail";
        this.viewerDetail.Size = new System.Drawing.Size(240, 217);
        this.viewerDetail.TabIndex = 3;
        // 
        // rlCatalog
        // 
        this.rlCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
        this.rlCatalog.Location = new System.Drawing.Point(0, 23);
        this.rlCatalog.Name = "rlCatalog";
        this.rlCatalog.Size = new System.Drawing.Size(240, 217);
        this.rlCatalog.TabIndex = 1;
        // 
        // TitleBar
        // 
        this.TitleBar.Dock = System.Windows.Forms.DockStyle.Top;
        this.TitleBar.Location = new System.Drawing.Point(0, 0);
        this.TitleBar.Name = "TitleBar";
        this.TitleBar.Size = new System.Drawing.Size(240, 23);
        this.TitleBar.TabIndex = 6;
        // 
        // CommandBar
        // 
        this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.CommandBar.Location = new System.Drawing.Point(0, 270);
        this.CommandBar.Name = "CommandBar";
        this.CommandBar.Size = new System.Drawing.Size(240, 24);
        this.CommandBar.TabIndex = 1;
        // 
        // tuxedoTitleBar1
        // 
        this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
        this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
        this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
        this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
        this.tuxedoTitleBar1.TabIndex = 0;
        // 
        // mainMenuDetail
        // 
        this.mainMenuDetail.MenuItems.Add(this.menuBuyDetail);
        this.mainMenuDetail.MenuItems.Add(this.menuItem3);
        // 
        // menuBuyDetail
        // 
        this.menuBuyDetail.Click += new System.EventHandler(this.menuBuy_Click);
        // 
        // menuItem3
        // 
        this.menuItem3.MenuItems.Add(this.menuItem4);
        this.menuItem3.MenuItems.Add(this.menuItem14);
        this.menuItem3.MenuItems.Add(this.menuImage);
        this.menuItem3.MenuItems.Add(this.menuExtras);
        this.menuItem3.MenuItems.Add(this.menuItem_HelpDetails);
        // 
        // menuItem4
        // 
        this.menuItem4.Click += new System.EventHandler(this.menuBack_Click);
        // 
        // menuItem14
        // 
        this.menuItem14.Text = "-";
        // 
        // menuImage
        // 
        this.menuImage.Click += new System.EventHandler(this.menuImage_Click);
        // 
        // menuExtras
        // 
        this.menuExtras.Text = "Extras";
        this.menuExtras.Click += new System.EventHandler(this.menuExtras_Click);
        // 
        // menuItem_HelpDetails
        // 
        this.menuItem_HelpDetails.Click += new System.EventHandler(this.menuItem_Help_Click);
        // 
        // mainMenuImage
        // 
        this.mainMenuImage.MenuItems.Add(this.menuBuyImage);
        this.mainMenuImage.MenuItems.Add(this.menuItem6);
        // 
        // menuBuyImage
        // 
        this.menuBuyImage.Click += new System.EventHandler(this.menuBuy_Click);
        // 
        // menuItem6
        // 
        this.menuItem6.MenuItems.Add(this.menuItem7);
        this.menuItem6.MenuItems.Add(this.menuItem9);
        // 
        // menuItem7
        // 
        this.menuItem7.Click += new System.EventHandler(this.menuBack_Click);
        // 
        // menuItem9
        // 
        this.menuItem9.Click += new System.EventHandler(this.menuExtras_Click);
        // 
        // mainMenuTiles
        // 
        this.mainMenuTiles.MenuItems.Add(this.menuItem2);
        this.mainMenuTiles.MenuItems.Add(this.menuItem5);
        // 
        // menuItem2
        // 
        this.menuItem2.Click += new System.EventHandler(this.menuBack_Click);
        // 
        // menuItem5
        // 
        this.menuItem5.MenuItems.Add(this.menuItem8);
        this.menuItem5.MenuItems.Add(this.menuItem10);
        this.menuItem5.MenuItems.Add(this.menuItem11);
        // 
        // menuItem8
        // 
        this.menuItem8.Click += new System.EventHandler(this.menuExtras_Click);
        // 
        // menuItem10
        // 
        this.menuItem10.Click += new System.EventHandler(this.menuUpdate_Click);
        //
        // menuItem11
        //
        this.menuItem11.Click += new System.EventHandler(this.menuItem_Help_Click);
        // 
        // CatalogForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.AutoScroll = true;
        this.ClientSize = new System.Drawing.Size(240, 294);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.CommandBar);
        this.Controls.Add(this.tuxedoTitleBar1);
        this.KeyPreview = true;
        this.Location = new System.Drawing.Point(0, 0);
        this.Menu = this.mainMenuCatalog;
        this.MinimizeBox = false;
        this.Name = "CatalogForm";
        this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
        this.Activated += new System.EventHandler(this.CatalogForm_Activated);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CatalogForm_KeyDown);
        this.Load += new System.EventHandler(this.CatalogForm_Load);
        this.Deactivate += new System.EventHandler(this.CatalogForm_Deactivate);
        this.Closing += new System.ComponentModel.CancelEventHandler(this.CatalogForm_Closing);
        this.panel1.ResumeLayout(false);
        this.ResumeLayout(false);
    }
    #endregion
}
}
