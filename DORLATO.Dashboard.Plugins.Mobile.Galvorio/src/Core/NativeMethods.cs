/*
 * Declares the entry points of the native NDISAPI.dll library for start-up and shutdown, logging,
 * connecting and disconnecting, listing and choosing a device, and registering callbacks. Strings
 * are passed as ANSI, and most calls return a UInt32 status code rather than throwing, so callers
 * must check the result themselves.
 */
using System;
using System.Runtime.InteropServices;

namespace Core
{
	// wrapper of native DLL calls
	internal static class NativeMethods
	{
		// module control calls

		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisInit")]
		internal static extern UInt32 NdisInit();

		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisUninit")]
		internal static extern UInt32 NdisUninit();

		/// <summary>
		/// The path is marshaled as a null-terminated ANSI string, so characters outside the
		/// current code page may not survive.
		/// </summary>
		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisInitLog")]
		internal static extern void NdisInitLog([MarshalAs(UnmanagedType.LPStr)] string pPath);

		// connection calls

		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisGetConnState")]
		internal static extern NdisConnectionState NdisGetConnState();

		/// <summary>
		/// The handler is turned into a native function pointer; the caller must keep a reference
		/// to the delegate for as long as native code may call it, or the garbage collector can
		/// collect it.
		/// </summary>
		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisConnect")]
		internal static extern UInt32 NdisConnect(ref NdisAdapterDetails callData, NdisConnectionStateHandler stateHandler);

		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisDisconnect")]
		internal static extern UInt32 NdisDisconnect();

		/// <summary>
		/// Unlike NdisConnect, this variant takes no state handler.
		/// </summary>
		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisConnectAsync")]
		internal static extern UInt32 NdisConnectAsync(ref NdisAdapterDetails callData);

		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisCancelConnectAsync")]
		internal static extern UInt32 NdisCancelConnectAsync();

		// enumerate adapters and select one

		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisGetDeviceCount")]
		internal static extern UInt32 NdisGetDeviceCount();

		/// <summary>
		/// Returning IntPtr instead of string stops the marshaler from freeing native memory;
		/// callers convert it, for example with Marshal.PtrToStringAnsi.
		/// </summary>
		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisGetDeviceName")]
		internal static extern IntPtr NdisGetDeviceName(Int32 nPos);

		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisSelectDevice")]
		internal static extern UInt32 NdisSelectDevice([MarshalAs(UnmanagedType.LPStr)] string sDeviceName);

		// setting up callbacks
		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisSetCallback")]
		internal static extern void NdisSetCallback(Delegate callback);

		/// <summary>
		/// The bool result is marshaled as a four-byte Win32 BOOL by default.
		/// </summary>
		[DllImport("NDISAPI.dll", CharSet = CharSet.Ansi, EntryPoint = "NdisDevEventReg")]
		internal static extern bool NdisDevEventReg(Delegate callback);
	}
}
