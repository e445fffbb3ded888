using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Asks native code for the table of one source and hands back the buffer it allocated.
    /// </summary>
    /// <returns>Zero on success, otherwise the native error code.</returns>
    internal delegate int NativeTableQuery<P>(P source, out IntPtr buffer);

    /// <summary>
    /// Describes how NativeListHelper collects a list from native tables: the sources to query
    /// (for example the WLAN interfaces), the query that returns one buffer per source, and how the
    /// rows of type T read from each buffer are filtered and converted to TResult.
    /// </summary>
    internal sealed class NativeTableSource<P, T, TResult>
    {
        private readonly string name;
        private readonly IEnumerable<P> sources;
        private readonly NativeTableQuery<P> query;
        private readonly Function<P, T, TResult> converter;
        private readonly IStructLayout layout;
        private Predicate<P> sourceFilter;
        private Predicate<T> itemFilter;
        private Procedure<int> errorHandler;

        /// <summary>
        /// The name only labels the trace written when a source fails. A null converter casts
        /// each row to TResult; the layout is needed only for counted tables.
        /// </summary>
        public NativeTableSource(string name, IEnumerable<P> sources, NativeTableQuery<P> query, Function<P, T, TResult> converter, IStructLayout layout)
        {
            if (query == null)
            {
                throw new ArgumentNullException("query");
            }
            this.name = name;
            this.sources = sources;
            this.query = query;
            this.converter = converter;
            this.layout = layout;
        }

        public string GetName()
        {
            return this.name;
        }

        public IEnumerable<P> GetSources()
        {
            return this.sources;
        }

        public NativeTableQuery<P> GetQuery()
        {
            return this.query;
        }

        public Function<P, T, TResult> GetConverter()
        {
            return this.converter;
        }

        public IStructLayout GetLayout()
        {
            return this.layout;
        }

        /// <summary>
        /// Null accepts every source.
        /// </summary>
        public Predicate<P> GetSourceFilter()
        {
            return this.sourceFilter;
        }

        public void SetSourceFilter(Predicate<P> filter)
        {
            this.sourceFilter = filter;
        }

        /// <summary>
        /// Null accepts every row.
        /// </summary>
        public Predicate<T> GetItemFilter()
        {
            return this.itemFilter;
        }

        public void SetItemFilter(Predicate<T> filter)
        {
            this.itemFilter = filter;
        }

        /// <summary>
        /// Receives the native error code of each source whose query fails; may be null.
        /// </summary>
        public Procedure<int> GetErrorHandler()
        {
            return this.errorHandler;
        }

        public void SetErrorHandler(Procedure<int> handler)
        {
            this.errorHandler = handler;
        }
    }
}
