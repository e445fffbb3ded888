/*
 * Pairs an exception with an untyped hint object; both are freely settable.
 */
using System;

namespace DORLATO.DashBoard.Client
{
	public class ExceptionInfo
	{
		#region Properties

		public Exception Exception { get; set; }

		public object Hint { get; set; }

		#endregion
	}
}
