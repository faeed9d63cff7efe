using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Controls;

namespace Money.UserControls
{
  /// <summary>
  /// Composite Control for portfolio
  /// </summary>
  public class StockMainView : UserControl, ISupportTabbing
  {
    /// <summary>
    /// primary list
    /// </summary>
    private RenderedListControl   StockList = new RenderedListControl();
    /// <summary>
    /// This is public so callers share the handler that supplies the rows and tracks the selection.
    /// </summary>
    public  Money.Handler_Support.StockListHandler StockListHandler = new Money.Handler_Support.StockListHandler();
    #region Designer Code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// enforce disposing of resources
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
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
			this.SuspendLayout();
			// 
			// StockMainView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Name = "StockMainView";
			this.ResumeLayout(false);
		}
		#endregion
    #endregion

    public StockMainView()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      StockList.Dock = DockStyle.Fill;
      // DeleteStock and SelectedIndex read the selection back from this same handler instance.
      StockList.SupportRenderedListHandler = StockListHandler;
      StockList.Visible = true;
      StockList.ListItemSelected += new RalleNix.Controls.ListItemSelected(StockList_ListItemSelected);
      Controls.Add(StockList);
    }
    /// <summary>
    /// Reports the handler's selection, not the list control's.
    /// </summary>
    public int SelectedIndex
    {
      get
      {
        return StockListHandler.GetSelectedIndex();
      }
    }
    private void StockList_ListItemSelected(object sender, RalleNix.Controls.RenderedListEventArgs e)
    {
      // The parent must be the MainForm, because both branches below call into it.
      Money.Forms.MainForm mf = Parent as Money.Forms.MainForm;
      // The list row index is used directly as a portfolio index, so rows must stay in Items
      // order.
      StockItem si = MoneySettings.Instance.Items[e.SelectedIndex];
      // A stock with no cached data goes through an update before its details open. A stock with
      // data opens its details at once.
      if (!si.HasData())
      {
        string sMessage = "There is no cached data for " + si.Symbol + ". Would you like to update it now?";
        DialogResult dr = MessageBox.Show(sMessage,
                                           "",
                                           MessageBoxButtons.YesNo,
                                           MessageBoxIcon.Question,
                                           MessageBoxDefaultButton.Button1);
        if (dr == DialogResult.Yes)
        {
          // The detail view is passed as the target of the update rather than being switched to
          // here.
          mf.HandleUpdate(Money.Forms.MainForm.ViewTypes.STOCK_DETAIL);
        }
      }
      else
      {
        // Setting vType switches the main form to the detail view.
        mf.vType = Money.Forms.MainForm.ViewTypes.STOCK_DETAIL;
      }
    }
    /// <summary>
    /// enforce refresh on all controls when refreshing main control
    /// </summary>
    public override void Refresh()
    {
      base.Refresh ();
      StockList.Refresh ();
    }
    /// <summary>
    /// Removes the selected stock only after the user confirms. It does nothing when the portfolio
    /// is empty or no item is selected.
    /// </summary>
    public void DeleteStock()
    {
      MoneySettings settings = MoneySettings.Instance;
      if (settings.Items.Count > 0)
      {
        StockItem item = StockListHandler.GetSelectedItem() as StockItem;
        if (item != null)
        {
          DialogResult dr = MessageBox.Show("Remove " + item.Symbol + "?",
                                                            "Confirm",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Question,
                                                            MessageBoxDefaultButton.Button1);
          if (dr == DialogResult.Yes)
          {
            // Repaint only when Remove reports that the item was found and taken out.
            if (settings.Items.Remove(item))
            {
              StockList.Invalidate();
              Invalidate();
            }
          }
        }
      }
    }
    #region ISupportTabbing
    /// <summary>
    /// All tabbing calls are forwarded to the list, which owns navigation and focus.
    /// </summary>
    bool ISupportTabbing.MoveDown()
    {
      return StockList.MoveDown();
    }
    bool ISupportTabbing.MoveUp()
    {
      return StockList.MoveUp();
    }
    bool ISupportTabbing.MoveLeft(bool bRocker)
    {
      return StockList.MoveLeft(bRocker);
    }
    bool ISupportTabbing.HandleKey(KeyEventArgs args)
    {
      return StockList.HandleKey(args);
    }
    bool ISupportTabbing.MoveRight(bool bRocker)
    {
      return StockList.MoveRight(bRocker);
    }
    bool ISupportTabbing.Action()
    {
      return StockList.Action();
    }
    bool ISupportTabbing.SetFocus()
    {
      return StockList.SetFocus();
    }
    bool ISupportTabbing.LoseFocus()
    {
      return StockList.LoseFocus();
    }
    #endregion
  }

  /// <summary>
  /// Home menu where each row opens one section of the app.
  /// </summary>
  public class EntryControl : UserControl, ISupportTabbing
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// list control
    /// </summary>
    private RenderedListControl EntryList = new RenderedListControl();
    /// <summary>
    /// renderer
    /// </summary>
    private Money.Handler_Support.EntryListHandler	EntryListHandler = new Money.Handler_Support.EntryListHandler();
    #region Generated Code
    /// <summary>
    /// enforce dispose of resources
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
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
			this.SuspendLayout();
			// 
			// EntryControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Name = "EntryControl";
			this.ResumeLayout(false);
		}
		#endregion
    #endregion

    public EntryControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      EntryList.ListItemSelected += new RalleNix.Controls.ListItemSelected(EntryList_ListItemSelected);
      EntryList.Dock = DockStyle.Fill;
      EntryList.SupportRenderedListHandler = EntryListHandler;
      EntryList.Visible = true;
      Controls.Add(EntryList);
    }
    public override void Refresh()
    {
      base.Refresh ();
      // The list is invalidated rather than refreshed, so it repaints on the next paint cycle.
      EntryList.Invalidate ();
    }
    /// <summary>
    /// Rebuilds the rows from the news settings, e.g. after the settings form changed them.
    /// </summary>
    public void UpdateAvailableItems()
    {
      EntryListHandler.UpdateAvailableItems();
      EntryList.Invalidate();
    }
    private void EntryList_ListItemSelected(object sender, RalleNix.Controls.RenderedListEventArgs e)
    {
      Money.Forms.MainForm mf = Parent as Money.Forms.MainForm;
      MoneySettings settings = MoneySettings.Instance;
      // Maps the visible row to a fixed menu slot. Slots 0 to 3 are the sections below, and any
      // other value is ignored. A shown ad takes the first row, ahead of the slots.
      int j = settings.GetActualIndex(EntryListHandler.ShowAd() ? e.SelectedIndex - 1 : e.SelectedIndex);
      switch (j)
      {
        case 0:
          var bCanLaunch = true;
          // The portfolio opens only when the MONEY channel may launch. Otherwise the selection
          // does nothing.
          bCanLaunch = ChannelManagement.CanLaunch("MONEY");
          if (bCanLaunch)
          {
            // Update portfolio if the AutoUpdate flag has been set or the portfolio is empty
            if (MoneySettings.AutoUpdatePortfolio || settings.Items.Count == 0)
            {
              // The update is requested before the view switches to the portfolio.
              mf.HandleUpdate(Money.Forms.MainForm.ViewTypes.STOCK_MAIN);
            }
            mf.vType = Money.Forms.MainForm.ViewTypes.STOCK_MAIN;
          }
          break;
        case 1:
          mf.vType = Money.Forms.MainForm.ViewTypes.MKT_NEWS;
          break;
        case 2:
          mf.vType = Money.Forms.MainForm.ViewTypes.BUSINESS_NEWS;
          break;
        case 3:
          mf.vType = Money.Forms.MainForm.ViewTypes.SCOTT_BURNS;
          break;
        default:
          break;
      }
    }
    #region ISupportTabbing
    bool ISupportTabbing.MoveDown()
    {
      return EntryList.MoveDown();
    }
    bool ISupportTabbing.MoveUp()
    {
      return EntryList.MoveUp();
    }
    bool ISupportTabbing.HandleKey(KeyEventArgs args)
    {
      // Keys are not passed to the menu list. Only the navigation and action calls reach it.
      return false;
    }
    bool ISupportTabbing.MoveLeft(bool bRocker)
    {
      return EntryList.MoveLeft(bRocker);
    }
    bool ISupportTabbing.MoveRight(bool bRocker)
    {
      return EntryList.MoveRight(bRocker);
    }
    bool ISupportTabbing.Action()
    {
      return EntryList.Action ();
    }
    bool ISupportTabbing.SetFocus()
    {
      return EntryList.SetFocus ();
    }
    bool ISupportTabbing.LoseFocus()
    {
      return EntryList.LoseFocus ();
    }
    #endregion
  }
}
