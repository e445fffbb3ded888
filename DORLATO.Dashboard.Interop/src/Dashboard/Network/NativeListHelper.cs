/*
 * Reads native tables that arrive in IntPtr buffers into managed lists. A NativeTableSource
 * supplies the source items, an optional source filter, a query that fills one buffer per item,
 * and an item filter, converter and layout. Enumerate runs the query for each accepted source item
 * and passes each successful buffer to a fill procedure. CollectList reads each buffer as a
 * counted table of T structs, while CollectItemsSingle reads one T per buffer. Both paths read
 * through InvokeAndFree, so each non-zero buffer that reaches a fill procedure is passed to
 * NativeWlanApi.WlanFreeMemory afterwards.
 */
namespace DORLATO.Dashboard.Interop
{
	using DORLATO.Dashboard.Core;
	using DORLATO.Dashboard.Core.BusinessEntities;
	using DORLATO.Dashboard.Core.Common;
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	internal sealed class NativeListHelper
	{
		public NativeListHelper()
		{
		}

		/// <summary>
		/// The release sits in a finally block, so it runs whether the reader returns or throws; a
		/// zero buffer is neither read nor released and yields default(TResult).
		/// </summary>
		public static TResult InvokeAndFree<TResult>(IntPtr buffer, Function<IntPtr, TResult> reader)
		{
			TResult result;
			if (buffer == IntPtr.Zero)
			{
				result = default(TResult);
			}
			else
			{
				try
				{
					result = reader.Invoke(buffer);
				}
				finally
				{
					NativeWlanApi.WlanFreeMemory(buffer);
				}
			}
			return result;
		}

        /// <summary>
        /// The fill procedure captures source, so rows from every source item are appended to one
        /// list in source order.
        /// </summary>
        public static IList<TResult> CollectList<P, T, TResult>(NativeTableSource<P, T, TResult> source)
        {
            Procedure<List<TResult>, P, IntPtr> fill = new Procedure<List<TResult>, P, IntPtr>((list, item, buffer) => NativeListHelper.FillList<P, T, TResult>(list, item, buffer, source.GetItemFilter(), source.GetConverter(), source.GetLayout()));
            IList<TResult> results = NativeListHelper.Enumerate<P, T, TResult>(source, fill);
            return results;
        }

        private static void FillList<P, T, TElement>(List<TElement> list, P state, IntPtr buffer, Predicate<T> filter, Function<P, T, TElement> converter, IStructLayout layout)
        {
            Function<IntPtr, IList<TElement>> reader = new Function<IntPtr, IList<TElement>>(pointer => NativeListHelper.ReadTable<P, T, TElement>(pointer, state, filter, converter, layout));
            IList<TElement> items = NativeListHelper.InvokeAndFree<IList<TElement>>(buffer, reader);
            if (items != null)
            {
                list.AddRange(items);
            }
        }

        /// <summary>
        /// Same flow as CollectList, but each buffer holds a single T, so at most one result is
        /// added per source item.
        /// </summary>
        public static IList<TResult> CollectItemsSingle<P, T, TResult>(NativeTableSource<P, T, TResult> source)
        {
            Procedure<List<TResult>, P, IntPtr> fill = new Procedure<List<TResult>, P, IntPtr>((list, item, buffer) => NativeListHelper.FillSingle<P, T, TResult>(list, item, buffer, source.GetItemFilter(), source.GetConverter()));
            IList<TResult> results = NativeListHelper.Enumerate<P, T, TResult>(source, fill);
            return results;
        }

        private static void FillSingle<P, T, TElement>(List<TElement> list, P state, IntPtr buffer, Predicate<T> filter, Function<P, T, TElement> converter)
        {
            Function<IntPtr, TElement> reader = new Function<IntPtr, TElement>(pointer => NativeListHelper.ReadSingle<P, T, TElement>(state, filter, converter, pointer));
            TElement element = NativeListHelper.InvokeAndFree<TElement>(buffer, reader);
            // A result equal to default(TElement) stands for a zero buffer or a rejected item and
            // is not added; for value-type results this also drops a converted value equal to the
            // default.
            if (!object.Equals(element, default(TElement)))
            {
                list.Add(element);
            }
        }

        /// <summary>
        /// Items rejected by the source filter never reach the query. A nonzero query result is
        /// traced with the source name and passed to the error handler if one is set, and that
        /// item's buffer is not passed to fill.
        /// </summary>
        private static IList<TResult> Enumerate<P, T, TResult>(NativeTableSource<P, T, TResult> source, Procedure<List<TResult>, P, IntPtr> fill)
        {
            List<TResult> results = new List<TResult>();
            if (source.GetSources() != null)
            {
                foreach (P item in source.GetSources())
                {
                    if (source.GetSourceFilter() != null && !source.GetSourceFilter().Invoke(item))
                    {
                        continue;
                    }
                    IntPtr buffer;
                    int error = source.GetQuery().Invoke(item, out buffer);
                    if (error != 0)
                    {
                        TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, TraceSwitches.NativeApi, "Error could not enumerate items for {0}", new object[] { source.GetName() });
                        if (source.GetErrorHandler() != null)
                        {
                            source.GetErrorHandler().Invoke(error);
                        }
                    }
                    else
                    {
                        fill.Invoke(results, item, buffer);
                    }
                }
            }
            return results;
        }

        private static IList<TResult> ReadTable<P, T, TResult>(IntPtr buffer, P state, Predicate<T> filter, Function<P, T, TResult> converter, IStructLayout layout)
        {
            // The count is a 32-bit value at the layout's count offset; elements follow back to
            // back from the first-item offset, each Marshal.SizeOf(T) bytes.
            int count = Marshal.ReadInt32(buffer, layout.GetCountOffset());
            int itemSize = Marshal.SizeOf(typeof(T));
            IList<TResult> results = new List<TResult>(count);
            for (int index = 0; index < count; index++)
            {
                // Example: with a first-item offset of 8 and a 16-byte T, element 2 is read at
                // buffer + 8 + 2*16 = buffer + 40.
                IntPtr itemPointer = new IntPtr(buffer.ToInt64() + index * itemSize + layout.GetFirstItemOffset());
                TResult result;
                if (NativeListHelper.TryReadItem<P, T, TResult>(state, filter, converter, itemPointer, out result))
                {
                    results.Add(result);
                }
            }
            return results;
        }

        private static TResult ReadSingle<P, T, TResult>(P state, Predicate<T> filter, Function<P, T, TResult> converter, IntPtr pointer)
        {
            TResult result;
            // The boolean is ignored; a rejected item leaves result at default(TResult), which
            // FillSingle skips.
            NativeListHelper.TryReadItem<P, T, TResult>(state, filter, converter, pointer, out result);
            return result;
        }

        private static bool TryReadItem<P, T, TResult>(P state, Predicate<T> filter, Function<P, T, TResult> converter, IntPtr pointer, out TResult result)
        {
            object raw = Marshal.PtrToStructure(pointer, typeof(T));
            T item = (T) raw;
            bool accepted = filter == null || filter.Invoke(item);
            if (!accepted)
            {
                result = default(TResult);
                return false;
            }
            if (converter != null)
            {
                result = converter.Invoke(state, item);
            }
            else
            {
                // With no converter the boxed T is cast straight to TResult, so TResult must be a
                // type that box can be cast to, or InvalidCastException is thrown.
                result = (TResult) raw;
            }
            return true;
        }
    }
}
