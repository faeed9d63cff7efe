/*
 * P/Invoke declarations for coredll.dll: a compatible memory DC, selecting an object into it,
 * DrawText, and the RECT that DrawText reads and writes. A DC made by CreateCompatibleDC is freed
 * with DeleteDC.
 */
using System;
using System.Runtime.InteropServices;

namespace RalleNix.DirectDrawing
{
    /// <summary>
    /// The GDI calls Utility.MeasureString uses to measure word-wrapped text.
    /// </summary>
    public class GDIPlus
    {
        /// <summary>
        /// With DT_CALCRECT in uFormat, DrawText draws nothing and instead lowers the RECT's bottom
        /// to fit the text, which DT_WORDBREAK wraps at words.
        /// </summary>
        public const int DT_WORDBREAK = 0x00000010;
        public const int DT_CALCRECT = 0x00000400;

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("coredll.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("coredll.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("coredll.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("coredll.dll")]
        public static extern int DrawText(IntPtr hdc, string lpString, int nCount, ref RECT lpRect, uint uFormat);
    }
}
