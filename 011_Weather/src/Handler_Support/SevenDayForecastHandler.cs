/*
 * Holds the rows of a seven-day weather view for one location and draws them for a rendered-list
 * control. Setting Location rebuilds the private Items list from the location's caches in a fixed
 * order: at most one watch item, then at most one current-conditions item, then each forecast
 * item. Index is the shared selection. It survives a reload of the same location, is reset for a
 * different one, and is moved by MouseDown, MoveUp and MoveDown. DrawItem is called per row and
 * picks a drawing path from the item's runtime type.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Data;

namespace Weather.Handler_Support {
	public class SevenDayForecastHandler : ISupportRenderedList, ISupportTabbing {
		/// <summary>
		/// Selected row; it is not clamped when Items shrinks, which is why GetSelectedItem checks
		/// it against the count.
		/// </summary>
		private int Index = 0;

		// Kept private for reason below
		private LocationItem location = new LocationItem();

		/// <summary>
		/// Make sure to add all items required to the Items list - likes it be global to the weather dll.
		/// </summary>
		public LocationItem Location {
			set {
				// If the locations differ, we need to reset the index
				bool reset = ! location.Compare( value );

				location = value;

				// Items is rebuilt on every set, even for the same location, so the rows follow
				// the current cache contents.
				Items.Clear();

				if( reset )
					Index = 0;

				IEnumerator e;

				// We should have at least one item in here, this is a seven day forecast
				e = location.GetEnumerator( LocationItem.CacheTypeEnum.WEAWATCH_CACHE );
				// Only the first cached watch item is taken; a null enumerator or an empty cache
				// adds no row.
				if( e != null && e.MoveNext() ) {
					WeaWatchItem resp = new WeaWatchItem( (WeaWatchItem)e.Current );

					if( resp != null )
						Items.Add( resp );
				}

				e = location.GetEnumerator( LocationItem.CacheTypeEnum.WEALOCAL_CACHE );
				if( e != null && e.MoveNext() ) {
					WeaCurrentLocation resp = new WeaCurrentLocation( (WeaCurrentLocation)e.Current );

					if( resp != null )
						Items.Add( resp );
				}

				e = location.GetEnumerator( LocationItem.CacheTypeEnum.WEAFORECAST_CACHE );
				if( e != null ) {
					// Every forecast entry is appended after the watch and current rows, so row 0
					// is the watch item whenever one exists.
					while( e.MoveNext() ) {
						WeaForecastItem resp = new WeaForecastItem( (WeaForecastItem)e.Current );

						if( resp != null ) {
							Items.Add( resp );
						}
					}
				}
			}
		}

		private System.Collections.Generic.List<object> Items = new System.Collections.Generic.List<object>();

		public int GetSelectedIndex() {
			return Index;
		}

		public object GetSelectedItem() {
			// With Index 3 and two items this returns null rather than throwing.
			return Index < Items.Count ? Items[ Index ] : null;
		}

		public int GetNumItems() {
			return Items.Count;
		}

		public int GetItemSize() {
			// Row height in pixels; MouseDown divides by the same value to map a tap to a row.
			return Configuration.ScaleY( 50 );
		}

		public void DrawItem( Graphics g, Rectangle rc, int ndx, bool controlHasFocus ) {
			// The highlight is filled before the content so the text is drawn on top of it.
			if( ndx == Index ) {
				if( controlHasFocus )
					g.FillRectangle( new SolidBrush( Constants.ColorShading ), rc );
				else
					g.FillRectangle( new SolidBrush( Constants.ColorInactiveShading ), rc );
			}

			// A watch item draws itself, while current and forecast items share DrawForecastItem;
			// any other type gets only the highlight.
			WeaWatchItem watchItem = Items[ ndx ] as WeaWatchItem;
			if( watchItem != null ) {
				watchItem.Draw( g, rc );
				return;
			}

			WeaForecastItem forecastItem = Items[ ndx ] as WeaForecastItem;
			if( forecastItem != null ) {
				DrawForecastItem( g, rc, forecastItem );
				return;
			}

			WeaCurrentLocation currentLocationItem = Items[ ndx ] as WeaCurrentLocation;
			if( currentLocationItem != null ) {
				DrawForecastItem( g, rc, currentLocationItem );
			}
		}

		public void DrawForecastItem( Graphics g, Rectangle rc, object item ) {
			// Fonts we're going to draw with
			Font boldFont = Constants.FontBold;
			Font normalFont = Constants.FontNormal;

			SolidBrush dofBrush = new SolidBrush( Color.Black );

			// We need a period label
			string periodText = "";

			// We need an abbreviated description
			string descMe = "";

			// We need an image
			int image = -1;

			// If the item is neither type, the texts stay empty and image stays -1.
			WeaCurrentLocation currentItem = item as WeaCurrentLocation;
			if( currentItem != null ) {
				image = currentItem.Image;
				periodText = "Current:";
				descMe = currentItem.FormattedDesc;
			}

			WeaForecastItem forecastItem = item as WeaForecastItem;
			if( forecastItem != null ) {
				image = forecastItem.Image;
				periodText = forecastItem.DayOfWeek + ":";
				descMe = forecastItem.FormattedDesc;
			}

			// Get the image map and draw it
			string key = string.Format( "lg_{0}", image );
			// The image key is "lg_" plus the image number, so image 12 gives "lg_12". If no image
			// is found, imageRect stays zero-sized and the period text starts at x = 5.
			Image forecastImage = (Image)Utility.ImageMgr.ImageDictionary[ key ];
			Rectangle imageRect = new Rectangle( 0, 0, 0, 0 );

			if( forecastImage != null ) {
				// This centres the image in the row; a 32-pixel image in a 50-pixel row gives y =
				// rc.Y + 9.
				int y = rc.Y + ( GetItemSize() - forecastImage.Height ) / 2;

				ImageAttributes attr = new ImageAttributes();
				// Pure magenta pixels are made transparent by the colour key.
				attr.SetColorKey( Color.FromArgb( 255, 0, 255 ), Color.FromArgb( 255, 0, 255 ) );

				imageRect = new Rectangle( 2, y, forecastImage.Width, forecastImage.Height );

				g.DrawImage( forecastImage, imageRect, 0, 0, forecastImage.Width, forecastImage.Height,
					GraphicsUnit.Pixel, attr );
			}

			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Near;

			// Measure the period text
			SizeF periodSz = g.MeasureString( periodText, boldFont );

			// The period label's bottom edge sits on the row's vertical middle, and the second
			// description line starts 2 pixels below it.
			Rectangle periodRect = new Rectangle( imageRect.Right + 5,
				rc.Top + rc.Height / 2 - (int)periodSz.Height,
				(int)periodSz.Width,
				(int)periodSz.Height );

			g.DrawString( periodText, boldFont, dofBrush, periodRect );

			// Allocate two lines worth of text to fill, split on words.

			string[] arr = descMe.Split( new char[] { ' ' } );

			System.Text.StringBuilder dLine1 = new System.Text.StringBuilder();
			System.Text.StringBuilder dLine2 = new System.Text.StringBuilder();

			// The rectangle we will fill for the remainder of the text
			Rectangle descRect = new Rectangle( periodRect.Right + 4,
				periodRect.Top,
				rc.Width - ( periodRect.Right + 2 ),
				periodRect.Height );
			Rectangle descRect2 = new Rectangle( periodRect.Left,
				rc.Top + rc.Height / 2 + 2,
				rc.Width - periodRect.Left - 10, //handles MeasureString issue on 75dpi
				periodRect.Height );

			for( int i = 0; i <= arr.GetUpperBound( 0 ); ) {
				string tmp = dLine1.ToString() + " " + arr[ i ];

				SizeF testSz = g.MeasureString( tmp, normalFont );

				if( descRect.Width > testSz.Width ) {
					if( dLine1.Length > 0 )
						dLine1.Append( " " );

					dLine1.Append( arr[ i++ ] );
				} else {
					for( int j = i; j <= arr.GetUpperBound( 0 ); j++ ) {
						if( dLine2.Length > 0 )
							dLine2.Append( " " );

						dLine2.Append( arr[ j ] );
					}
					break;
				}
			}

			// Draw the description lines
			g.DrawString( dLine1.ToString(), normalFont, dofBrush, descRect );
			g.DrawString( dLine2.ToString(), normalFont, dofBrush, descRect2 );

			// Draw a separator line at the bottom
			g.DrawLine( new Pen( Constants.ColorSeparatorLine ), 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1 );
		}

		public void MouseDown( object sender, MouseEventArgs e ) {
			// The row is the tap's Y divided by the row height, so with 50-pixel rows Y = 120
			// selects row 2; taps past the last row are ignored.
			int ndx = e.Y / GetItemSize();

			if( ndx >= GetNumItems() )
				return;

			if( ndx != Index )
				Index = ndx;
		}

		public bool MoveDown(){
			// Returns whether the selection moved, so it reports false at the last row.
			if( Index < GetNumItems() - 1 ) {
				Index++;
				return true;
			}

			return false;
		}

		public bool MoveUp() {
			if( Index > 0 ) {
				Index--;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sideways moves and the action key are not handled here and report false.
		/// </summary>
		public bool MoveLeft(bool bRocker) { return false; }
		public bool MoveRight(bool bRocker) { return false; }

		public bool Action() { return false; }

		#region ISupportTabbing Members

		public bool SetFocus() {
			throw new Exception( "The method or operation is not implemented." );
		}

		public bool LoseFocus() {
			throw new Exception( "The method or operation is not implemented." );
		}

		/// <summary>
		/// No keys are consumed.
		/// </summary>
		public bool HandleKey( KeyEventArgs e ) {
			return false;
		}
		#endregion
	}
}
