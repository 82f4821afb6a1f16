/*
 * Extends ObservableCollection with bulk add, remove and replace. These write to the underlying
 * Items list directly and then raise one Count, one indexer and one collection event, instead of
 * one set per item; Reset raises a Reset before its Add. Extensions.AddRange routes to this type
 * when the target collection is one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;

namespace Zaldenia.Core.Common
{
	public class ZaldeniaObservableCollection<T> : ObservableCollection<T>
	{
		#region Constructors

		public ZaldeniaObservableCollection()
		{
		}

		public ZaldeniaObservableCollection(IEnumerable<T> collection) : base(collection) { }

		#endregion

		#region Public Methods

		/// <summary>
		/// The range is turned into a list first, so it is enumerated only once and the same items
		/// are reported in the event.
		/// </summary>
		public void AddRange(IEnumerable<T> range)
		{
			var enumerable = range.ToList();

			foreach (var item in enumerable)
			{
				Items.Add(item);
			}

			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, enumerable));
		}

		public void RemoveRange(IEnumerable<T> range)
		{
			var enumerable = range.ToList();
			var removed = new List<T>();
			foreach (var item in enumerable)
			{
				// Items.Remove drops only the first equal occurrence and ignores items that are
				// not present, so the Remove event lists only the items it removed, with no
				// index.
				if (Items.Remove(item))
				{
					removed.Add(item);
				}
			}

			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
		}

		/// <summary>
		/// Clear raises a Reset, so subscribers drop the old items before the Add notification
		/// from AddRange.
		/// </summary>
		public void Reset(IEnumerable<T> range)
		{
			this.Clear();
			AddRange(range);
		}

		#endregion
	}
}
