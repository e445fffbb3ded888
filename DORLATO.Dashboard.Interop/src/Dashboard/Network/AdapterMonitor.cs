/*
 * Keeps a dictionary of network adapters keyed by int, plus separate RAS, Wi-Fi and NDIS adapter
 * objects, and rebuilds the dictionary on construction and whenever RefreshAdapters is called. The
 * static constructor starts the shared NotificationPump once per process, before any instance
 * exists. RoutesChanged listeners are handed straight to that pump, so they belong to the
 * process-wide pump and not to this instance. AddressChanged keeps its own handler list, changed
 * without locks. FindAdapter runs an AdapterSearch under a read lock on the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.BusinessEntities;
using DeviceInfo = DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Interop
{
	internal partial class AdapterMonitor : MinimalService, IAdaptersHelper, IService
    {
        /// <summary>
        /// Backing delegate for AddressChanged; it is only replaced by the compare-and-swap loops
        /// in the event accessors.
        /// </summary>
        EventHandler _eventAddressChanged;

		Adapter _ras;
		Adapter _wifi;
		Adapter _ndis;
		IThreadSafeDictionary<int, Adapter> _adapters;

		static AdapterMonitor()
		{
			// Runs once per process before the first instance is built, so the pump is already
			// started by the time RoutesChanged subscriptions reach it.
			NotificationPump.Instance.Start();
		}

		public AdapterMonitor() 
		{
			RasAdapter = new Adapter();
			WifiAdapter = new Adapter();
			NdisAdapter = new Adapter();
			AllAdapters = Factory.Instance.Lists.CreateThreadSafeDictionary<int, Adapter>(false, false);
			// The list is filled before the address-change subscription below, so the dictionary
			// already holds adapters when the first notification can arrive.
			RefreshAdapters();
			NetworkChange.NetworkAddressChanged += OnAddressChanged;
		}

		public override string FriendlyName
		{
            get
            {
                return ("AdapterHelper");
            }
		}


        public Adapter RasAdapter
        {
            get
            {
                return _ras;
            }
            private set
            {
                _ras = value;
            }
        }

        public Adapter WifiAdapter
        {
            get
            {
                return _wifi;
            }
            private set
            {
                _wifi = value;
            }
        }

        public Adapter NdisAdapter
        {
            get
            {
                return _ndis;
            }
            private set
            {
                _ndis = value;
            }
        }

        public IThreadSafeDictionary<int, Adapter> AllAdapters
        {
            get
            {
                return _adapters;
            }
            private set
            {
                _adapters = value;
            }
        }

        public event EventHandler AddressChanged
		{
			add
			{
				EventHandler current;

				current = _eventAddressChanged;
				// Lock-free update: combine with the value last seen and publish it only if the
				// field still holds that value; if another thread changed it first,
				// CompareExchange returns the newer value and the loop retries with it, so no
				// concurrent subscription is lost.
				while (true) {
					EventHandler original, combined;
					
					 original = current;
					 combined = (EventHandler)Delegate.Combine(original, value);
					 current = System.Threading.Interlocked.CompareExchange(ref _eventAddressChanged, combined, original);
					if (ReferenceEquals(current, original)) {
						break;
					}
				}
			}
			remove
			{
				EventHandler current;

				current = _eventAddressChanged;
				// Same retry loop as add; removing a handler that was never added leaves the list
				// as it was.
				while (true) {
					EventHandler original, combined;
					
					 original = current;
					 combined = (EventHandler)Delegate.Remove(original, value);
					 current = System.Threading.Interlocked.CompareExchange(ref _eventAddressChanged, combined, original);
					if (ReferenceEquals(current, original)) {
						break;
					}
				}
			}
		}

		public event EventHandler RoutesChanged
		{
			add
			{
				NotificationPump.Instance.AddListener(value);
			}
			remove
			{
				NotificationPump.Instance.RemoveListener(value);
			}
		}
		
		public void RefreshAdapters()
		{
			// Any failure while reading or merging adapters is traced and swallowed here, so the
			// constructor and other callers never see it.
			TraceWriter.WriteLine(TraceWriterLevel.Error, TraceSwitches.CategoryLibraryInterop, "Refreshing the network adapters list...");
			try {
				ListsHelper.Update<int, Adapter>(AllAdapters, GetAllAdapters(), null, null, UpdateAdapter);
			} catch (Exception e) {
				TraceWriter.WriteException(TraceWriterLevel.Error, TraceSwitches.CategoryLibraryInterop, e);
			}
		}

		public Adapter FindAdapter(DeviceInfo info, string mac_str)
		{
			AdapterSearch search;

			// The search parameters are bundled into an object so that Find can run as a single
			// callback while the dictionary is read-locked; mac_str is stored as adapterName
			// unchanged.
			search = new AdapterSearch();
			search.deviceInfo = info;
			search.adapterName = mac_str;
			search.owner = this;
			return AllAdapters.ExecuteLocked<Adapter>(LockType.Read, search.Find);
		}

		private sealed partial class AdapterSearch
		{
			public AdapterMonitor owner;
			public DeviceInfo deviceInfo;
			public string adapterName;
		}
    }
}
