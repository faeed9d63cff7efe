/*
 * Lets the user pick one city from a list and returns it to the caller. The CityList setter fills
 * a DefaultListHandler that the rendered list draws from, and SelectedCity reads the selection
 * back from the same handler. Picking an item or pressing OK sets DialogResult to OK, which closes
 * a modal form. With KeyPreview on, the form's KeyDown sends arrow and Return keys to the control
 * held in ActiveControl.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Controls;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;

namespace Answers.Forms
{
    /// <summary>
    /// Shown when the 411 server could not place the city: the first line of CityList is the
    /// server's message, the other lines the "City, ST" candidates. Picking one closes the
    /// dialog with OK and SelectedCity returns it.
    /// </summary>
    public class CityMismatchForm : RalleNix.Forms.BaseForm
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuOK;
        private System.Windows.Forms.MenuItem menuCancel;
        private RalleNix.Controls.TuxedoTitleBar tuxedoTitleBar1;
        private System.Windows.Forms.Panel panel1;
        private RalleNix.Controls.TitleBar titleBar1;
        private RalleNix.Controls.RenderedListControl rlCities;

        /// <summary>
        /// Holds both the list's items and its selection, so the setter and SelectedCity must use
        /// this same instance.
        /// </summary>
        private DefaultListHandler handler = new DefaultListHandler();

        public CityMismatchForm()
        {
            InitializeComponent();

            menuOK.Text = SharedStrings.OK;
            menuCancel.Text = SharedStrings.Cancel;

            rlCities.SupportRenderedListHandler = handler;
            // Uses the ISupportTabbing property below rather than the WinForms one; KeyDown needs
            // it to be non-null.
            ActiveControl = rlCities;

            // Picking a city closes the dialog with OK, just like the OK menu.
            rlCities.ListItemSelected += new ListItemSelected(rlCities_ListItemSelected);

            Utility.InitializeTitleBarCommandBar(tuxedoTitleBar1, null, this, Answers.Data.Strings.Directories);
        }

        /// <summary>
        /// The message line, then one line per candidate city; empty lines are left out.
        /// </summary>
        public string[] CityList
        {
            set
            {
                // Clearing the items and resetting the index makes a second assignment replace the
                // list instead of adding to it.
                handler.Items.Clear();
                handler.Index = 0;

                for (int i = 0; i < value.Length; i++)
                {
                    // Whitespace-only lines are dropped, but the test below uses the index, not a
                    // count: for { "", "Dallas, TX" } the title stays unchanged and the list has
                    // one item.
                    if (value[i].Trim().Length == 0)
                        continue;

                    if (i == 0)
                        titleBar1.Title = value[i].Trim();
                    else
                        handler.Items.Add(value[i].Trim());
                }
                // Repaints so the list shows the new items.
                rlCities.Invalidate();
            }
        }

        /// <summary>
        /// The chosen "City, ST" line; empty unless the dialog closed with OK.
        /// </summary>
        public string SelectedCity
        {
            get
            {
                // After Cancel, or when nothing is selected, the result is empty rather than null.
                if (DialogResult != DialogResult.OK || handler.GetSelectedItem() == null)
                    return string.Empty;

                return handler.GetSelectedItem().ToString();
            }
        }

        protected ISupportTabbing ActiveControl
        {
            get { return activeControl; }
            set
            {
                // The value must not be null, because SetFocus is called on it.
                if (activeControl != null)
                    activeControl.LoseFocus();
                activeControl = value;
                activeControl.SetFocus();
            }
        }
        protected ISupportTabbing activeControl;

        private void rlCities_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void menuOK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void menuCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Arrow keys move inside the list, and Return runs the list's Action.
        /// </summary>
        private void CityMismatchForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
                ActiveControl.MoveUp();
            else if (e.KeyCode == Keys.Down)
                ActiveControl.MoveDown();
            else if (e.KeyCode == Keys.Return)
                ActiveControl.Action();
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuOK = new System.Windows.Forms.MenuItem();
            this.menuCancel = new System.Windows.Forms.MenuItem();
            this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.titleBar1 = new RalleNix.Controls.TitleBar();
            this.rlCities = new RalleNix.Controls.RenderedListControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuOK);
            this.mainMenu1.MenuItems.Add(this.menuCancel);
            // 
            // menuOK
            // 
            this.menuOK.Click += new System.EventHandler(this.menuOK_Click);
            // 
            // menuCancel
            // 
            this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);
            // 
            // tuxedoTitleBar1
            // 
            this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
            this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
            this.tuxedoTitleBar1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rlCities);
            this.panel1.Controls.Add(this.titleBar1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 264);
            // 
            // titleBar1
            // 
            this.titleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleBar1.Location = new System.Drawing.Point(0, 0);
            this.titleBar1.Name = "titleBar1";
            this.titleBar1.Size = new System.Drawing.Size(240, 24);
            this.titleBar1.TabIndex = 0;
            // 
            // rlCities
            // 
            this.rlCities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlCities.Location = new System.Drawing.Point(0, 24);
            this.rlCities.Name = "rlCities";
            this.rlCities.Size = new System.Drawing.Size(240, 240);
            this.rlCities.TabIndex = 1;
            // 
            // CityMismatchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tuxedoTitleBar1);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "CityMismatchForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CityMismatchForm_KeyDown);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
