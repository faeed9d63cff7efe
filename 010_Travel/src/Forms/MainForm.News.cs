/*
 * Handles the main form's news and purchase menu commands and the completion of their server
 * requests. The full-story and image commands share the one ProxyControl slot. A command does
 * nothing while a control is present; otherwise it points NewsSettings.proxy at the story, builds
 * a progress control on that proxy, docks it at the bottom and subscribes a completion handler.
 * That handler removes and disposes the control, clears the slot, applies or processes the
 * received data and refreshes the affected view. Emailing a story picks an account, asks for a
 * recipient and sends the story selected in the list. ViewTypes names the views that SetViewType
 * and vType select between.
 */
using System;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Handler_Support;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Server;
using RalleNix.Server.Supercall;
using RalleNix.Interfaces;

namespace Travel.Forms
{
	public partial class MainForm : RalleNix.Forms.BaseForm
	{
        public enum ViewTypes
        {
            NONE,
            ENTRY,
            FlightStatusSearch,
            FlightScheduleSearch,
            FlightAirport,
            FlightResults,
            FlightInfo,
            HotelSearch,
            HotelOptions,
            HotelRecent,
            HotelResults,
            HotelInfo,
            TravelLinksTop,
            TravelLinksList,
            CurrencyConverter,
            LiveAssist,
            LiveAssistInfo,
            StoryList,
            Story,
            PageOne,
            Extras
        };

        #region MenuHandlers
        private void menuMarkAllRead_Click(object sender, System.EventArgs e)
        {
            // Mark all stories as read
            foreach (NewsItem item in TravelSettings.Instance.Stories)
            {
                item.ReadStory = true;
            }

            // Invalidate followed by Update repaints the list at once, so the changed read state
            // shows without waiting for the next paint.
            StoryList.Invalidate();
            StoryList.Update();
        }

        private void menuFullStory_Click(object sender, System.EventArgs e)
        {
            // Only one proxy request runs at a time; a click while the progress control still
            // exists is ignored.
            if (ProxyControl != null)
                return;

            NewsSettings.proxy.FullStoryItem = this.StoryViewerHandler.Story;
            ProxyControl = new ProxyServerProgressControl(NewsSettings.proxy);
            if (ProxyControl != null)
            {
                // The completion handler is what removes the control and clears ProxyControl, so
                // later requests can start again.
                ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_FullStory);
                ProxyControl.Dock = DockStyle.Bottom;
                Controls.Add(ProxyControl);
            }
        }

		private void menuNewsImage_Click(object sender, System.EventArgs e)
		{
            if (ProxyControl != null)
                return;

			// Display the story image for the story currently being displayed
            if (StoryViewerHandler.Story.HasImage == 'N')
            {
                MessageBox.Show(SharedStrings.NoStoryImageMsg);
                return;
            }

            // The image is fetched only once per story; a story that already holds NewsImage is
            // shown without a request.
            if (StoryViewerHandler.Story.NewsImage == null)
            {
                // Need to retrieve the image
                NewsSettings.proxy.ImageItem = this.StoryViewerHandler.Story;
                ProxyControl = new ProxyServerProgressControl(NewsSettings.proxy);
                if (ProxyControl != null)
                {
                    ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_NewsImage);
                    ProxyControl.Dock = DockStyle.Bottom;
                    Controls.Add(ProxyControl);
                }
            }
            else
            {
                ShowNewsImage(StoryViewerHandler.Story);
            }
		}

        private void menuEMailStory_Click(object sender, System.EventArgs e)
        {
            NewsItem item;
            System.Collections.Generic.List<OutlookAccount> AccountList;

            // The story to send comes from the list selection, not from the story viewer.
            item = StoryListHandler.GetSelectedItem() as NewsItem;

            AccountList = Utility.GetEMailAccounts();
            if (AccountList.Count == 0)
            {
                MessageBox.Show(SharedStrings.NoActiveEmailAcctsMsg, SharedStrings.AppName);
            }
            else
            {
                string              AcctName = string.Empty;

                // With exactly one account no dialog is shown; with several, the user chooses in
                // OutlookAccountsForm.
                if (AccountList.Count == 1)
                {
                    AcctName = AccountList[0].Name;
                }
                else
                {
                    OutlookAccountsForm AcctForm;

                    AcctForm = new OutlookAccountsForm();
                    if (AcctForm.ShowDialog() == DialogResult.OK)
                    {
                        AcctName = AcctForm.AccountName;
                    }
                    // Activate returns focus to the main form after the modal dialog closes.
                    this.Activate();
                }

                // If the account dialog was cancelled, AcctName is still empty and the command
                // ends without sending.
                if (AcctName != string.Empty)
                {
                    OutlookEMailForm EMailForm = new OutlookEMailForm();

                    if (EMailForm.ShowDialog() == DialogResult.OK)
                    {
                        Utility.EMail(AcctName, EMailForm.rfTo.StrFieldValue, item.Title, item.Story, item.NewsImage);
                    }
                    this.Activate();
                }
            }
        }
        #endregion

        #region Proxy Request Completion Methods
        private void ProxyControl_ProxyRequestCompleted_NewsStories(object sender)
        {
            // Remove the proxy progress bar control
            SupercallProxyServer	s = (SupercallProxyServer) ProxyControl.ProxyServer;

            Controls.Remove(ProxyControl);
            ProxyControl.Dispose();
            ProxyControl = null;

            // With no data stream the stories, banner and view are left as they were.
            if (s.dataStream != null)
            {
                // Process the retrieved stories
                s.ProcessResponse();

                UpdateAdBanner();

                // The list handler is given the refreshed story collection, then the current view
                // is set again so it redraws with it.
                StoryListHandler.Stories = TravelSettings.Instance.Stories;
                SetViewType(ViewType);
            }
        }

		private void ProxyControl_ProxyRequestCompleted_NewsImage(object sender)
		{
			NewsItem	item = NewsSettings.proxy.Item;

			// Remove the proxy progress bar control
			Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			NewsSettings.proxy.ApplyData();

            ShowNewsImage(item);
		}

        private void ProxyControl_ProxyRequestCompleted_FullStory(object sender)
        {
			// Remove the proxy progress bar control
			Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			NewsSettings.proxy.ApplyData();

            // The viewer is given its handler again before the forced repaint, so the applied full
            // story is drawn.
            StoryViewer.SupportStoryViewer = StoryViewerHandler;
            StoryViewer.Invalidate();
            StoryViewer.Update();
            // The story menu is rebuilt only if the Story view is still showing when the request
            // completes.
            if (ViewType == ViewTypes.Story)
                ManageStoryViewerMenu();
        }
        #endregion

        /// <summary>
        /// Setting vType switches the form to the LiveAssistInfo view.
        /// </summary>
        private new void menuItemMoreInfo_Click(object sender, System.EventArgs e)
        {
            vType = ViewTypes.LiveAssistInfo;
        }

        private void menuItemPurchase_Click(object sender, EventArgs e)
        {
            PurchaseForm f = new PurchaseForm();

            f.FormPurchaseMode = RalleNix.Forms.PurchaseForm.PurchaseMode.Channels;
            // Any exception from the dialog or the menu update is caught and dropped; in that case
            // Activate is skipped.
            try
            {
                f.Alias = "FLIGHT";
                f.Owner = this;
                f.ShowDialog();
                Utility.ManagePurchaseMenuItem(menuItemPurchase, "FLIGHT");
                Activate();
            }
            catch
            {
            }
        }
	}
}
