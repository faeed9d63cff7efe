/*
 * Defines SIP status flag values and the RECT and SIPINFO structures used by the SIP manager, laid
 * out for passing to native code through interop.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;



namespace RalleNix.Miscellaneous
{
    #region Structures used in SIP manager

    public enum SIPSTATUS
    {
        SIP_UP = 0x0000,
        SIP_DOWN = 0x0001,
        SIP_FORCEDOWN = 0x0002,
        SIPF_DISABLECOMPLETION = 0x0008
    }

    /// <summary>
    /// Sequential layout keeps the fields in the order they are declared, so the struct matches the
    /// native memory layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SIPINFO
    {
        /// <summary>
        /// Native calls of this form use cbSize to check the size of the structure, so set it from
        /// Marshal.SizeOf before the call.
        /// </summary>
        public uint cbSize;
        public uint fdwFlags;
        public RECT rcVisibleDesktop;
        public RECT rcSipRect;
        public uint dwImDataSize;
        public IntPtr pvImData;
    }
    #endregion
}
