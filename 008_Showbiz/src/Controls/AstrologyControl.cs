/*
 * A user control that switches among three stacked views: a rendered horoscope list, a birthday
 * viewer and a horoscope viewer. A two-entry selector docked at the top picks between the list and
 * the birthdays. Selector changes, ToggleView and picking a list item all go through SetViewType,
 * which hides the three views, updates the main form's menu text, moves focus through the
 * ActiveControl setter and records ViewType. The ISupportTabbing calls are forwarded to the active
 * child. When that child can't move, up and left send focus to the selector, and down and right
 * send it back to the current view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Interfaces;
using RalleNix.Data;
using Showbiz.Handler_Support;
using Showbiz.Forms;
using Showbiz.Data;
using RalleNix.Miscellaneous;

namespace Showbiz.Controls
{
    public class AstrologyControl : UserControl, ISupportTabbing
    {
        /// <summary>
        /// Supplies the rows for rlHoroscopes, and its SelectedItem is handed to the horoscope
        /// viewer when a row is picked; it is disposed in Dispose.
        /// </summary>
        AstrologyListHandler handler = new AstrologyListHandler();

        /// <summary>
        /// Selector index 0 maps to Entry (the list) and index 1 maps to Birthdays. Horoscope has
        /// no selector entry and is reached only by picking a list item.
        /// </summary>
        protected enum ViewTypes
        {
            Entry = 0,
            Birthdays = 1,
            Horoscope = 2,
        }

        protected ViewTypes ViewType;
        protected ISupportTabbing activeControl;
        /// <summary>
        /// The setter calls LoseFocus on the previous control, then SetFocus on the new one.
        /// Assigning null would fail on the SetFocus call, so callers must pass a control.
        /// Reassigning the same control makes it lose focus and then regain it.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get { return activeControl; }
            set
            {
                if (activeControl != null) { activeControl.LoseFocus(); }
                activeControl = value;
                activeControl.SetFocus();
            }
        }

        public AstrologyControl()
        {
            InitializeComponent();
            // The order of these adds fixes the indices (Horoscopes 0, Birthdays 1) that
            // simpleSelector1_SelectorIndexChanged relies on.
            simpleSelector1.Items.Add(Strings.Horoscopes);
            simpleSelector1.Items.Add(Strings.Birthdays);
            simpleSelector1.SelectorIndexChanged += new SelectorIndexChanged(simpleSelector1_SelectorIndexChanged);
            // The handler gets its items from the shared settings before the list is bound to it.
            handler.Items = AstrologySettings.Instance.Items;
            rlHoroscopes.SupportRenderedListHandler = handler;
            rlHoroscopes.ListItemSelected += new ListItemSelected(rlHoroscopes_ListItemSelected);
        }

        /// <summary>
        /// MoveDown and MoveRight use this to hand focus back from the selector to the control of
        /// the view being shown.
        /// </summary>
        protected void SetActiveControlByViewType()
        {
            switch (ViewType)
            {
                case ViewTypes.Entry: ActiveControl = rlHoroscopes; break;
                case ViewTypes.Birthdays: ActiveControl = ctrlBirthdayViewer; break;
                case ViewTypes.Horoscope: ActiveControl = ctrlHoroscopeViewer; break;
            }
        }

        /// <summary>
        /// The menu text names the other view: Entry and Horoscope offer Birthdays, and Birthdays
        /// offers Horoscopes. ViewType is assigned last, so it still holds the old view while focus
        /// moves.
        /// </summary>
        protected void SetViewType(ViewTypes NewLocation)
        {
            //
            // Hide all, then show appropriately
            //
            rlHoroscopes.Visible = false;
            ctrlHoroscopeViewer.Visible = false;
            ctrlBirthdayViewer.Visible = false;

            if (NewLocation == ViewTypes.Entry)
            {
                MainForm.Instance.SetAstrologyMenuItemText(Strings.Birthdays);
                ActiveControl = rlHoroscopes;
                rlHoroscopes.Visible = true;
            }
            else if (NewLocation == ViewTypes.Birthdays)
            {
                MainForm.Instance.SetAstrologyMenuItemText(Strings.Horoscopes);
                ActiveControl = ctrlBirthdayViewer;
                ctrlBirthdayViewer.Visible = true;
            }
            else if (NewLocation == ViewTypes.Horoscope)
            {
                MainForm.Instance.SetAstrologyMenuItemText(Strings.Birthdays);
                ActiveControl = ctrlHoroscopeViewer;
                ctrlHoroscopeViewer.Visible = true;
            }

            ViewType = NewLocation;
        }

        /// <summary>
        /// Returns the selector and the list handler to index 0 without calling SetViewType itself.
        /// </summary>
        public void Reset() { simpleSelector1.IndexSelected = 0; simpleSelector1.Index = 0; handler.Index = 0; }
        /// <summary>
        /// From Birthdays this goes to the list; from Entry or Horoscope it goes to Birthdays. The
        /// selector is set directly, so Invalidate is needed to repaint it.
        /// </summary>
        public void ToggleView()
        {
            if (ViewType == ViewTypes.Birthdays)
            {
                simpleSelector1.IndexSelected = 0;
                simpleSelector1.Index = 0;
                SetViewType(ViewTypes.Entry);
            }
            else
            {
                simpleSelector1.IndexSelected = 1;
                simpleSelector1.Index = 1;
                SetViewType(ViewTypes.Birthdays);
            }
            simpleSelector1.Invalidate();
        }

        #region EventHandlers
        /// <summary>
        /// The guards stop a repeated selection from resetting focus. Index 0 while a horoscope is
        /// shown still returns to the list, because Horoscope is not Entry.
        /// </summary>
        private void simpleSelector1_SelectorIndexChanged(object sender, int newIndex)
        {
            switch (newIndex)
            {
                case 0: if (ViewType != ViewTypes.Entry) { SetViewType(ViewTypes.Entry); } break;
                case 1: if (ViewType != ViewTypes.Birthdays) { SetViewType(ViewTypes.Birthdays); } break;
            }
        }

        /// <summary>
        /// The viewer's Item must be set before SetViewType makes the viewer visible.
        /// </summary>
        private void rlHoroscopes_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            ctrlHoroscopeViewer.Item = handler.SelectedItem;
            SetViewType(ViewTypes.Horoscope);
        }
        #endregion

        #region ISupportTabbing Members

        /// <summary>
        /// Back is consumed only from the horoscope view, which returns to the list. A false result
        /// leaves the key to the caller.
        /// </summary>
        public bool OnBack()
        {
            if (ViewType == ViewTypes.Horoscope)
            {
                SetViewType(ViewTypes.Entry);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// If the selector can't move down, focus drops into the current view. If the list is
        /// already at its last row, the false result is passed up unchanged.
        /// </summary>
        public bool MoveDown()
        {
            bool moved = false;
            if (ActiveControl != null)
            {
                moved = ActiveControl.MoveDown();

                if ((!moved) && ActiveControl == simpleSelector1)
                {
                    SetActiveControlByViewType();
                    moved = true;
                }
            }
            return moved;
        }

        /// <summary>
        /// At the first row of the list, up moves focus to the selector. If the selector itself
        /// can't move up, this returns false.
        /// </summary>
        public bool MoveUp()
        {
            bool moved = false;
            if (ActiveControl != null)
            {
                moved = ActiveControl.MoveUp();

                if ((!moved) && ActiveControl != simpleSelector1)
                {
                    ActiveControl = simpleSelector1;
                    moved = true;
                }
            }
            return moved;
        }

        /// <summary>
        /// Same hop to the selector as MoveUp, with the rocker flag forwarded to the child.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            bool moved = false;
            if (ActiveControl != null)
            {
                moved = ActiveControl.MoveLeft(bRocker);

                if ((!moved) && ActiveControl != simpleSelector1)
                {
                    ActiveControl = simpleSelector1;
                    moved = true;
                }
            }
            return moved;
        }

        public bool MoveRight(bool bRocker)
        {
            bool moved = false;
            if (ActiveControl != null)
            {
                moved = ActiveControl.MoveRight(bRocker);

                if ((!moved) && ActiveControl == simpleSelector1)
                {
                    SetActiveControlByViewType();
                    moved = true;
                }
            }
            return moved;
        }

        public bool Action()
        {
            bool handled = false;

            if (ActiveControl != null) { handled = ActiveControl.Action(); }

            return handled;
        }

        /// <summary>
        /// Every time this control gets focus it starts on the list view, and it reports false.
        /// </summary>
        public bool SetFocus()
        {
            SetViewType(ViewTypes.Entry);
            return false;
        }

        public bool LoseFocus()
        {
            bool lost = false;

            if (ActiveControl != null) { lost = ActiveControl.LoseFocus(); }

            return lost;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            bool handled = false;

            if (ActiveControl != null)
            {
                handled = ActiveControl.HandleKey(e);
            }
            return handled;
        }
        #endregion

        /// <summary>
        /// The handler is disposed whatever the disposing flag is, and designer components only
        /// when disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (handler != null) { handler.Dispose(); }
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            simpleSelector1 = new SimpleSelector();
            rlHoroscopes = new RenderedListControl();
            ctrlBirthdayViewer = new BirthdayViewerControl();
            ctrlHoroscopeViewer = new HoroscopeViewerControl();
            SuspendLayout();
            // 
            // simpleSelector1
            // 
            simpleSelector1.Dock = DockStyle.Top;
            simpleSelector1.Location = new Point(0, 0);
            simpleSelector1.Name = "simpleSelector1";
            simpleSelector1.Size = new Size(231, 24);
            simpleSelector1.TabIndex = 1;
            // 
            // rlHoroscopes
            // 
            rlHoroscopes.Dock = DockStyle.Fill;
            rlHoroscopes.Location = new Point(0, 24);
            rlHoroscopes.Name = "rlHoroscopes";
            rlHoroscopes.Size = new Size(231, 148);
            rlHoroscopes.TabIndex = 2;
            // 
            // ctrlBirthdayViewer
            // 
            ctrlBirthdayViewer.Dock = DockStyle.Fill;
            ctrlBirthdayViewer.Location = new Point(0, 24);
            ctrlBirthdayViewer.Name = "ctrlBirthdayViewer";
            ctrlBirthdayViewer.Size = new Size(231, 148);
            ctrlBirthdayViewer.TabIndex = 3;
            // 
            // ctrlHoroscopeViewer
            // 
            ctrlHoroscopeViewer.Dock = DockStyle.Fill;
            ctrlHoroscopeViewer.Location = new Point(0, 24);
            ctrlHoroscopeViewer.Name = "ctrlHoroscopeViewer";
            ctrlHoroscopeViewer.Size = new Size(231, 148);
            ctrlHoroscopeViewer.TabIndex = 4;
            // 
            // AstrologyControl
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(ctrlHoroscopeViewer);
            Controls.Add(ctrlBirthdayViewer);
            Controls.Add(rlHoroscopes);
            Controls.Add(simpleSelector1);
            Name = "AstrologyControl";
            Size = new Size(231, 172);
            ResumeLayout(false);

        }
        #endregion

        private SimpleSelector simpleSelector1;
        private RenderedListControl rlHoroscopes;
        private BirthdayViewerControl ctrlBirthdayViewer;
        private HoroscopeViewerControl ctrlHoroscopeViewer;
    }
}
