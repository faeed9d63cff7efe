namespace Money.UserControls
{
    partial class AddEditStock
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new RalleNix.Controls.TitleBar();
            this.rcEditStock = new RalleNix.Controls.DataEntry.RenderedControl();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(150, 23);
            this.titleBar.TabIndex = 0;
            // 
            // rcEditStock
            // 
            this.rcEditStock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcEditStock.Location = new System.Drawing.Point(0, 23);
            this.rcEditStock.Name = "rcEditStock";
            this.rcEditStock.Size = new System.Drawing.Size(150, 127);
            this.rcEditStock.TabIndex = 1;
            // 
            // AddEditStock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.rcEditStock);
            this.Controls.Add(this.titleBar);
            this.Name = "AddEditStock";
            this.ResumeLayout(false);

        }

        #endregion

        private RalleNix.Controls.TitleBar titleBar;
        public RalleNix.Controls.DataEntry.RenderedControl rcEditStock;
    }
}
