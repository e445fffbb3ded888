/*
 * Pairs a ConnectionProfile with three separate ints, Delete, SetDefault and Modify; nothing here
 * stops more than one of them from being nonzero.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class ConnectionProfileOperation
	{
		private int delete;
		private int setDefault;
		private int modify;
		private ConnectionProfile profile;
		
		public ConnectionProfileOperation()
		{
		}

		public int Delete {
			get {
				return this.delete;
			}
			set {
				this.delete = value;
			}
		}
		
		public int SetDefault {
			get {
				return this.setDefault;
			}
			set {
				this.setDefault = value;
			}
		}
		
		public int Modify {
			get {
				return this.modify;
			}
			set {
				this.modify = value;
			}
		}
		
		/// <summary>
		/// Null until assigned, and held by reference, so later changes to that profile object show
		/// through this property.
		/// </summary>
		public ConnectionProfile Profile {
			get {
				return this.profile;
			}
			set {
				this.profile = value;
			}
		}
	}
}
