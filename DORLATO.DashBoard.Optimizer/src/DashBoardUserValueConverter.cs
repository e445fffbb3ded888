/*
 * Builds dashboard values from arbitrary objects and compares them by kind. GetDashBoardUserValue
 * tries a byte array, then a string, then an XML node, and serializes anything else with
 * XmlSerializer into an XML element. AreEqual compares only the payload that belongs to the shared
 * kind.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Optimizer
{
	partial class DashBoardUserValueConverter : IValueConverter<DashBoardUserValue>
	{
		public DashBoardUserValue GetDashBoardUserValue(object o)
		{
			if (o == null)
				return null;

			var value = new DashBoardUserValue();

			// Each failed cast leaves its field null, so only the detected kind's field is set;
			// for example, "abc" gives Kind String and StringValue "abc".
			value.Bytes = o as byte[];
			if (value.Bytes != null)
			{
				value.Kind = SettingsSerializeAs.Binary;
				return value;
			}

			value.StringValue = o as string;
			if (value.StringValue != null)
			{
				value.Kind = SettingsSerializeAs.String;
				return value;
			}

			value.XmlValue = o as XmlNode;
			if (value.XmlValue != null)
			{
				value.Kind = SettingsSerializeAs.Xml;
				return value;
			}

			// Fallback for any other object: an int 5, for example, becomes the root element
			// <int>5</int> with Kind Xml.
			var serializer = new XmlSerializer(o.GetType());
			using (var stream = new MemoryStream())
			{
				serializer.Serialize(stream, o);
				stream.Seek(0, SeekOrigin.Begin);

				var document = new XmlDocument();
				document.Load(stream);

				value.Kind = SettingsSerializeAs.Xml;
				value.XmlValue = document.DocumentElement;
				return value;
			}
		}

		public bool AreEqual(DashBoardUserValue first, DashBoardUserValue second)
		{
			// This is also true when both values are null; if exactly one is null, the result is
			// false.
			if (ReferenceEquals(first, second))
				return true;

			if (first != null && second != null)
			{
				if (first.Kind != second.Kind)
					return false;

				switch (first.Kind)
				{
					case SettingsSerializeAs.Binary:
						return AreArraysEquals(first.Bytes, second.Bytes);

					case SettingsSerializeAs.String:
						return first.StringValue == second.StringValue;

					case SettingsSerializeAs.Xml:
						return AreEquals(first.XmlValue, second.XmlValue);

					// Kinds not listed above are compared by their string payload.
					default:
						return first.StringValue == second.StringValue;
				}
			}

			return false;
		}

		private bool AreArraysEquals<T>(T[] first, T[] second)
		{
			if (ReferenceEquals(first, second))
				return true;

			if (first != null && second != null)
			{
				if (first.Length != second.Length)
					return false;

				for (int i = 0; i < first.Length; i++)
				{
					// Object.Equals compares elements by value, so two distinct arrays holding the
					// same bytes match.
					if (!Object.Equals(first[i], second[i]))
						return false;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Two XML values are equal when their markup is the same.
		/// </summary>
		private bool AreEquals(XmlNode first, XmlNode second)
		{
			if (ReferenceEquals(first, second))
				return true;

			// The match is textual, so the same content with a different attribute order or
			// different whitespace compares unequal.
			if (first != null && second != null)
				return first.OuterXml == second.OuterXml;

			return false;
		}
	}
}
