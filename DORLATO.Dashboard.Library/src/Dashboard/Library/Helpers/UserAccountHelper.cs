/*
 * Answers two questions about the current Windows user: whether this process already holds
 * administrator rights, and whether the user could obtain them. IsUserInAdminGroup tries three
 * checks in order: the role check of IsAdminProcess, then the elevation type of the current token
 * read through GetTokenInformation, then membership in the built-in Administrators group.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// Rights of the current user. With UAC, an administrator runs without the rights until the
    /// process is elevated: IsAdminProcess tells whether this process has them, IsUserInAdminGroup
    /// whether the user could get them (elevated now, or a limited administrator token).
    /// </summary>
    public sealed class UserAccountHelper : IUserAccountHelper
    {
        /// <summary>
        /// Information class and result value used with GetTokenInformation. GetElevationType
        /// returns 0 when it cannot ask, and 0 never equals TokenElevationTypeLimited.
        /// </summary>
        private const int TokenElevationType = 18;
        private const int TokenElevationTypeLimited = 3;

        public bool IsAdminProcess()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                // The role check looks at the current token, so under UAC an administrator running
                // unelevated gets false here.
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public bool IsUserInAdminGroup()
        {
            if (IsAdminProcess())
            {
                return true;
            }

            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                // A limited elevation type means the user has a split administrator token and can
                // elevate, even though the role check failed.
                if (GetElevationType(identity.Token) == TokenElevationTypeLimited)
                {
                    return true;
                }

                var administrators = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                // A null group list counts as not a member.
                return identity.Groups != null && identity.Groups.Contains(administrators);
            }
        }

        private static int GetElevationType(IntPtr token)
        {
            // Before Windows major version 6 there is no elevation type to query.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version.Major < 6)
            {
                return 0;
            }

            // Four bytes for the single int that the call writes; freed in finally on every path.
            IntPtr buffer = Marshal.AllocHGlobal(sizeof(int));
            try
            {
                int length;
                if (!GetTokenInformation(token, TokenElevationType, buffer, sizeof(int), out length))
                {
                    // A failed call reads as 0, so the caller goes on to the group check.
                    return 0;
                }

                return Marshal.ReadInt32(buffer);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(IntPtr tokenHandle, int tokenInformationClass, IntPtr tokenInformation, int tokenInformationLength, out int returnLength);
    }
}
