/*
 * Shows one forecast entry as a vertical list of text lines beside an optional icon, scrolled
 * through a one-pixel-wide hidden panel whose height sets the scroll range. Setting Item clears
 * the old state, loads the icon, wraps long text to the space left by the icon, and appends
 * LineItem records through AddLineItem. It then sums their heights into TotalHeight and sizes
 * hiddenPanel so AutoScroll can reach every line. OnPaint draws into a double buffer when one is
 * available and calls RenderData, which stacks allLines from the current scroll offset. MoveUp and
 * MoveDown page through the content for key navigation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace Weather.Controls
{
   /// <summary>
   /// Summary description for WeaItemDetailControl.
   /// </summary>
   public class WeaItemDetailControl : UserControl, ISupportTabbing
   {
      /// <summary>
      /// Write-only: each assignment rebuilds the whole display from the value; a value of neither
      /// forecast type leaves no lines and a panel of zero height.
      /// </summary>
      public object Item
      {
         set
         {
            // Clear the settings
            allLines.Clear();
            // Reset because the loop at the end of the setter adds every line height onto it.
            TotalHeight = 0;
            // Cleared first so that a failed or skipped load leaves no icon from the previous
            // item.
            Image = null;

            // If it's a marine forecastitem
            if (value is WeaMarineForecastItem)
            {
               WeaMarineForecastItem mitem = value as WeaMarineForecastItem;

               // Load the item's image
               string resName = String.Format("ExpressResources.Weather.lg_marine_{0}.png", mitem.WaveImage);

               // A failed load is swallowed and Image stays null, so the text starts at the left
               // margin instead of beside the icon.
               try
               {
                  Image = Utility.LoadImage(resName);
               }
               catch {}

               // Create our lines
               int titleHeight = 0, normalHeight = 0;
               List<string> seaChunks = null;
               // A throwaway control supplies a Graphics for measuring text widths; the using
               // block disposes the control once wrapping is done.
               using (Control c = new Control())
               {
                  Graphics g = c.CreateGraphics();

                  titleHeight = Constants.FontBoldHeight;
                  normalHeight = Constants.FontNormalHeight;

                  // Width available to wrapped text: client width minus 14, minus the icon width;
                  // e.g. 240 wide with a 64-pixel icon leaves 162.
                  int maxX = this.ClientRectangle.Width - 14;
                  if (Image != null)
                     maxX -= Image.Width;

                  // The sea-state sentence is split into chunks that fit maxX, and each chunk
                  // becomes its own line below.
                  seaChunks = Utility.SegmentStringAcrossLines(g, regfont, 
                     String.Format(Weather.Data.Strings.SeaFormat, mitem.SeaState, mitem.WaveDescription), maxX);

                  g.Dispose();
               }

               // Specify the lines to draw
               AddLineItem(string.Empty, 1, normalHeight);
               // Font 0 draws the day title in bold; all other lines use font 1, regular.
               AddLineItem(string.Format("{0} {1}", mitem.DayOfWeek, mitem.DaySegment), 0, titleHeight);
               AddLineItem(string.Format("{0}", mitem.WindDescription), 1, normalHeight);
               AddLineItem(string.Format(Weather.Data.Strings.WindFormat, mitem.WindSpeed, mitem.UsesMetric ? "kph" : "mph", mitem.WindDirection), 1, normalHeight);
               foreach (string chunk in seaChunks)
               {
                  AddLineItem(chunk, 1, normalHeight);
               }

               AddLineItem(string.Format(Weather.Data.Strings.SurfFormat, mitem.SurfDescription), 1, normalHeight);
               AddLineItem(string.Format(Weather.Data.Strings.WaveHeightFormat, mitem.WaveHeight,
                  mitem.UsesMetric ? SharedStrings.Meters : SharedStrings.Feet), 1, normalHeight);
               AddLineItem(string.Format(Weather.Data.Strings.MeanWaveFormat, mitem.MeanWaveDirection, 
                  mitem.MeanWavePeriod), 1, normalHeight);
               AddLineItem(string.Format(Weather.Data.Strings.WindWaveFormat, mitem.WindWaveDirection, 
                  mitem.WindWavePeriod), 1, normalHeight);
               AddLineItem(string.Format(Weather.Data.Strings.PeakWaveFormat, mitem.PeakWaveDirection, 
                  mitem.PeakWavePeriod), 1, normalHeight);
            }

            // If it's a normal forecast item
            if (value is WeaForecastItem)
            {
               WeaForecastItem item = value as WeaForecastItem;
               
               // Load the item's image
               try
               {
                  // An image code of 0 means no icon, so Image stays null and the text uses the
                  // full width.
                  if (item.Image != 0)
                  {
                     string resName = String.Format("ExpressResources.Weather.lg_{0}.png", item.Image);
                     Image = Utility.LoadImage(resName);
                  }
               }
               catch {}

               // Create our lines
               int titleHeight = 0, normalHeight = 0;
               List<string> descChunks = null;
               using (Control c = new Control())
               {
                  Graphics g = c.CreateGraphics();

                  titleHeight = Constants.FontBoldHeight;
                  normalHeight = Constants.FontNormalHeight;

                  int maxX = this.ClientRectangle.Width - 14;
                  if (Image != null)
                     maxX -= Image.Width;

                  descChunks = Utility.SegmentStringAcrossLines(g, regfont, item.Description, maxX);

                  g.Dispose();
               }

               // Unit labels follow the item's metric flag, e.g. C, kph and cm versus F, mph and
               // inches.
               string tempUnit = (item.UsesMetric) ? "C" : "F";
               string speedUnit = (item.UsesMetric) ? "kph" : "mph";
               string precipUnit = (item.UsesMetric) ? "cm" : "\"";

               // Specify the lines to draw
               AddLineItem(string.Empty, 1, normalHeight);
               AddLineItem(string.Format("{0} {1}", item.DayOfWeek, item.Date), 0, titleHeight);

               foreach (string chunk in descChunks)
               {
                  AddLineItem(chunk, 1, normalHeight);
               }

               // A space-only line works as a blank separator between the description and the data
               // rows.
               AddLineItem(" ", 1, normalHeight);

               // With UseMotoQLogic on, high and low are joined on one comma-separated line,
               // otherwise each gets its own line; a value of "*" means missing and is left out,
               // so HighTemp "75" with LowTemp "*" gives only the high text with no comma.
               if (Configuration.UseMotoQLogic == true)
               {
                  string hi_lowLine = string.Empty;
                  if (item.HighTemp != "*")
                  {
                      hi_lowLine = string.Format(Weather.Data.Strings.HighTempFormat, item.HighTemp, tempUnit);
                  }

                  if (item.LowTemp != "*")
                  {
                      if (hi_lowLine != string.Empty)
                          hi_lowLine += ", ";

                      hi_lowLine += string.Format(Weather.Data.Strings.LowTempFormat, item.LowTemp, tempUnit);
                  }

                  if (hi_lowLine != string.Empty)
                      AddLineItem(hi_lowLine, 1, normalHeight);
               }
               else
               {
                  if (item.HighTemp != "*")
                     AddLineItem(string.Format(Weather.Data.Strings.HighTempFormat, item.HighTemp,
                        tempUnit), 1, normalHeight);

                  if (item.LowTemp != "*")
                     AddLineItem(string.Format(Weather.Data.Strings.LowTempFormat, item.LowTemp,
                        tempUnit), 1, normalHeight);
               }

               // Humidity and comfort follow the same rule: one joined line or two separate ones,
               // skipping "*" values.
               if (Configuration.UseMotoQLogic == true)
               {
                  string humidLine = string.Empty;
                  if (item.Humidity != "*")
                  {
                     humidLine = string.Format(Weather.Data.Strings.HumidityFormat, item.Humidity);
                  }

                  if (item.Comfort != "*")
                  {
                      if (humidLine != string.Empty)
                          humidLine += ", ";

                      humidLine += string.Format(Weather.Data.Strings.ComfortFormat, item.Comfort, tempUnit);
                  }

                  if (humidLine != string.Empty)
                      AddLineItem(humidLine, 1, normalHeight);
               }
               else
               {
                  if (item.Humidity != "*")
                     AddLineItem(string.Format(Weather.Data.Strings.HumidityFormat, item.Humidity), 1,
                        normalHeight);

                  if (item.Comfort != "*")
                     AddLineItem(string.Format(Weather.Data.Strings.ComfortFormat,
                        item.Comfort, tempUnit), 1, normalHeight);
               }

               // Dew point and wind likewise share a line only when UseMotoQLogic is on.
               if (Configuration.UseMotoQLogic == true)
               {
                  string moreLine = string.Empty;
                  if (item.DewPoint != "*")
                  {
                     moreLine = string.Format(Weather.Data.Strings.DewPointFormat, item.DewPoint, tempUnit);
                  }

                  if (item.WindSpeed != "*")
                  {
                      if (moreLine != string.Empty)
                          moreLine += ", ";

                      moreLine += string.Format(Weather.Data.Strings.WindFormat, item.WindSpeed, speedUnit, item.WindDirection);
                  }

                  if (moreLine != string.Empty)
                      AddLineItem(moreLine, 1, normalHeight);
               }
               else
               {
                  if (item.DewPoint != "*")
                     AddLineItem(string.Format(Weather.Data.Strings.DewPointFormat, item.DewPoint,
                        tempUnit), 1, normalHeight);

                  if (item.WindSpeed != "*")
                     AddLineItem(string.Format(Weather.Data.Strings.WindFormat, item.WindSpeed,
                        speedUnit, item.WindDirection), 1, normalHeight);
               }

               // The UV description is shown alongside the index value.
               if (item.UV_Index != "*")
                  AddLineItem(string.Format(Weather.Data.Strings.UVIndexFormat, item.UV_Index,
                     item.UV_Description), 1, normalHeight);

               // A precipitation line appears only when a probability exists; rainfall takes
               // priority over snowfall, and if both are empty no line is added.
               if (item.Precip_Probability.Length > 0)
               {
                  if (item.Rainfall.Length > 0)
                  {
                     AddLineItem(string.Format(Weather.Data.Strings.PrecipFormat, item.Rainfall, precipUnit,
                        item.Precip_Probability), 1, normalHeight);
                  }
                  else if (item.Snowfall.Length > 0)
                  {
                     AddLineItem(string.Format(Weather.Data.Strings.PrecipFormat, item.Snowfall, precipUnit,
                        item.Precip_Probability), 1, normalHeight);
                  }
               }
            }

            // Adjust our total height
            foreach (LineItem item in allLines)
               TotalHeight += item.height;

            // The panel height becomes the scrollable content height, so AutoScroll can reach the
            // last line.
            hiddenPanel.Size = new Size(1, TotalHeight);
            // Each new item starts scrolled to the top.
            this.AutoScrollPosition = new Point(0, 0);
         }
      }

      /// <summary>
      /// Drops any line containing '*' anywhere, including formatted lines built from a missing "*"
      /// field, such as the marine rows that have no checks of their own. fnt selects the drawing
      /// mode in RenderData: 0 bold, 1 regular, 2 separator line.
      /// </summary>
      void AddLineItem(string line, int fnt, int ht)
      {
         // We don't want to add in lines with '*'
         if (line.IndexOf('*') == -1)
            allLines.Add(new LineItem(line, fnt, ht));
      }

      /// <summary>
      /// Icon drawn at the top left; when null, no icon is drawn and the text starts near the left
      /// edge.
      /// </summary>
      private System.Drawing.Image Image;
      /// <summary>
      /// Lines in drawing order, top to bottom.
      /// </summary>
      List<LineItem> allLines = new List<LineItem>();
      int TotalHeight;
      /// <summary>
      /// Invisible panel that only stretches the scrollable area to TotalHeight.
      /// </summary>
      Panel hiddenPanel = new Panel();
      /// <summary>
      /// Off-screen buffer used by OnPaint to draw without flicker; disposed in Dispose.
      /// </summary>
      DBGraphics memGraphics = new DBGraphics();

      private Font boldfont = Constants.FontBold;
      private Font regfont = Constants.FontNormal;
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// The regular ctor
      /// </summary>
      public WeaItemDetailControl()
      {
         // Required for Windows UserControl support
         InitializeComponent();

         // Move our scrollbar
         hiddenPanel.Location = new Point(0, 0);
         // Starts at one pixel tall, so there is no scroll range until Item is set.
         hiddenPanel.Size = new Size(1, 1);
         this.Controls.Add(hiddenPanel);
         this.AutoScroll = true;
      }

      /// <summary>
      /// Draws the icon and then the line items, both shifted by AutoScrollPosition.Y, which is
      /// zero or negative once scrolled, so content moves up as the user scrolls down.
      /// </summary>
      protected void RenderData(Graphics g, Rectangle rc)
      {
         // The location for our line item
         Rectangle rLoc = new Rectangle(0, 0, 0, 0);
                              
         // Keep track of our image size, if any
         if (Image != null)
         {
            Bitmap img = new Bitmap(Image);
            // The icon's top-left pixel is used as the transparent color key, so every pixel of
            // that color is left undrawn.
            Color transparentColor = img.GetPixel(0, 0);
            System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
            ia.SetColorKey(transparentColor, transparentColor);

            // The icon sits 2 pixels from the left and 10 below the top of the content, and
            // scrolls with the text.
            rLoc = new Rectangle(2, this.AutoScrollPosition.Y + 10, Image.Width, Image.Height);
            g.DrawImage(Image, rLoc, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, ia);
         }
         
         // Draw our lines
         Point pt = new Point(this.ClientRectangle.Left, this.AutoScrollPosition.Y);
         // Height 0 makes the first line's top equal the scroll offset. Left is the icon's right
         // edge plus 10, e.g. a 64-wide icon gives 2+64+10 = 76, and no icon gives 10.
         Rectangle lineRect = new Rectangle(rLoc.Right + 10, pt.Y, this.ClientRectangle.Right - 4, 0);
         foreach (LineItem item in allLines)
         {
            // Build our rect up to the current width
            lineRect = new Rectangle(lineRect.Left, lineRect.Bottom, lineRect.Width, item.height);

            // If we're out of bounds then don't bother
            if (lineRect.Top > this.ClientRectangle.Bottom)
               break;
                        
            // If the bottom is even visible then draw it
            if (lineRect.Bottom > 0)
            {
               // Any whichFont value other than 0, 1 or 2 takes up its height but draws nothing.
               switch (item.whichFont)
               {
                  case 0:
                     g.DrawString(item.text, boldfont, Constants.BlackBrush, lineRect);
                     break;
                  case 1:
                     g.DrawString(item.text, regfont, Constants.BlackBrush, lineRect);
                     break;
                  case 2:
                     g.DrawLine(Constants.SeparatorLinePen, 0, lineRect.Bottom - 1, lineRect.Right,
                        lineRect.Bottom - 1);
                     break;
                  default:
                     break;
               }
            }
         }
      }

      /// <summary>
      /// Left empty because OnPaint fills the whole client area itself; erasing here as well would
      /// cause flicker.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs e) 
      {
      }

      /// <summary>
      /// Paints the white background and the content into the buffer when possible, otherwise
      /// straight onto the screen.
      /// </summary>
      protected override void OnPaint(PaintEventArgs e)
      {
         // Create our memory graphics if we haven't done so already
         memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);

         // Get the graphics context to use for drawing
         Graphics outGfx = e.Graphics;
         // Falls back to the screen Graphics when no buffer could be created.
         if (memGraphics.CanDoubleBuffer())
            outGfx = memGraphics.g;

         // Clear the background
         StringFormat stringFormat = new StringFormat();
         stringFormat.Alignment = StringAlignment.Near;

         outGfx.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

         // Move the clip rectangle -- start the menu where we left off last time
         Point pt = new Point(this.ClientRectangle.Left, this.AutoScrollPosition.Y);
         Rectangle rClipping = new Rectangle(this.ClientRectangle.Left, pt.Y,
            this.ClientRectangle.Right, this.ClientRectangle.Bottom);

         // Render the data
         RenderData(outGfx, rClipping);

         // Render our double buffered graphics to the screen if necessary
         if (memGraphics.CanDoubleBuffer())
            memGraphics.Render(e.Graphics);
      }

      /// <summary>
      /// AutoScrollPosition reads back as a negative Y but must be set as a positive offset, hence
      /// Math.Abs; the move is one page minus 20. E.g. Y = -100 with height 200 asks for 280. It
      /// returns false when the position did not change, meaning the bottom was already reached.
      /// </summary>
      public bool MoveDown()
      {
         int oldY = this.AutoScrollPosition.Y;
         int newY = Math.Abs(this.AutoScrollPosition.Y);
         newY += this.ClientRectangle.Height - 20; // -20 == button height + padding;

         this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, newY);

         // Cycle if we're already at the bottom
         return (!(this.AutoScrollPosition.Y == oldY));
      }

      /// <summary>
      /// Returns false only when already at the top; otherwise it moves back one page plus 10, e.g.
      /// Y = -280 with height 200 asks for 70.
      /// </summary>
      public bool MoveUp()
      {
         if (this.AutoScrollPosition.Y != 0)
         {
            int newY = Math.Abs(this.AutoScrollPosition.Y);
            newY -= this.ClientRectangle.Height + 10;
            this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, newY);
            return true;
         }
         else
            return false;
      }

      /// <summary>
      /// Horizontal movement, Action and key handling are not used by this control and report not
      /// handled.
      /// </summary>
      public bool MoveLeft(bool bRocker)
      {
         return false;
      }

      public bool MoveRight(bool bRocker)
      {
         return false;
      }

      public bool Action()
      {
         return false;
      }

      /// <summary>
      /// The control always accepts focus and always lets it go.
      /// </summary>
      public bool SetFocus()
      {
         return true;
      }

      public bool LoseFocus()
      {
         return true;
      }

      public bool HandleKey(KeyEventArgs e)
      {
         return false;
      }

      /// <summary>
      /// One display row: the text, a drawing mode (0 bold, 1 regular, 2 separator) and the row
      /// height in pixels.
      /// </summary>
      private class LineItem
      {
         public string text = String.Empty;
         public int whichFont;
         public int height;

         public LineItem(string txt, int fnt, int ht)
         {
            text = txt;
            whichFont = fnt;
            height = ht;
         }
      }

      /// <summary>
      /// The buffer is released whether or not disposing is true, and nulled so a second call skips
      /// it.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if (memGraphics != null)
         {
            memGraphics.Dispose();
            memGraphics = null;
         }

         if( disposing )
         {
            if (components != null) 
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         components = new System.ComponentModel.Container();
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      }
      #endregion
   }
}
