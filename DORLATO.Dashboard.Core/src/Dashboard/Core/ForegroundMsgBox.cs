/*
 * Shows Win32 message boxes through user32 MessageBox with no owner window, and both overloads add
 * SetForeground to the options. Options mirrors the MB_ flag values, combined with bitwise OR from
 * one button group, one icon, one default button and one modality. Result mirrors the button codes
 * the call returns.
 */
using System;
using System.Runtime.InteropServices;

namespace DORLATO.DashBoard.Core
{
    public static class ForegroundMsgBox
    {
        public enum Options : uint
        {
            Ok = 0x00000000,
            OkCancel = 0x00000001,
            AbortRetryIgnore = 0x00000002,
            YesNoCancel = 0x00000003,
            YesNo = 0x00000004,
            RetryCancel = 0x00000005,
            CancelTryContinue = 0x00000006,
            IconHand = 0x00000010,
            IconQuestion = 0x00000020,
            IconExclamation = 0x00000030,
            IconAsterisk = 0x00000040,
            UserIcon = 0x00000080,
            /// <summary>
            /// These aliases share values with the icons above: Warning equals Exclamation, Error
            /// and Stop equal Hand, and Information equals Asterisk.
            /// </summary>
            IconWarning = 0x00000030,
            IconError = 0x00000010,
            IconInformation = 0x00000040,
            IconStop = 0x00000010,
            DefButton1 = 0x00000000,
            DefButton2 = 0x00000100,
            DefButton3 = 0x00000200,
            DefButton4 = 0x00000300,

            ApplicationModal = 0x00000000,
            SystemModal = 0x00001000,
            TaskModal = 0x00002000,
            Help = 0x00004000,
            NoFocus = 0x00008000,
            SetForeground = 0x00010000,
            DefaultDesktopOnly = 0x00020000,
            Topmost = 0x00040000,
            Right = 0x00080000,
            RTLReading = 0x00100000,
        }

        public enum Result : uint
        {
            Ok = 1,
            Cancel = 2,
            Abort = 3,
            Retry = 4,
            Ignore = 5,
            Yes = 6,
            No = 7,
            Close = 8,
            Help = 9,
            TryAgain = 10,
            Continue = 11,
            Timeout = 32000,
        }

        /// <summary>
        /// CharSet.Auto binds the Unicode entry point on Windows NT-based systems, and the returned
        /// integer is read directly as a Result.
        /// </summary>
        [DllImport("user32.DLL", EntryPoint = "MessageBox", CharSet = CharSet.Auto)]
        private static extern Result MessageBox(IntPtr hWnd, string text, string caption, Options options);

        public static Result Show(string text, string caption, Options options)
        {
            // A zero handle means the box has no owner window; SetForeground is ORed in so the box
            // comes to the front.
            return MessageBox(IntPtr.Zero, text, caption, options | Options.SetForeground);
        }

        public static Result Show(string text, string caption)
        {
            return MessageBox(IntPtr.Zero, text, caption, Options.SetForeground);
        }
    }
}
