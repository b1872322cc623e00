/*
 * Marks a system change with Windows System Restore by calling SRSetRestorePointW twice, once to
 * begin and once to end, with the same description.
 */
using System.Runtime.InteropServices;

namespace talnenor
{
    /// <summary>
    /// Creates a Windows System Restore point before an update is installed.
    /// </summary>
    public static class RestorePointManager
    {
        private const int BEGIN_SYSTEM_CHANGE = 100;
        private const int END_SYSTEM_CHANGE = 101;
        private const int APPLICATION_INSTALL = 0;

        /// <summary>
        /// The struct is sequential, packed and Unicode so that it matches the native layout, with
        /// the description inlined as a fixed 256-character buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct RESTOREPOINTINFO
        {
            public int dwEventType;
            public int dwRestorePtType;
            public long llSequenceNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szDescription;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct STATEMGRSTATUS
        {
            public int nStatus;
            public long llSequenceNumber;
        }

        [DllImport("srclient.dll")]
        private static extern bool SRSetRestorePointW(ref RESTOREPOINTINFO pRestorePtSpec, out STATEMGRSTATUS pSMgrStatus);

        public static void DoRestorePoint()
        {
            RESTOREPOINTINFO info = new RESTOREPOINTINFO();
            info.dwEventType = BEGIN_SYSTEM_CHANGE;
            info.dwRestorePtType = APPLICATION_INSTALL;
            info.szDescription = "GalnoTra update install";
            STATEMGRSTATUS status;
            // If the begin call fails there is no sequence number, so the end call is skipped.
            if (!SRSetRestorePointW(ref info, out status))
                return;
            info.dwEventType = END_SYSTEM_CHANGE;
            // The end call must carry the sequence number that the begin call returned; that
            // number pairs the two calls.
            info.llSequenceNumber = status.llSequenceNumber;
            SRSetRestorePointW(ref info, out status);
        }
    }
}
