/*
 * Builds the request parameters for the stock feed and parses its reply into MoneySettings.
 * ConstructURL appends three parameters, each set to "null". ProcessResponse splits the reply on
 * "~", stops on an error token, then sorts each StockItem into the Dow, Nasdaq and S&P slots or
 * the general item list.
 */
using System;
using System.Text;
using System.Web;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public class SupercallMoneyFreeStocks : ISupportSupercall
	{
		public string ChannelTitle						= "Express Money";
		protected string Delimiter						= "~";
		protected string ProductID						= "STI";
		protected string FeedID							= "s_i";
				

		protected string ConstructP1() { return "null"; }
		protected string ConstructP2() { return "null"; }
		protected string ConstructP3() { return "null"; }
		
		public string GetDesc() { return "Money Free Stocks"; }
		public string GetCommand() { return ProductID + "_" + FeedID; }
		public void ConstructURL(int id, StringBuilder urlBuf)
		{
			// For id 3 this appends "&STI_p1_3=null&STI_p2_3=null&STI_p3_3=null".
			urlBuf.Append("&" + ProductID + "_p1_" + id + "=" + ConstructP1()); 
			urlBuf.Append("&" + ProductID + "_p2_" + id + "=" + ConstructP2()); 
			urlBuf.Append("&" + ProductID + "_p3_" + id + "=" + ConstructP3()); 
		}
		public bool ProcessResponse(string data, ProxyServerBase psBase)
		{
			psBase.delimiter = Delimiter;

			string[]	cStrings	= psBase.SplitOnDelimiter(data);
			// Integer division: any trailing tokens that do not fill a whole record are ignored.
			int			iNumStocks	= cStrings.Length / StockItem.NumberFields;
			int			iStart		= 0;

			if (cStrings[0].IndexOf("error") >= 0)
			{
				Utility.HandleInvalidLogin(cStrings[0], psBase);
				return false;
			}
			if (cStrings[0].IndexOf("start") >= 0)
			{
				iStart++;
			}
			for (int i = 0; i < iNumStocks; i++)
			{
				// The +1 skips the first token, the reply marker, so with n fields per record,
				// record 2 starts at token 2n+1. The offset is recomputed on each pass, so how far
				// StockItem advances it has no effect on the next record.
				int				offset	= (i * StockItem.NumberFields) + 1;
				StockItem		item	= new StockItem(cStrings, ref offset);
			
				if (item.Symbol == ".DJI")
				{
					MoneySettings.Instance.DJ = item;
				}
				else if (item.Symbol == ".IXIC")
				{
					MoneySettings.Instance.NASDAQ = item;
				}
				else if (item.Symbol == ".SPX")
				{
					MoneySettings.Instance.SP = item;				
				}
				else
				{

					// Other symbols are appended to Items, which is not cleared here.
					MoneySettings.Instance.Items.Add(item);
				}
			}

			return true;
		}

	}
}
