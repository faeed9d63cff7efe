using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Controls;
using RalleNix.Data;
using Money.Data;

namespace Money.Handler_Support
{
	/// <summary>
	/// EntryListHandler
	/// </summary>
	internal class EntryListHandler:ISupportRenderedList,ISupportTabbing
	{
		/// <summary>
		/// Null when ads are off or the cache gave none; ShowAd checks both.
		/// </summary>
		protected AdvertisingItem MoneyAd=null;
		protected int Index=0;
		/// <summary>
		/// Holds category keys only. The ad is not stored, so display rows sit one above Items
		/// indexes while ShowAd is true.
		/// </summary>
		protected System.Collections.Generic.List<string> Items=new System.Collections.Generic.List<string>(4);

		/// <summary>
		/// Constructor for EntryListHandler
		/// </summary>
		public EntryListHandler()
		{
			GetNextAd();
			UpdateAvailableItems();
		}

		/// <summary>
		/// STOCKS is always first, and enabled categories follow in fixed order. With an ad shown,
		/// Index 1 selects STOCKS rather than the ad.
		/// </summary>
		public void UpdateAvailableItems(){
			Items.Clear();
			Items.Add("STOCKS");
			if(ShowAd()){
				Index=1;
			}
			else{
				Index=0;
			}
			if(RalleNix.Data.MoneySettings.MarketNews)Items.Add("MARKET");
			if(RalleNix.Data.MoneySettings.BusinessNews)Items.Add("BUSINESS");
			if(RalleNix.Data.MoneySettings.BurnsNews)Items.Add("BURNS");
		}

		/// <summary>
		/// Function to refetch ad
		/// </summary>
		public void GetNextAd()
		{
			// With ads off, an earlier MoneyAd is kept, but ShowAd hides it because it also checks
			// the flag.
			if (RalleNix.Data.ExpressSettings.ShowMoneyAds)
			{
				MoneyAd=AdvertisingCache.GetNextMoneyAd();
			}
		}

		/// <summary>
		/// Count this ad as an impression
		/// </summary>
		public void CountAdImpression()
		{
			// The guard keeps Impression from being called on a null ad.
			if (ShowAd())
			{
				MoneyAd.Impression();
			}
		}

		/// <summary>
		/// Return if an ad is to be shown
		/// </summary>
		/// <returns></returns>
		public bool ShowAd()
		{
			return RalleNix.Data.ExpressSettings.ShowMoneyAds && MoneyAd!=null;
		}

		/// <summary>
		/// Accessor to get currently selected index
		/// </summary>
		/// <returns>Selected index</returns>
		public int GetSelectedIndex()
		{
			return Index;
		}

		/// <summary>
		/// Accessor to get currently selected item
		/// </summary>
		/// <returns>Category key of the selected item, null for the ad</returns>
		public object GetSelectedItem()
		{
			// With an ad, row 0 is the ad and Index 2 maps to Items[1]. Returns null for the ad
			// row and for out-of-range indexes.
			int itemIndex=Index;
			if(ShowAd())
			{
				if(Index==0)
				{
					return null;
				}
				itemIndex=Index-1;
			}
			if(itemIndex>=0 && itemIndex<Items.Count)
			{
				return Items[itemIndex];
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Accessor to get number of items in list
		/// </summary>
		/// <returns>Items in list</returns>
		public int GetNumItems()
		{
			// For example, STOCKS, two news categories and an ad give 4 rows.
			return Items.Count+(ShowAd()?1:0);
		}
		
		/// <summary>
		/// Accessor to get item size
		/// </summary>
		/// <returns>Item size</returns>
		public int GetItemSize()
		{
			// All rows share one height, the larger of 20 and the ad image height; a 32-pixel ad
			// makes every row ScaleY(32).
			int baseSize=20;

			if(ShowAd() && MoneyAd.Image!=null)
			{
				int adHeight=MoneyAd.Image.Height;
				if(adHeight>baseSize)
				{
					baseSize=adHeight;
				}
			}
			

			return Configuration.ScaleY(baseSize);
		}

		/// <summary>
		/// Function to render the item at the specified index
		/// </summary>
		/// <param name="g">Graphics object</param>
		/// <param name="rc">Rectangle</param>
		/// <param name="ndx">index of item to render</param>
		/// <param name="controlHasFocus">true of the engoing control has the focus</param>
		public void DrawItem(Graphics g,Rectangle rc, int ndx,bool controlHasFocus)
		{
			StringFormat sf=new StringFormat();
			if (ndx==Index)	// use shaded background (highlight current list item) 
			{
				if(controlHasFocus)
				{
					g.FillRectangle(Constants.ShadingBrush,rc);
				}
				else
				{
					g.FillRectangle(Constants.InactiveShadingBrush,rc);
				}
			}

			if(ShowAd())
			{
				// Draw the ad for item 0
				if(ndx==0)
				{
					if (MoneyAd.Image!=null)
					{
						int y=rc.Top+rc.Height/2-MoneyAd.Image.Height/2;
						int x=rc.Left+rc.Width/2-MoneyAd.Image.Width/2;
						g.DrawImage(MoneyAd.Image,x,y);
					}
					else
					{
						sf.Alignment=StringAlignment.Center;
						sf.LineAlignment=StringAlignment.Center;
						g.DrawString(MoneyAd.adText,Constants.FontBold,Constants.BlackBrush,rc,sf);
					}
                    g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
					return;
				}
				else
				{
					// Converts the display row to an Items index past the ad row.
					ndx--;	// Account for ad
				}

			}

			
			Font normalFont=Constants.FontBold;
			Image image=null;
			string name=string.Empty;

			System.Collections.Generic.List<NewsItem> articleList=null;

			int count=0;
			int readCount=0;

			// Items holds only the four keys added by UpdateAvailableItems; any other key would
			// leave the name empty and the image null.
			switch(Items[ndx])
			{
				case "STOCKS":
					name=Strings.PortfolioTracking;
					image=Utility.LoadImage("ExpressResources.Money.portfolio_small.png");
					// A non-zero readCount keeps the STOCKS row bold.
					readCount=1;	// The stocks item is always read
					break;
				case "MARKET":
					name=Strings.MarketNews;
					image=Utility.LoadImage("ExpressResources.Money.marketnews_small.png");
					// readCount is filled through ref. The category passed, "MARKETS", differs
					// from the list key "MARKET".
					articleList=RalleNix.Data.MoneySettings.Instance.ProxyAP.GetItemsForCategory("MARKETS",ref readCount);
					break;
				case "BUSINESS":
					name=Strings.BusinessFinancialNews; 
					image=Utility.LoadImage("ExpressResources.Money.business_small.png");
					articleList=RalleNix.Data.MoneySettings.Instance.ProxyAP.GetItemsForCategory("BUSINESS",ref readCount);
					break;
				case "BURNS":
					name=Strings.ScottBurnsColumns;
					image=Utility.LoadImage("ExpressResources.Money.scottburns_small.png");
					articleList=RalleNix.Data.MoneySettings.Instance.ProxyUClick.GetItemsForCategory("BURNS",ref readCount);
					break;
			}

			if(articleList!=null)
			{
				count=articleList.Count;
			}
			
			
			// Rows with a readCount of 0 use the normal font; the others stay bold.
			if(readCount==0)
			{
				normalFont=Constants.FontNormal;
			}


			// Draw image
			int namex=0;
			if (image!=null)
			{
				int imgy=rc.Top+(GetItemSize()-image.Height)/2;
				Utility.DrawImageTransparent(g,image,2,imgy);
				namex=image.Width;
				image.Dispose();
			}
			// Draw # of new stories
			sf.Alignment=StringAlignment.Far;
			sf.LineAlignment=StringAlignment.Center;
			// ndx is already shifted past the ad, so 0 is always STOCKS. Other rows show
			// "(readCount/count)", for example "(3/10)".
			if (ndx>0) // Don't show this for 'portfolio'
			{
				string displayCount="("+readCount.ToString()+"/"+count.ToString()+")";
				g.DrawString(displayCount,normalFont,Constants.BlackBrush,rc,sf);
			}
			// Draw Category name
			sf.Alignment=StringAlignment.Near;
			sf.LineAlignment=StringAlignment.Center;
			rc.X+=namex+5;
			g.DrawString(name,normalFont,Constants.BlackBrush,rc,sf);
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}
		
		/// <summary>
		/// Function to handle keypress in renderedListControl
		/// </summary>
		/// <param name="e">KeyEventArgs</param>
		/// <returns>true if handled, false otherwise</returns>
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		/// <summary>
		/// Support function to move down one item
		/// </summary>
		/// <returns>true if moved, false otherwise</returns>
		public bool MoveDown()
		{
			if(Index<GetNumItems()-1)
			{
				Index++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Support function to move up one item
		/// </summary>
		/// <returns>true if moved, false otherwise</returns>
		public bool MoveUp()
		{
			if (Index>0)
			{
				Index--;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Support function to move left/right one page
		/// </summary>
		/// <param name="bRocker">was keypress from rocker or arrow-key</param>
		/// <returns>true if moved, false otherwise</returns>
		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Support function to move left/right one page
		/// </summary>
		/// <param name="bRocker">was keypress from rocker or arrow-key</param>
		/// <returns>true if moved, false otherwise</returns>
		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Function to handle action
		/// </summary>
		/// <returns>true if handled</returns>
		public bool Action()
		{
			bool adClicked=false;
			bool handled=false;
			// Only the ad row acts here. Category rows return false, and adClicked is not used.
			if(ShowAd() && Index==0)
			{
				handled=MoneyAd.Action(out adClicked);
			}
			return handled;
		}

		/// <summary>
		/// Do Nothing
		/// </summary>
		/// <returns></returns>
		public bool SetFocus()
		{
			return false;
		}

		/// <summary>
		/// Do Nothing
		/// </summary>
		/// <returns></returns>
		public bool LoseFocus()
		{
			return false;
		}

		/// <summary>
		/// Process mouse event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// All rows share GetItemSize: y = 50 with 20-pixel rows gives row 2, which with an ad
			// shown is Items[1].
			int pos=e.Y/GetItemSize();
			if (pos>=GetNumItems())return;
			if(pos!=Index)
			{
				Index=pos;
			}
		}

	}
}
