namespace DORLATO.Dashboard.Interop
{
    using System;
    using System.Runtime.ConstrainedExecution;
    using System.Runtime.InteropServices;
    using System.ServiceProcess;

    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;

    /// <summary>
    /// Native methods of the service control manager.
    /// </summary>
    /// <remarks>
    /// http://www.pinvoke.net/default.aspx/advapi32.ChangeServiceConfig
    /// </remarks>
    internal sealed class ServiceControlNative
    {
        #region Native Methods

        /// <summary>
        /// Opens the service control manager.
        /// </summary>
        /// <param name="machineName">Name of the machine.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="dwAccess">The dw access.</param>
        /// <returns>if succeed the handler address, otherwise <c>0</c>.</returns>
        [DllImport("advapi32.dll", EntryPoint = "OpenSCManager", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr OpenSCManager(
            string machineName,
            string databaseName,
            int dwAccess);

        /// <summary>
        /// Opens the service control.
        /// </summary>
        /// <param name="hSCManager">The h SC manager.</param>
        /// <param name="lpServiceName">Name of the lp service.</param>
        /// <param name="dwDesiredAccess">The dw desired access.</param>
        /// <returns>if succeed the handler address, otherwise <c>0</c>.</returns>
        [DllImport("advapi32.dll", EntryPoint = "OpenService", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr OpenService(
            IntPtr hSCManager,
            string lpServiceName,
            int dwDesiredAccess);

        /// <summary>
        /// Changes the service config.
        /// </summary>
        /// <param name="hService">The h service.</param>
        /// <param name="nServiceType">Type of the n service.</param>
        /// <param name="nStartType">Type of the n start.</param>
        /// <param name="nErrorControl">The n error control.</param>
        /// <param name="lpBinaryPathName">Name of the lp binary path.</param>
        /// <param name="lpLoadOrderGroup">The lp load order group.</param>
        /// <param name="lpdwTagId">The lpdw tag id.</param>
        /// <param name="lpDependencies">The lp dependencies.</param>
        /// <param name="lp_ServiceStartName">Name of the lp service start.</param>
        /// <param name="lpPassword">The lp password.</param>
        /// <param name="lpDisplayName">Display name of the lp.</param>
        /// <returns>If succeed returns true, otherwise <c>false</c>.</returns>
        [DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool ChangeServiceConfig(
            IntPtr hService,
            uint nServiceType,
            ServiceStartMode nStartType,
            uint nErrorControl,
            string lpBinaryPathName,
            string lpLoadOrderGroup,
            IntPtr lpdwTagId,
            [In] char[] lpDependencies,
            string lp_ServiceStartName,
            string lpPassword,
            string lpDisplayName);

        /// <summary>
        /// Closes the service handle.
        /// </summary>
        /// <param name="hSCObject">The h SC object.</param>
        /// <returns>If succeed returns true, otherwise <c>false</c>.</returns>
        [DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle", SetLastError = true, CharSet = CharSet.Unicode)]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        public static extern bool CloseServiceHandle(IntPtr hSCObject);

        #endregion
    }

    /// <summary>
    /// Helper class which creates a serial client instance based in the device vendor and product.
    /// </summary>
    internal static class ConnectionFactory
    {
        #region Methods

        /// <summary>
        /// Creates the serial client appropriated for the given device.
        /// </summary>
        /// <param name="device">Given device.</param>
        /// <returns>The serial client instance.</returns>
        public static ISerialDevice CreateForDevice(CompositeDevice device)
        {
            // A null device or a null vendor falls through to the plain SerialDevice at the end.
            if (device != null)
            {
                string vendorId = device.VendorId;
                if (vendorId != null)
                {
                    // These vendors always use the plain client, whatever their product.
                    if (vendorId == ResourceKeyResolver.GetString(-778093243)
                        || vendorId == ResourceKeyResolver.GetString(-778093224)
                        || vendorId == ResourceKeyResolver.GetString(-778093229))
                    {
                        return Create<SerialDevice>(ResourceKeyResolver.GetString(-778093127));
                    }

                    if (vendorId == ResourceKeyResolver.GetString(-778093146))
                    {
                        // For this vendor, only products in the Balong list get the buffering
                        // reader; its other products use the plain client.
                        if (DORLATO.Dashboard.Settings.Const.ProductsIds.Balong.Contains(device.ProductId))
                        {
                            return Create<SerialResponseReader>(ResourceKeyResolver.GetString(-778093158));
                        }

                        return Create<SerialDevice>(ResourceKeyResolver.GetString(-778093127));
                    }
                }
            }

            return Create<SerialDevice>(ResourceKeyResolver.GetString(-778093127));
        }

        /// <summary>
        /// Traces the given message and creates a serial client of the given type.
        /// </summary>
        /// <typeparam name="T">Serial client type.</typeparam>
        /// <param name="message">Message to be traced.</param>
        /// <returns>The serial client instance.</returns>
        private static ISerialDevice Create<T>(string message) where T : ISerialDevice, new()
        {
            // Each choice is traced with its own message, so the log shows which client type a
            // device received.
            TraceWriter.WriteLine(TraceWriterLevel.Verbose, TraceSwitches.DeviceIo, message);
            // The new() constraint allows construction without arguments; both client types build
            // their own port object.
            ISerialDevice client = new T();
            return client;
        }

        #endregion
    }
}
