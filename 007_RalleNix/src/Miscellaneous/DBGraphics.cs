using System;
using System.Drawing;

namespace RalleNix.Miscellaneous
{
    /// <summary>
    /// Off-screen double buffer: controls draw into g and then copy the finished picture to the
    /// screen in one Render call, so nothing flickers while a control paints.
    /// </summary>
    public class DBGraphics : IDisposable
    {
        public Graphics g = null;

        private Bitmap memoryBitmap = null;
        private int width = 0;
        private int height = 0;

        public DBGraphics()
        {
        }

        /// <summary>
        /// Makes a buffer of the given size. Callers ask on every paint, so a buffer of the same
        /// size is kept as it is; an empty size leaves no buffer, and CanDoubleBuffer then tells
        /// the caller to draw on the screen directly.
        /// </summary>
        public void CreateDoubleBuffer(Graphics g, int width, int height)
        {
            if (memoryBitmap != null && this.width == width && this.height == height)
            {
                return;
            }

            Dispose();

            if (width <= 0 || height <= 0)
            {
                return;
            }

            memoryBitmap = new Bitmap(width, height);
            this.g = Graphics.FromImage(memoryBitmap);
            this.width = width;
            this.height = height;
        }

        public bool CanDoubleBuffer()
        {
            return g != null;
        }

        public void Render(Graphics g)
        {
            Render(g, 0, 0);
        }

        public void Render(Graphics g, int x, int y)
        {
            if (memoryBitmap != null)
            {
                g.DrawImage(memoryBitmap, new Rectangle(x, y, width, height));
            }
        }

        public void Dispose()
        {
            if (g != null)
            {
                g.Dispose();
                g = null;
            }

            if (memoryBitmap != null)
            {
                memoryBitmap.Dispose();
                memoryBitmap = null;
            }

            width = 0;
            height = 0;
        }
    }
}
