/*
 * Carries a single int Index, which is 0 until set and has no range check.
 */
using System;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class IndexAction
	{
		private int index;
		
		public IndexAction()
		{
		}

		public int Index {
			get {
				return this.index;
			}
			set {
				this.index = value;
			}
		}
	}
}
