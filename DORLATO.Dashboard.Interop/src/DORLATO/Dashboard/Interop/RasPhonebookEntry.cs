using System;
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASCONN of Windows XP and later: one active connection and the phone-book entry it was
    /// dialed from.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
    internal struct RasPhonebookEntry
    {
        public int Size;
        public IntPtr Handle;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
        public string EntryName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string DeviceType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string Phonebook;
        public int SubEntry;
        public Guid EntryId;
        public int Flags;
        public long Luid;
    }
}
