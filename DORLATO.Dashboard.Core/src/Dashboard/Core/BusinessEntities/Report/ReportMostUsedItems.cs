/*
 * Counts how often each element occurs and builds a serializable top list. AddElement updates a
 * thread-safe dictionary that is not serialized itself. Items, ElementsCount and
 * ElementsOccurences reflect the counts only after RefreshMostUsedItems has copied them out.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
	public class ReportMostUsedItems<T>
	{
		[XmlIgnore]
		public IThreadSafeDictionary<T, int> Elements { get; private set; }

		[XmlAttribute]
		public int ElementsCount { get; set; }

		[XmlAttribute]
		public int ElementsOccurences { get; set; }

		[XmlArrayItem(ElementName = "Item")]
		public List<Pair<T, int>> Items { get; set; }

		public ReportMostUsedItems()
		{
			Elements = Factory.Instance.Lists.CreateThreadSafeDictionary<T, int>(false, false);
			Items = new List<Pair<T, int>>();
		}

		public void AddElement(T element)
		{
			int count;
			if (!Elements.TryGetValue(element, out count))
			{
				count = 0;
			}
			Elements[element] = count + 1;
		}

		/// <summary>
		/// For example, counts a:5, b:2 and c:7 with max 2 give Items c:7, a:5, ElementsCount 3 and
		/// ElementsOccurences 14. A negative max makes RemoveRange throw.
		/// </summary>
		public void RefreshMostUsedItems(int max)
		{
			ElementsCount = Elements.Count;
			ElementsOccurences = 0;

			List<Pair<T, int>> topList = new List<Pair<T, int>>(Elements.Count);
			var accumulator = new Procedure<KeyValuePair<T, int>>(kvp =>
			{
				topList.Add(new Pair<T, int>(kvp));
				ElementsOccurences += kvp.Value;
			});
			Elements.ForEach(accumulator);

			topList.Sort((e1, e2) => e2.Second - e1.Second); //sort descending order of occurences

			if (topList.Count > max)
			{
				topList.RemoveRange(max, topList.Count - max); //limit list
			}

			Items = topList;
		}

		/// <summary>
		/// ElementsCount and ElementsOccurences keep their last refreshed values.
		/// </summary>
		public void Clear()
		{
			Elements.Clear();
			Items.Clear();
		}
	}
}
