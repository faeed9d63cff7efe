using System.Drawing;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using Money.Data;

namespace Money.Handler_Support
{
	/// <summary>
	/// StockTickerHandler is an ISupportTicker
	/// </summary>
	public class StockTickerHandler:ISupportTicker
	{
		/// <summary>
		/// Set by GetTickerStringSize, and DrawTicker draws it in the fallback case, so the size
		/// must be computed before drawing; CreateTickerImage keeps that order.
		/// </summary>
		string _TickerString=string.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		public StockTickerHandler()
		{
		}

		/// <summary>
		/// Accessor to get size of ticker string
		/// </summary>
		/// <param name="g">Graohics</param>
		/// <returns>Size of string</returns>
		private SizeF GetTickerStringSize(Graphics g)
		{
			// This string only sizes the bitmap, while DrawTicker lays out its own text. Changes
			// to the drawn text should be mirrored here to keep the bitmap wide enough.
			StockItem sdj=MoneySettings.Instance.DJ;
			StockItem snasdaq=MoneySettings.Instance.NASDAQ;
			StockItem ssp=MoneySettings.Instance.SP;

			SizeF sz=new SizeF();
			if (sdj!=null && snasdaq!=null && ssp!=null)
			{
				// "####0.00" always gives two decimals: 10234.5 becomes "10234.50". The
				// two-section change format forces a sign: -12.3 becomes "-12.30", and zero uses
				// the first section, "+0.00". The delay text follows the date, as it is drawn.
				_TickerString="DJ: "+sdj.Trade.ToString("####0.00")+",  "+sdj.Change.ToString("+###0.00;-###0.00")+"    "+
					"NASDAQ: "+snasdaq.Trade.ToString("####0.00")+",  "+snasdaq.Change.ToString("+###0.00;-###0.00")+"    "+
					"S&P 500: "+ssp.Trade.ToString("####0.00")+",  "+ssp.Change.ToString("+###0.00;-###0.00")+"    "+
					RalleNix.Data.MoneySettings.Instance.DateLastUpdated.ToString("MM/dd/yyyy, h:mmtt")+"  "+Strings.TwentyMinDelay;
			}
			else
			{
				_TickerString=Strings.UpdateToSeeMajorIndices;
			}
			Font normalFont=Constants.FontBold;
			sz=g.MeasureString(_TickerString,normalFont);
			return sz;
		}


		/// <summary>
		/// Function to Draw Stock Item
		/// </summary>
		/// <param name="g">Graphics surface</param>
		/// <param name="item"></param>
		/// <param name="offset"></param>
		/// <param name="label"></param>
		/// <param name="rc">Window Frame</param>
		/// <param name="sf">FontFormaat</param>
		/// <returns></returns>
		private int DrawStockItem(Graphics g,StockItem item,int offset,string label,Rectangle rc,StringFormat sf)
		{
			Brush brush=null;
			// No change draws black, a rise green and a fall red.
			if(item.Change==0.0f)
			{
				brush=Constants.BlackBrush;
			}
			else if(item.Change>0.0f)
			{
				brush=Constants.DkGreenBrush;
			}
			else if(item.Change<0.0f)
			{
				brush=Constants.RedBrush;
			}
			// Each piece is drawn from offset, and offset then advances by its measured width, so
			// the next index follows directly.
			g.DrawString(label,Constants.FontNormal,brush,new Rectangle(offset,rc.Top,rc.Width-offset,rc.Height),sf);
			offset+=g.MeasureString(label,Constants.FontNormal).ToSize().Width;
			string str=item.Trade.ToString("####0.00")+",  "+item.Change.ToString("+###0.00;-###0.00")+"    ";
			g.DrawString(str,Constants.FontBold,brush,new Rectangle(offset,rc.Top,rc.Width-offset,rc.Height),sf);
			offset+=g.MeasureString(str,Constants.FontBold).ToSize().Width;
			return offset;
		}

		/// <summary>
		/// DrawTicker function
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">Rectangle</param>
		private void DrawTicker(Graphics g,Rectangle rc)
		{
			int imageWidth=rc.Width;
			g.FillRectangle(Constants.WhiteBrush,0,0,imageWidth,rc.Height);
			StringFormat sf=new StringFormat();
			sf.LineAlignment=StringAlignment.Center;
			sf.Alignment=StringAlignment.Near;

			// Falls back when any index is missing, drawing the message stored by
			// GetTickerStringSize.
			if(MoneySettings.Instance.DJ==null || MoneySettings.Instance.NASDAQ==null || MoneySettings.Instance.SP==null)
			{
				g.DrawString(_TickerString,Constants.FontBold,Constants.BlackBrush,rc,sf);
				return;
			}

			int offset=rc.Left;
			offset=DrawStockItem(g,MoneySettings.Instance.DJ,offset,"DJ: ",rc,sf);
			offset=DrawStockItem(g,MoneySettings.Instance.NASDAQ,offset,"NASDAQ: ",rc,sf);
			offset=DrawStockItem(g,MoneySettings.Instance.SP,offset,"S&P 500: ",rc,sf);

			string str=MoneySettings.Instance.DateLastUpdated.ToString("MM/dd/yyyy, h:mmtt")+"  ";
			g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,new Rectangle(offset,rc.Top,rc.Width-offset,rc.Height),sf);
			offset+=g.MeasureString(str,Constants.FontNormal).ToSize().Width;
			g.DrawString(Strings.TwentyMinDelay,Constants.FontBold,Constants.BlackBrush,new Rectangle(offset,rc.Top,rc.Width-offset,rc.Height),sf);

            g.DrawLine(Constants.SeparatorLinePen, rc.Left, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		/// <summary>
		/// Create Ticker Image
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="height">Height of ticker image</param>
		/// <returns></returns>
		public Image CreateTickerImage(Graphics g,int height)
		{
			// The bitmap is exactly the measured string width.
			int stringWidth=GetTickerStringSize(g).ToSize().Width;
			Image img=new Bitmap(stringWidth,height);
			DrawTicker(Graphics.FromImage(img),new Rectangle(0,0,stringWidth,height));
			return img;
		}
		/// <summary>
		/// Get the number of pizels to move the ticker on each timer update
		/// </summary>
		/// <returns></returns>
		public int GetTickerMovementPixels()
		{
			// At 4 pixels per 150 ms tick, the ticker scrolls about 27 pixels per second.
			return 4;
		}

		/// <summary>
		/// Get time, in milli seconds, between the timer updates
		/// </summary>
		/// <returns></returns>
		public int GetTimerInterval()
		{
			return 150;
		}
	}
}
