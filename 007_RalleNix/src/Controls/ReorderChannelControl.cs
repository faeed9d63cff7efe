using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls
{
		/// <summary>
		/// Draws a plain white background, buffered off screen when possible; Items is held but not
		/// yet drawn.
		/// </summary>
		public class ReorderChannelControl : System.Windows.Forms.UserControl
		{
			public List<ReorderChannelItem> 	Items						= new List<ReorderChannelItem>();
			protected DBGraphics					memGraphics				= new DBGraphics();
	        
			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.IContainer components = null;

			public ReorderChannelControl()
			{
				// This call is required by the Windows.Forms Designer.
				InitializeComponent();
			}
			/// <summary>
			/// Left empty so the background is not erased before OnPaint fills the whole client
			/// area, which would flicker.
			/// </summary>
			protected override void OnPaintBackground(PaintEventArgs e)
			{
			}
			protected override void OnPaint(PaintEventArgs e)
			{
				SolidBrush			hiliteBrush		= new SolidBrush(Color.White);
				// The buffer is sized to the client area on every paint, so it follows resizes.
				memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
				Graphics g = e.Graphics;
				
				// When no buffer can be made, drawing falls back to the screen graphics directly.
				if (memGraphics.CanDoubleBuffer())
					g = memGraphics.g;
				
				g.FillRectangle(hiliteBrush, ClientRectangle);
				if (memGraphics.CanDoubleBuffer())
					memGraphics.Render(e.Graphics);
			}
			/// <summary> 
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if (components != null) 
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
				this.SuspendLayout();
				// 
				// ReorderChannelControl
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
				this.Name = "ReorderChannelControl";
				this.Size = new System.Drawing.Size(173, 186);
				this.ResumeLayout(false);

			}
			#endregion
		}
	
	 
}
