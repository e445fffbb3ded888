/*
 * Generic two-value holder serialized as attributes; the second constructor copies a dictionary
 * entry's key and value.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
	public class Pair<T1, T2>
	{
		[XmlAttribute]
		public T1 First { get; set; }

		[XmlAttribute]
		public T2 Second { get; set; }

		public Pair()
		{
		}

		public Pair(KeyValuePair<T1, T2> kvp)
		{
			First = kvp.Key;
			Second = kvp.Value;
		}
	}
}
