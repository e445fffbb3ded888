using Factory = DORLATO.DashBoard.Core.Factory;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Plugins.VpnClient.Clients
{
	/// <summary>
	/// Base of the VPN clients: keeps the client's profiles in a file of their own (named by
	/// GetFileName), selects one of them as the current profile, and passes the state of the
	/// current profile on as the client's state.
	/// </summary>
	public abstract class BaseVpnClient<T> : NotifyObject, IVpnClient<T>
			where T : class, IVpnProfile, new()
	{
		private T profile;
		private IVpnService vpnService;
		private PersistentElements<T> persistentProfiles;

		public event EventHandler<ElementEventArgs<VpnUnchangedState>> TransientStateUnchanged;

		public event EventHandler StateChanged;

		protected BaseVpnClient()
		{
			this.Profiles = new ObservableCollection<T>();
			this.TaskManager = Factory.Instance.Helpers.CreateTaskManager();
		}

		/// <summary>
		/// The client's profiles, in the order they were added.
		/// </summary>
		public ObservableCollection<T> Profiles { get; private set; }

		/// <summary>
		/// The selected profile; null when none is selected.
		/// </summary>
		public T Profile
		{
			get { return this.profile; }
			protected set { this.SetProperty("Profile", ref this.profile, value, this.OnProfileChanging, this.OnProfileChanged); }
		}

		IVpnProfile IVpnClient.Profile
		{
			get { return this.Profile; }
		}

		public IVpnService VpnService
		{
			get { return this.vpnService; }
			set { this.SetProperty("VpnService", ref this.vpnService, value); }
		}

		public VpnType TypeInfo { get; set; }

		public virtual string Logo
		{
			get { return null; }
		}

		/// <summary>
		/// Without a selected profile the client is disconnected.
		/// </summary>
		public virtual ConnectionState State
		{
			get { return this.Profile == null ? ConnectionState.Disconnected : this.Profile.State; }
		}

		public abstract bool CanHaveStates { get; }

		protected ITaskManager TaskManager { get; private set; }

		/// <summary>
		/// Name of the file the profiles are kept in.
		/// </summary>
		protected virtual string GetFileName()
		{
			return this.GetType().Name;
		}

		/// <summary>
		/// Reads the profiles file the first time it is called; later calls keep the profiles in
		/// memory.
		/// </summary>
		public virtual void Initialize()
		{
			if (this.persistentProfiles != null)
			{
				return;
			}

			this.persistentProfiles = new PersistentElements<T> { FileName = this.GetFileName() };
			this.persistentProfiles.Load();
			foreach (T loaded in this.persistentProfiles.Element)
			{
				loaded.VpnClient = this;
				this.Profiles.Add(loaded);
			}
		}

		private bool TryInitialize()
		{
			try
			{
				this.Initialize();
				return true;
			}
			catch (Exception ex)
			{
				TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Vpn, ex);
				return false;
			}
		}

		/// <summary>
		/// Selects the first profile when none is selected yet; false when the client has no
		/// profile or cannot be initialized.
		/// </summary>
		public bool TryInitializeThenSelectAProfile()
		{
			if (!this.TryInitialize())
			{
				return false;
			}

			if (this.Profile == null && this.Profiles.Count > 0)
			{
				this.Profile = this.Profiles[0];
			}
			return this.Profile != null;
		}

		/// <summary>
		/// Selects the profile whose key (see GetKey) is the one given; false when the client
		/// cannot be initialized.
		/// </summary>
		public bool TrySelectProfile(string key)
		{
			if (string.IsNullOrEmpty(key) || !this.TryInitialize())
			{
				return false;
			}

			foreach (T candidate in this.Profiles)
			{
				if (this.GetKey(candidate) == key)
				{
					this.Profile = candidate;
					return true;
				}
			}
			return false;
		}

		public bool TrySelectProfile(IVpnProfile vpnProfile, out string key)
		{
			T candidate = vpnProfile as T;
			if (candidate == null || !this.Profiles.Contains(candidate))
			{
				key = null;
				return false;
			}

			this.Profile = candidate;
			key = this.GetKey(candidate);
			return true;
		}

		/// <summary>
		/// A profile's key holds the client type, so that profiles of the same name in two clients
		/// are told apart.
		/// </summary>
		private string GetKey(T vpnProfile)
		{
			return this.GetType().FullName + "|" + vpnProfile.Name;
		}

		public IVpnProfile CreateNewProfile()
		{
			return new T { VpnClient = this };
		}

		/// <summary>
		/// Puts newProfile in the place of oldProfile (or adds it when oldProfile is not one of
		/// the client's profiles), then saves the profiles file.
		/// </summary>
		public void UpdateProfile(IVpnProfile oldProfile, IVpnProfile newProfile)
		{
			T updated = (T)newProfile;
			updated.VpnClient = this;

			int index = this.Profiles.IndexOf(oldProfile as T);
			if (index < 0)
			{
				this.Profiles.Add(updated);
			}
			else
			{
				this.Profiles[index] = updated;
			}

			if (this.Profile != null && this.Profile == oldProfile)
			{
				this.Profile = updated;
			}
			this.SaveProfiles();
		}

		public void Delete(IVpnProfile vpnProfile)
		{
			T deleted = vpnProfile as T;
			if (deleted == null || !this.Profiles.Remove(deleted))
			{
				return;
			}

			if (this.Profile == deleted)
			{
				this.Profile = null;
			}
			this.SaveProfiles();
		}

		/// <summary>
		/// Lets go of the selected profile.
		/// </summary>
		public virtual void Delete()
		{
			this.Profile = null;
		}

		private void SaveProfiles()
		{
			this.Initialize();
			this.persistentProfiles.Element = new List<T>(this.Profiles);
			this.persistentProfiles.Save();
		}

		public abstract ActionStatus Connect();

		public abstract ActionStatus Disconnect();

		public abstract void CheckForAdapter();

		/// <summary>
		/// Called when a connection or disconnection left the state where it was.
		/// </summary>
		protected virtual void OnTransientStateUnchanged(ConnectionState connectionState)
		{
		}

		protected void RaiseTransientStateUnchanged(VpnUnchangedState state)
		{
			EventHandler<ElementEventArgs<VpnUnchangedState>> handler = this.TransientStateUnchanged;
			if (handler != null)
			{
				handler(this, new ElementEventArgs<VpnUnchangedState>(state));
			}
		}

		protected virtual void OnProfileChanging(T oldProfile)
		{
			if (oldProfile != null)
			{
				oldProfile.StateChanged -= this.Profile_StateChanged;
			}
		}

		protected virtual void OnProfileChanged(T newProfile)
		{
			if (newProfile != null)
			{
				newProfile.StateChanged += this.Profile_StateChanged;
			}
			this.OnPropertyChanged("State");
		}

		/// <summary>
		/// The selected profile's state changes are the client's.
		/// </summary>
		private void Profile_StateChanged(object sender, EventArgs e)
		{
			this.OnPropertyChanged("State");
			EventHandler handler = this.StateChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
