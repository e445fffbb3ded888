using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.UI.Collections;

namespace DORLATO.Dashboard.UI
{
	/// <summary>
	/// Cretes lists/
	/// </summary>
	public class ListsFactory : IListsFactory
	{
		#region IListsFactory Members
		/// <summary>
		/// Creates a list of a specific type.
		/// </summary>
		/// <typeparam name="T">The type of list</typeparam>
		/// <returns>A IList&lt;T></returns>
		public IList<T> CreateList<T>()
		{
			// An ObservableCollection is returned even though callers only see IList, so bindings
			// that check for INotifyCollectionChanged still receive updates.
			return new System.Collections.ObjectModel.ObservableCollection<T>();
		}


		/// <summary>
		/// Creates a thred safe list.
		/// </summary>
		/// <typeparam name="T">The type of list</typeparam>
		/// <param name="isObservable">isObservable</param>
		/// <returns>IThreadSafeList&lt;T></returns>
		public IThreadSafeList<T> CreateThreadSafeList<T>(bool isObservable, bool isBackground)
		{
			// Only the observable variant raises change notifications and has a dispatcher
			// priority, so the background flag has no effect when isObservable is false.
			if (isObservable)
			{
				ThreadSafeObservableCollection<T> tsoc = new ThreadSafeObservableCollection<T>();
				// ContextIdle runs change notifications only after higher-priority dispatcher work
				// such as input and rendering, so background lists update the UI without competing
				// with user actions.
				if ( isBackground )
					tsoc.DispatcherPriority = DispatcherPriority.ContextIdle;
				
				return tsoc;
			}
			else
				return new ThreadSafeList<T>();
		}

		/// <summary>
		/// Creates a thred safe dictionary.
		/// </summary>
		/// <typeparam name="K">The type of key</typeparam>
		/// <typeparam name="T">The type of value</typeparam>
		/// <param name="isObservable">isObservable</param>
		/// <returns>IThreadSafeDictionary&lt;K, T></returns>
		public IThreadSafeDictionary<K, T> CreateThreadSafeDictionary<K, T>(bool isObservable, bool isBackground)
		{
			if (isObservable)
			{
				// The dictionary follows the same rule as the list: an observable one gets
				// ContextIdle priority only when the background flag is set.
				ThreadSafeObservableDictionary<K, T> tsoD = new ThreadSafeObservableDictionary<K, T>();
				if ( isBackground )
					tsoD.DispatcherPriority = DispatcherPriority.ContextIdle;
				
				return tsoD;
			}
			else
				return new ThreadSafeDictionary<K, T>();
		}


		/// <summary>
		/// Creates a thred safe stack.
		/// </summary>
		/// <typeparam name="T">The type of item</typeparam>
		/// <param name="isObservable">isObservable</param>
		/// <returns>IThreadSafeStack&lt;T></returns>
		public IThreadSafeStack<T> CreateThreadSafeStack<T>(bool isObservable, bool isBackground)
		{
			// Both flags are ignored here, so every caller gets the same plain thread-safe stack
			// whatever it asks for.
			return new ThreadSafeStack<T>();
		}


		/// <summary>
		/// Creates a collection of a specific type.
		/// </summary>
		/// <typeparam name="T">The type of collection</typeparam>
		/// <returns>A Collection&lt;T></returns>
		public Collection<T> CreateCollection<T>()
		{
			return new ObservableCollection<T>();
		}


		/// <summary>
		/// Creates a Sms collection.
		/// </summary>
		/// <returns>A ThreadSafeList&lt;Sms></returns>
		public virtual ThreadSafeList<Sms> CreateSmsCollection()
		{
			return new ThreadSafeList<Sms>();
		}

		/// <summary>
		/// Creates a collection that can serialize access to an enumerator.
		/// </summary>
		/// <typeparam name="T">The type of item</typeparam>
		/// <param name="items">The items to be enumerated.</param>
		/// <returns>IAtomicEnumerator&lt;T></returns>
		public IAtomicEnumerator<T> CreateMultipleReaderEnumerator<T>( IEnumerable<T> items )
		{
			// The items are handed to the enumerator as given, so readers share one pass over the
			// same sequence.
			return new MultipleReaderEnumerator<T>( items );
		}
		#endregion
	}
}
