/*
 * Hosts a movie list: a rendered list filling the control under a hidden top label. The
 * designer-style InitializeComponent builds both at construction, and Dispose releases the
 * components container when disposing.
 */
using System.Windows.Forms;
using RalleNix.Data;
using System.Drawing;
using RalleNix.Controls;

namespace Showbiz.Controls
{
    public class MovieListControl :UserControl
    {
          
        public RenderedListControl rlMoviesEntry;
        public Label lblMoviesList;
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
            this.rlMoviesEntry = new RalleNix.Controls.RenderedListControl();
            this.lblMoviesList = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // rlMoviesEntry
            // 
             this.rlMoviesEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlMoviesEntry.Location = new System.Drawing.Point(0, 21);
            this.rlMoviesEntry.Name = "rlMoviesEntry";
            this.rlMoviesEntry.Size = new System.Drawing.Size(240, 225);
            this.rlMoviesEntry.TabIndex = 11;
            // 
            // lblMoviesList
            // 
            this.lblMoviesList.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMoviesList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.lblMoviesList.Location = new System.Drawing.Point(0, 0);
            this.lblMoviesList.Name = "lblMoviesList";
            this.lblMoviesList.Size = new System.Drawing.Size(240, 21);
            this.lblMoviesList.Text = "Updated: 05/09/2006";
            this.lblMoviesList.Visible = false;
            // 
            // MovieListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.rlMoviesEntry);
            this.Controls.Add(this.lblMoviesList);
            this.Name = "MovieListControl";
            this.Size = new System.Drawing.Size(240, 246);
            this.ResumeLayout(false);

        }

        public MovieListControl()
        {
            InitializeComponent();
        }
    }
}
