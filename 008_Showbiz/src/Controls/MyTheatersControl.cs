using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Showbiz.Controls {
	/// <summary>
	/// Summary description for MyTheatersControl.
	/// </summary>
	public class MyTheatersControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private RalleNix.Controls.TitleBar titleBar1;
		/// <summary>
		/// Public so the owner can attach a handler and fill the list.
		/// </summary>
		public RalleNix.Controls.RenderedListControl rlMyTheaters;

		public MyTheatersControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Set after InitializeComponent because titleBar1 is created there.
			titleBar1.Title = Showbiz.Data.Strings.MyTheaters;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.titleBar1 = new RalleNix.Controls.TitleBar();
			this.rlMyTheaters = new RalleNix.Controls.RenderedListControl();
			this.SuspendLayout();
			// 
			// titleBar1
			// 
			this.titleBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.titleBar1.Location = new System.Drawing.Point(0, 0);
			this.titleBar1.Name = "titleBar1";
			this.titleBar1.Size = new System.Drawing.Size(150, 23);
			this.titleBar1.TabIndex = 0;
			// 
			// rlMyTheaters
			// 
			this.rlMyTheaters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rlMyTheaters.Location = new System.Drawing.Point(0, 23);
			this.rlMyTheaters.Name = "rlMyTheaters";
			this.rlMyTheaters.Size = new System.Drawing.Size(150, 127);
			this.rlMyTheaters.TabIndex = 1;
			// 
			// MyTheatersControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.rlMyTheaters);
			this.Controls.Add(this.titleBar1);
			this.Name = "MyTheatersControl";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
