/*
 * Shows one theater's header above a list of its movies, and opens movie details when a movie in
 * that list is picked. Setting Theater hands the same theater to the header and to the handler,
 * which the constructor attaches to the movie list as its data source. A selection reads the
 * picked item back from that handler and passes it, with a one-theater list, on to the main form.
 */
using System.ComponentModel;


using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Interfaces;
using Showbiz.Forms;
using Showbiz.Handler_Support;

namespace Showbiz.Controls {
	/// <summary>
	/// Summary description for TheaterDetailsControl.
	/// </summary>
	public class TheaterDetailsControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public RenderedListControl rlMovies;
		private TheaterDetailsHeader theaterDetailsHeader1;
		private TheaterDetailHandler handler = new TheaterDetailHandler();
		private ShowbizTheater _Theater;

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
			this.rlMovies = new RalleNix.Controls.RenderedListControl();
			this.theaterDetailsHeader1 = new TheaterDetailsHeader();
			this.SuspendLayout();
			// 
			// rlMovies
			// 
			this.rlMovies.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rlMovies.Location = new System.Drawing.Point(0, 80);
			this.rlMovies.Name = "rlMovies";
			this.rlMovies.Size = new System.Drawing.Size(217, 185);
			this.rlMovies.TabIndex = 0;
			// 
			// theaterDetailsHeader1
			// 
			this.theaterDetailsHeader1.Dock = System.Windows.Forms.DockStyle.Top;
			this.theaterDetailsHeader1.Location = new System.Drawing.Point(0, 0);
			this.theaterDetailsHeader1.Name = "theaterDetailsHeader1";
			this.theaterDetailsHeader1.Size = new System.Drawing.Size(217, 80);
			this.theaterDetailsHeader1.TabIndex = 1;
			// 
			// TheaterDetailsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.rlMovies);
			this.Controls.Add(this.theaterDetailsHeader1);
			this.Name = "TheaterDetailsControl";
			this.Size = new System.Drawing.Size(217, 265);
			this.ResumeLayout(false);

		}
		#endregion

		public ShowbizTheater Theater {
			get {
				return _Theater;
			} set {
				_Theater = value;
				// The header paints only a white background when this is null.
				theaterDetailsHeader1.Theater = value;
				handler.Theater = value;
			}
		}

		public TheaterDetailsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The handler backs the list's rows and is also where GetSelectedItem reads the
			// selection from.
			rlMovies.SupportRenderedListHandler = handler;
			rlMovies.ListItemSelected += new ListItemSelected(rlMovies_ListItemSelected);
		}

		private void rlMovies_ListItemSelected(object sender, RenderedListEventArgs e) {
			// Selected items that are not movies become null through the cast and are ignored.
			ShowbizMovie	m = handler.GetSelectedItem() as ShowbizMovie;
			if (m != null) {
				// The current theater is wrapped as the only entry of the list.
				MainForm.Instance.ShowMovieDetails(m, new System.Collections.Generic.List<ShowbizTheater>(new ShowbizTheater[] { _Theater }));
			}
		}
	}
}
