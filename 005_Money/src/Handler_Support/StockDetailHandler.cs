using System;
using System.Drawing;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Data;

namespace Money.Handler_Support
{
	/// <summary>
	/// Feeds one StockItem to a StoryViewerControl: the change icon, the symbol and company as
	/// title, and one "label: value" line per quote field as text.
	/// </summary>
	public class StockDetailHandler:ISupportStoryViewer
	{
		/// <summary>
		/// The stock shown; null shows an empty page.
		/// </summary>
		public StockItem Stock=null;

		/// <summary>
		/// The same icons as the portfolio rows: up, down or unchanged.
		/// </summary>
		public Image GetStoryImage()
		{
			if(Stock==null)return null;
			if(Stock.Change<0)return Utility.LoadImage("ExpressResources.Money.down.png");
			if(Stock.Change>0)return Utility.LoadImage("ExpressResources.Money.up.png");
			return Utility.LoadImage("ExpressResources.Money.unknown.png");
		}

		public string GetStoryTitle()
		{
			if(Stock==null)return string.Empty;
			return (Stock.Symbol+" "+Stock.Company).Trim();
		}

		/// <summary>
		/// Lines are separated by "\r", as StoryHandler separates the timestamp from the story.
		/// </summary>
		public string GetStoryText()
		{
			if(Stock==null)return string.Empty;
			return Stock.Date+" "+Stock.Time+"\r"+
				"Last: "+Utility.FormatCurrency(Stock.Trade,0)+"\r"+
				"Change: "+Utility.FormatSigned(Stock.Change,0)+" ("+Utility.FormatPercent(Stock.PercentChange,0)+")\r"+
				"Open: "+Utility.FormatCurrency(Stock.Open,0)+"\r"+
				"Previous close: "+Utility.FormatCurrency(Stock.PreviousClose,0)+"\r"+
				"Day range: "+Utility.FormatCurrency(Stock.DayLow,0)+" - "+Utility.FormatCurrency(Stock.DayHigh,0)+"\r"+
				"52-week range: "+Stock.YearRange+"\r"+
				"Bid: "+Utility.FormatCurrency(Stock.Bid,0)+"\r"+
				"Ask: "+Utility.FormatCurrency(Stock.Ask,0)+"\r"+
				"Volume: "+Stock.Volume.ToString("#,##0");
		}
	}
}
