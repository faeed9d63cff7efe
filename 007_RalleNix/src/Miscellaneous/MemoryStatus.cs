using System;
using System.Runtime.InteropServices;

namespace RalleNix.Miscellaneous
{
    /// <summary>
    /// The MEMORYSTATUS block GlobalMemoryStatus fills in; the fields follow the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MemoryStatus
    {
        public int Length;
        public int MemoryLoad;
        public int TotalPhysical;
        public int AvailablePhysical;
        public int TotalPageFile;
        public int AvailablePageFile;
        public int TotalVirtual;
        public int AvailableVirtual;
    }
}
