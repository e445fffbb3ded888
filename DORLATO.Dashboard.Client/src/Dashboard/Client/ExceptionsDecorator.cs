/*
 * Pairs known exceptions with a user hint by returning an ExceptionInfo; any other exception is
 * returned unchanged.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.Exceptions;
using DORLATO.DashBoard.Client.Properties;

namespace DORLATO.DashBoard.Client
{
	class ExceptionsDecorator
	{
		public static object GetDecorated(Exception exception)
		{
			// The RasException check runs first, so a RasException is never searched for
			// serial-port errors.
			var rasException = exception as RasException;
			if (rasException != null)
				return GetDecoratedRasException(rasException);

			// A SerialPortException found anywhere in the tree wraps the top-level exception, not
			// the nested one.
			foreach (var exn in GetAllExceptions(exception))
				if (exn is SerialPortException)
					return GetDecorated(exception, Resources.SerialPortExceptionHint);

			return exception;
		}

		static object GetDecoratedRasException(RasException rasException)
		{
			// These four error codes share one hint; any other code returns the exception
			// undecorated.
			switch (rasException.ErrorCode)
			{
				case  618: return GetDecorated(rasException, Resources.RasUnplugHint);
				case  633: return GetDecorated(rasException, Resources.RasUnplugHint);
				case  680: return GetDecorated(rasException, Resources.RasUnplugHint);
				case  692: return GetDecorated(rasException, Resources.RasUnplugHint);

				default:   return rasException;
			}
		}

		static object GetDecorated(Exception exception, string hint)
		{
			return new ExceptionInfo
			{
				Exception = exception,
				Hint = Root.NotificationHandler.FormatText(hint)
			};
		}

		/// <summary>
		/// Yields the exception itself first, then walks MultipleExceptions members depth-first,
		/// flattening nested groups.
		/// </summary>
		static IEnumerable<Exception> GetAllExceptions(Exception exception)
		{
			yield return exception;

			var multipleExceptions = exception as MultipleExceptions;
			if (multipleExceptions == null)
				yield break;

			foreach (var sub in multipleExceptions.Exceptions)
				foreach (var inner in GetAllExceptions(sub))
					yield return inner;
		}
	}
}
