// Stand-in for Interop.BradaBex, the COM interop of the ZTE modem's NDIS server, in the Mono runs
// (Mono has no COM). Same assembly name and the types the ZTE plug-in uses; NDISServerClass keeps
// the data connection's state and reports each change through the registered callbacks'
// Fire_Result, from a pool thread, as the server does.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace BradaBex
{
    public interface ICallBack
    {
        void Fire_Result(int EventType, uint nDataLen, ref byte Event_information);
    }

    public interface NDISServer
    {
        int RegisterCallback(ICallBack pCallBack);

        void Unadvise(int dwCookie);

        void SetModuleName(string deviceName);

        void Connect(ushort checkedParam, ref _NDIS_Entry_Parma con_param, string m_apnname, string m_username, string m_password);

        void Disconnect();

        void AbortConnect();

        void InitializePELLALINModule();

        void UninitializePELLALINModule();

        int GetConState();
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _NDIS_Entry_Parma
    {
        public int m_techpref;

        public int ProfileId;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x10)]
        public byte[] PrimaryDnsPref;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x10)]
        public byte[] SecondaryDnsPref;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x10)]
        public byte[] PrimaryNbnsPref;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x10)]
        public byte[] SecondaryNbnsPref;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x10)]
        public byte[] Ipv4AddrPref;

        public uint AuthPref;
    }

    public class NDISServerClass : NDISServer
    {
        /// <summary>The callback event that carries the connection state, one ASCII digit.</summary>
        public const int ConnectionStateEvent = 7;

        // GetConState codes, and the digits the connection state event carries.
        private const int Connected = 0, Disconnected = 1, Connecting = 2;
        private const byte DisconnectedDigit = (byte)'0', ConnectedDigit = (byte)'1', ConnectingDigit = (byte)'2', DisconnectingDigit = (byte)'4';

        private static readonly object sync = new object();
        private static readonly Dictionary<int, ICallBack> callbacks = new Dictionary<int, ICallBack>();
        private static int lastCookie;
        private static bool initialized;
        private static string moduleName;
        private static int state = Disconnected;
        private static int attempt;
        private static readonly Queue<byte> pending = new Queue<byte>();
        private static bool delivering;

        /// <summary>The access point of the last connection asked for.</summary>
        public static string LastAccessPointName { get; private set; }

        public void InitializePELLALINModule()
        {
            lock (sync) initialized = true;
        }

        public void UninitializePELLALINModule()
        {
            lock (sync)
            {
                initialized = false;
                state = Disconnected;
            }
        }

        public int RegisterCallback(ICallBack pCallBack)
        {
            lock (sync)
            {
                callbacks[++lastCookie] = pCallBack;
                return lastCookie;
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (sync) callbacks.Remove(dwCookie);
        }

        public void SetModuleName(string deviceName)
        {
            lock (sync) moduleName = deviceName;
        }

        public int GetConState()
        {
            lock (sync) return state;
        }

        /// <summary>
        /// Connecting at once, then connected a moment later, when the module is open on a device
        /// and an access point is given; a connect while connected reports connected again.
        /// </summary>
        public void Connect(ushort checkedParam, ref _NDIS_Entry_Parma con_param, string m_apnname, string m_username, string m_password)
        {
            lock (sync)
            {
                LastAccessPointName = m_apnname;
                if (state == Connected)
                {
                    Fire(ConnectedDigit);
                    return;
                }

                state = Connecting;
                int current = ++attempt;
                bool accepted = initialized && !string.IsNullOrEmpty(moduleName) && !string.IsNullOrEmpty(m_apnname);
                Fire(ConnectingDigit);
                ThreadPool.QueueUserWorkItem(delegate
                {
                    Thread.Sleep(50);
                    lock (sync)
                    {
                        if (state != Connecting || current != attempt) return;
                        state = accepted ? Connected : Disconnected;
                        Fire(accepted ? ConnectedDigit : DisconnectedDigit);
                    }
                });
            }
        }

        public void Disconnect()
        {
            lock (sync)
            {
                if (state == Disconnected) return;
                state = Disconnected;
                Fire(DisconnectingDigit);
                Fire(DisconnectedDigit);
            }
        }

        public void AbortConnect()
        {
            lock (sync)
            {
                if (state != Connecting) return;
                state = Disconnected;
                Fire(DisconnectedDigit);
            }
        }

        /// <summary>
        /// Queues the state for the callbacks; one delivery at a time, in the order of the changes.
        /// </summary>
        private static void Fire(byte digit)
        {
            pending.Enqueue(digit);
            if (!delivering)
            {
                delivering = true;
                ThreadPool.QueueUserWorkItem(Deliver);
            }
        }

        private static void Deliver(object unused)
        {
            while (true)
            {
                byte data;
                List<ICallBack> targets;
                lock (sync)
                {
                    if (pending.Count == 0)
                    {
                        delivering = false;
                        return;
                    }

                    data = pending.Dequeue();
                    targets = new List<ICallBack>(callbacks.Values);
                }

                foreach (ICallBack callback in targets)
                {
                    byte copy = data;
                    callback.Fire_Result(ConnectionStateEvent, 1, ref copy);
                }
            }
        }
    }
}
