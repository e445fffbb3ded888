/*
 * Works through exceptions that may be MultipleExceptions holding further exceptions. One method
 * checks a predicate over every leaf of that tree, and the other flattens the tree into a list.
 * Only MultipleExceptions children are followed; InnerException is not.
 */
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;

using System;
using System.Collections.Generic;

using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using MultipleExceptions = DORLATO.DashBoard.Core.Exceptions.MultipleExceptions;

namespace DORLATO.Dashboard.Core.Helpers
{
    public static class ExceptionsHelper
    {
        #region Public methods
        /// <summary>
        /// Indicates whether all exceptions conform to the <param name="predicate">filter</param>.
        /// <remarks>If the exception is a multiple exception, children are tested.</remarks>
        /// </summary>
        /// <param name="e">The exception to test.</param>
        /// <param name="predicate">The conformity check.</param>
        /// <typeparam name="T">The type of the inner exception to check for conformity.</typeparam>
        /// <returns><c>true</c> if all exceptions are of type <typeparamref name="T"/>.</returns>
        public static bool AreAllExceptions<T>(Exception e, Predicate<T> predicate) where T : class
        {
            T exception = e as T;
            if (null != exception)
            {
                // An exception of type T is tested directly, even if it is also a
                // MultipleExceptions, so with T set to MultipleExceptions the check stops at the
                // top.
                return predicate(exception);
            }

            MultipleExceptions multipleExceptions = e as MultipleExceptions;
            if (null != multipleExceptions)
            {
                // Loop until all the children match the predicate: (returns false if there are no child left)
                var foundChildMismatch = multipleExceptions.Exceptions.LoopUntil(se => AreAllExceptions<T>(se, predicate), false);
                // Negates the LoopUntil result. Each child is checked by a recursive call, so
                // nested groups are handled at any depth.
                return !foundChildMismatch;
            }

            // An exception that is neither a T nor a MultipleExceptions, including a null e,
            // counts as not conforming.
            return false;
        }

        /// <summary>
        /// Gets a flattened collection of the exceptions
        /// </summary>
        /// <param name="exception">The exception to flatten.</param>
        /// <returns>A <see cref="IList{T}"/> of <see cref="Exception"/>s.</returns>
        public static IList<Exception> GetAllExceptions(Exception exception)
        {
            var result = new List<Exception>();
            FillExceptions(exception, result);
            return result;
        }

        private static void FillExceptions(Exception exception, List<Exception> exceptionsList)
        {
            MultipleExceptions multipleExceptions = exception as MultipleExceptions;
            if (null == multipleExceptions)
            {
                // Anything that is not a group is a leaf and is added as is, so a null exception
                // ends up as a null entry.
                exceptionsList.Add(exception);
                return;
            }
            // Children are flattened recursively in the order ForEach visits them, so nested
            // groups contribute only their leaves, never the group objects themselves.
            multipleExceptions.Exceptions.ForEach(se => FillExceptions(se, exceptionsList));
        }
        #endregion
    }
}
