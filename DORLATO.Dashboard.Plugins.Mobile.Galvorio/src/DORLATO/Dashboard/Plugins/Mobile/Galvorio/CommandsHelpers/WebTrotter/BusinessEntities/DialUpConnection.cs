/*
 * Wraps a single int Action for a dial-up request; it reads 0 until set.
 */
using System;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class DialUpConnection
	{
		private int action;
		
		public DialUpConnection()
		{
		}

		public int Action {
			get {
				return this.action;
			}
			set {
				this.action = value;
			}
		}
	}
}
