/*
 * Backs a drawn list of call-now items taken from a shared cache, which can lead with an assist
 * advert in row 0, and supports both keys and taps. The constructor picks an ad when settings
 * allow, then Reload copies the unexpired cache items and grows one shared row height to fit the
 * tallest image. Index is a single cursor over the combined rows: while ShowAd is true, every
 * item's row number is its list index plus one, and GetSelectedItem, DrawItem and Action all apply
 * that offset. MouseDown uses GetItemSize to map a tap's Y position to a row.
 */
using System;
using System.Collections.Generic;
using RalleNix.Data;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace PageOne.Handler_Support {
    public class CallNowListHandler : ISupportRenderedList, ISupportTabbing {
        /// <summary>
        /// The ad drawn as the first row; it stays null when ads are turned off or the cache
        /// supplies none.
        /// </summary>
        protected AdvertisingItem AssistAd;
        /// <summary>
        /// Uses combined row numbering, with the ad row counted when shown; it starts at 0, so the
        /// ad row is selected first whenever it is shown.
        /// </summary>
        protected int Index;
        protected List<CallNowItem> Items = new List<CallNowItem>();
        /// <summary>
        /// Unscaled row height in pixels; code here only ever raises it from its starting 25.
        /// </summary>
        protected int ItemHeight = 25;

        public CallNowListHandler() {
            // The ad is fetched before Reload so that its image height can seed ItemHeight.
            GetNextAd();
            Reload();
        }

        public void Reload() {
            // ItemHeight is not reset, so a height reached in an earlier load persists: an ad
            // image 40 tall gives 43, then an item image 50 tall raises it to 53.
            Items.Clear();

            if( AssistAd != null && AssistAd.Image != null ) {
                ItemHeight = AssistAd.Image.Height + 3;
            }

            for( int j = 0; j < CallNowCache.Instance.Items.Count; j++ ) {
                CallNowItem oItem = CallNowCache.Instance.Items[j];
                // Expired items are skipped and never listed.
                if( oItem.IsExpired() ) {
                    continue;
                }

                if( oItem.Image != null ) {
                    int nSize = oItem.Image.Height + 3;
                    if( nSize > ItemHeight ) {
                        ItemHeight = nSize;
                    }
                }
                Items.Add( oItem );
            }
        }

        protected void GetNextAd() {
            if( ExpressSettings.ShowAssistAds ) {
                AssistAd = AdvertisingCache.GetNextAssistAd();
            }
        }

        public void CountAdImpression() {
            if( ShowAd() ) {
                AssistAd.Impression();
            }
        }

        public bool ShowAd() {
            // Both conditions are checked on every call, so turning the setting off hides the ad
            // row even though AssistAd is not cleared.
            return ExpressSettings.ShowAssistAds && AssistAd != null;
        }

        // ISupportRenderedList
        public int GetSelectedIndex() {
            return Index;
        }

        public object GetSelectedItem() {
            // With the ad shown, Index 3 maps to Items[2], and Index 0 returns null because that
            // row is the ad.
            int nItem = Index;

            if( ShowAd() ) {
                if( Index == 0 ) {
                    return null;
                }
                nItem--;
            }
            if( nItem >= 0 && nItem < Items.Count ) {
                return Items[nItem];
            }
            return null;
        }

        public int GetNumItems() {
            // For example, 4 items plus a shown ad make 5 rows.
            return Items.Count + ( ShowAd() ? 1 : 0 );
        }

        public int GetItemSize() {
            // Takes the larger of ItemHeight and the ad image height, then scales it through
            // Configuration.ScaleY; every row shares this one size.
            int nSize = ItemHeight;
            if( ShowAd() && AssistAd.Image != null ) {
                int nImageHeight = AssistAd.Image.Height;
                if( nImageHeight > nSize ) {
                    nSize = nImageHeight;
                }
            }
            return Configuration.ScaleY( nSize );
        }

        public void DrawItem( Graphics g, Rectangle rc, int ndx, bool controlHasFocus ) {
            StringFormat pFormat = new StringFormat();

            // The highlight is drawn first so the row content paints over it, and the brush
            // depends on whether the control has focus.
            if( ndx == Index ) {
                if( controlHasFocus ) {
                    g.FillRectangle( Constants.ShadingBrush, rc );
                }
                else {
                    g.FillRectangle( Constants.InactiveShadingBrush, rc );
                }
            }

            if( ShowAd() ) {
                if( ndx == 0 ) {
                    if( AssistAd.Image != null ) {
                        // Centers the image in the row: with a row top of 0, a height of 50 and an
                        // image 40 tall, the image top is 5.
                        int nTop = rc.Top + ( rc.Height / 2 ) - ( AssistAd.Image.Height / 2 );
                        int nLeft = rc.Left + ( rc.Width / 2 ) - ( AssistAd.Image.Width / 2 );
                        g.DrawImage( AssistAd.Image, nLeft, nTop );
                    }
                    else {
                        pFormat.Alignment = StringAlignment.Center;
                        pFormat.LineAlignment = StringAlignment.Center;
                        g.DrawString( AssistAd.adText, Constants.FontBold, Constants.BlackBrush, rc, pFormat );
                    }
                    g.DrawLine( Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1 );
                    return;
                }
                // Converts the row number into an index into Items.
                ndx--;
            }

            CallNowItem oItem = Items[ndx];
            pFormat.Alignment = StringAlignment.Near;

            Rectangle rcItem = new Rectangle( rc.X + 4, rc.Y, rc.Width - 8, rc.Height );
            if( oItem.Image != null ) {
                // Centers the image vertically using GetItemSize rather than rc.Height.
                int nTop = rc.Y + ( GetItemSize() - oItem.Image.Height ) / 2;
                int nLeft = rc.X + ( rc.Width - oItem.Image.Width ) / 2;
                Utility.DrawImageTransparent( g, oItem.Image, nLeft, nTop );
            }
            else if( oItem.Title != String.Empty ) {
                g.DrawString( oItem.Title, Constants.FontBold, Constants.BlackBrush, rcItem, pFormat );
                if( oItem.SubTitle != String.Empty ) {
                    Rectangle rcSubTitle = new Rectangle( rcItem.X, rcItem.Y + ( rcItem.Height / 2 ), rcItem.Width, rcItem.Height / 2 );
                    pFormat.Alignment = StringAlignment.Far;
                    g.DrawString( oItem.SubTitle, Constants.FontBoldItalic, Constants.BlackBrush, rcSubTitle, pFormat );
                }
            }
            g.DrawLine( Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1 );
        }

        public void MouseDown( object sender, MouseEventArgs e ) {
            // Integer division maps the tap to a row: with a row size of 30, Y 65 gives row 2, and
            // taps beyond the last row are ignored.
            int nIndex = e.Y / GetItemSize();

            if( nIndex >= GetNumItems() ) {
                return;
            }
            if( nIndex != Index ) {
                Index = nIndex;
            }
        }

        //ISupportTabbing
        public bool MoveDown() {
            // Returning false at the last row tells the caller that the move did not happen.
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
        /// Horizontal moves are never handled by this list.
        /// </summary>
        public bool MoveLeft( bool bRocker ) {
            return false;
        }

        public bool MoveRight( bool bRocker ) {
            return false;
        }

        public bool Action() {
            bool bCountImpression = false;
            bool ret = false;

            // Only the ad row triggers an action; item rows return false.
            if( ShowAd() && Index == 0 ) {
                ret = AssistAd.Action( out bCountImpression );
            }

            return ret;
        }

        /// <summary>
        /// Focus changes are always accepted.
        /// </summary>
        public bool SetFocus() {
            return true;
        }

        public bool LoseFocus() {
            return true;
        }

        public bool HandleKey( System.Windows.Forms.KeyEventArgs e ) {
            return false;
        }
    }
}
