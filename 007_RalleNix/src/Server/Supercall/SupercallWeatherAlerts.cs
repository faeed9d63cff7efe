/*
 * Requests weather watches and warnings for one location and stores them on that LocationItem. The
 * first parameter names the location, the other three are empty. ProcessResponse splits the reply
 * on "~" and returns false on an error token. Otherwise it calls ClearCache(4) on the item and
 * reads an optional watch section, then an optional warning section, each a count followed by
 * fixed-size records, before stamping the location list's update time.
 */
using System;
using System.Text;
using System.Web;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public class SupercallWeatherAlerts : ISupportSupercall
	{
		protected LocationItem		item					= null;
		protected LocationItem		origItem				= null;
		public string ChannelTitle							= "Express Weather";
		protected string Delimiter							= "~";
		protected string ProductID							= "WEA";
		protected string FeedID								= "w_ww";
		

		public SupercallWeatherAlerts(LocationItem item)
		{
			
			// Only origItem is set; the item field stays null and every method here uses origItem.
			origItem		= item;
		}
		protected string ConstructP1()
		{
			string	value = "";
			// City form is used when requested or when no postal code exists. Country "FR", city
			// "Paris" gives "Paris,FR"; "US" adds the state, as in "Austin,TX,US"; otherwise
			// postal code "10001" gives "10001,US".
			if (origItem.UseCityState || origItem.PostalCode.Length == 0)
			{
				bool bNoStates = ((origItem.Country != "US") && (origItem.Country != "CN"));

				if (bNoStates)
				{
					value = string.Format("{0},{1}", origItem.City, origItem.Country);
				}
				else
				{
					value = string.Format("{0},{1},{2}", origItem.City, origItem.State, origItem.Country);    
				}
			}

			else
			{
				value = string.Format("{0},{1}", origItem.PostalCode, origItem.Country);
			}
			
			return value;
		}
		protected string ConstructP2() { return ""; }
		protected string ConstructP3() { return ""; }
		protected string ConstructP4() { return ""; }
		
		public string GetDesc() { return "Weather Alerts"; }
		public string GetCommand() { return ProductID + "_" + FeedID; }
		public void ConstructURL(int id, StringBuilder urlBuf)
		{
			urlBuf.Append("&" + ProductID + "_p1_" + id + "=" + ConstructP1()); 
			urlBuf.Append("&" + ProductID + "_p2_" + id + "=" + ConstructP2()); 
			urlBuf.Append("&" + ProductID + "_p3_" + id + "=" + ConstructP3()); 
			urlBuf.Append("&" + ProductID + "_p4_" + id + "=" + ConstructP4());
		}
		public bool ProcessResponse(string data, ProxyServerBase psBase)
		{
			psBase.delimiter = Delimiter;
			string[]		cStrings	= psBase.SplitOnDelimiter(data);
			int				ndx			= 0;

			string			resultStr = cStrings[ndx];
			if (resultStr.IndexOf("start") >= 0)
			{
				// The start marker moves parsing to token 1. If neither start nor error is found,
				// parsing begins at token 0.
				ndx++;
			}
			else if ((ndx=resultStr.IndexOf("error")) >= 0)
			{
				// Here ndx holds the position of "error" inside the first token, not a token
				// index. The method returns false whatever HandleInvalidLogin returns.
				if (!Utility.HandleInvalidLogin(cStrings[0], psBase))
				{
					int iEndErrorIndex = resultStr.IndexOf("</WEA_");

					string error	= resultStr.Substring(ndx, iEndErrorIndex-ndx);
				}

				return false;
			}

			origItem.ClearCache(4);
			
			if (cStrings[ndx].Equals("watch"))
			{
				ndx++;
				// A count token precedes the records. Each record takes six tokens: one skipped,
				// then title, office, issue time, expiration and description. A count of 2
				// consumes 12 tokens after the count.
				int numWatch		= int.Parse(cStrings[ndx++]);
				for (int i = 0; i < numWatch; i++)
				{
					WeaWatchItem newWatchItem		= new WeaWatchItem();
					ndx++;
					newWatchItem.Title				= cStrings[ndx++];
					newWatchItem.IssuingOffice		= cStrings[ndx++];
					newWatchItem.IssueTime			= cStrings[ndx++];
					newWatchItem.ExpirationTime		= cStrings[ndx++];
					newWatchItem.Description		= cStrings[ndx++];

					origItem.AddItem(newWatchItem, LocationItem.CacheTypeEnum.WatchItemsCache);
				}
			}
			// Checked at wherever the watch section left ndx, or at the first data token if there
			// was no watch section.
			if (cStrings[ndx].Equals("warning"))
			{
				ndx++;
				int numWatch		= int.Parse(cStrings[ndx++]);
				for (int i = 0; i < numWatch; i++)
				{
					WeaWatchItem newWatchItem		= new WeaWatchItem();
					ndx++;
					newWatchItem.Title				= cStrings[ndx++];
					newWatchItem.IssuingOffice		= cStrings[ndx++];
					newWatchItem.IssueTime			= cStrings[ndx++];
					newWatchItem.ExpirationTime		= cStrings[ndx++];
					newWatchItem.Description		= cStrings[ndx++];

					// Warnings are stored in the same WatchItemsCache as watches.
					origItem.AddItem(newWatchItem, LocationItem.CacheTypeEnum.WatchItemsCache);
				}
			}
			Handler_Support.LocationListHandler.DateLastUpdated = System.DateTime.Now;
			
			return true;
		}
	}
}
