/*
 * Remote file details; only Length raises change notification through SetProperty, while the
 * strings are plain properties.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
	public class RemoteFileInfo : NotifyObject
	{
		public string Url { get; set; }
		public string CheckSum { get; set; }
		public string Description { get; set; }
		public string ChangeLogUrl { get; set; }

		public int Length
		{
			get { return _length; }
			set { SetProperty("Length", ref _length, value); }
		}

		private int _length;
	}
}
