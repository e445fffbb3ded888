/*
 * Holds an array of ConnectionProfile entries and an int CurrentProfile, which is stored on its
 * own and never checked against the array.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class ConnectionProfiles
	{
		private int currentProfile;
		private ConnectionProfile[] profiles;
		
		public ConnectionProfiles()
		{
		}

		public int CurrentProfile {
			get {
				return this.currentProfile;
			}
			set {
				this.currentProfile = value;
			}
		}
		
		/// <summary>
		/// With XmlSerializer, each array entry is read and written as a Profile element inside the
		/// Profiles element.
		/// </summary>
		[XmlArrayItem("Profile")]
		public ConnectionProfile[] Profiles {
			get {
				return this.profiles;
			}
			set {
				this.profiles = value;
			}
		}
	}
}
