/*
 * Locates resources embedded in an assembly, by default the one whose code called the constructor.
 * A resource name is built from the assembly name, an optional operator code or name, and an item
 * name. GetEmbeddedElement opens the resource stream and deserializes it as XML, returning null
 * when no such resource exists.
 */
using System;
using System.IO;
using System.Reflection;
using DORLATO.Dashboard.Core.Helpers.Xml;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Core.Helpers
{
	public class ResourcesHelper
	{
		public Assembly ResourcesAssembly { get; set; }

		public ResourcesHelper()
		{
			ResourcesAssembly = Assembly.GetCallingAssembly();
		}

		public string GetLinkedResourcePath(params string[] elements)
		{
			// Prefixes the combined elements with AssemblyName;component, the form used in WPF
			// resource URIs.
			string assemblyUriPart = GetAssemblyName() + ";component";
			string path = Utils.CombineMultipleAltPaths(elements);
			return Utils.CombineAltPaths(assemblyUriPart, path);
		}

		public bool HasEmbeddedElement(string operatorCode, string name)
		{
			string resourceName = GetEmbeddedResourceName(operatorCode, name);
			return ResourcesAssembly.GetManifestResourceInfo(resourceName) != null;
		}

		public T GetEmbeddedElement<T>(string operatorCode, string name, bool applyXmlNormalization = true)
			where T : class
		{
			using (Stream resourceStream = GetEmbeddedResourceStream(operatorCode, name))
			{
				if (resourceStream == null)
				{
					return null;
				}

				if (applyXmlNormalization)
				{
					return XmlSerializerHelper.Deserialize<T>(resourceStream);
				}

				using (var reader = new System.Xml.XmlTextReader(resourceStream))
				{
					// With no resolver set, external references in the XML are not fetched.
					reader.XmlResolver = null;
					return XmlSerializerHelper.Deserialize<T>(reader);
				}
			}
		}

		public Stream GetEmbeddedResourceStream(string operatorCode, string name)
		{
			string resourceName = GetEmbeddedResourceName(operatorCode, name);
			return ResourcesAssembly.GetManifestResourceStream(resourceName);
		}

		private string GetEmbeddedResourceName(string operatorCode, string name)
		{
			string format;
			string assemblyName = GetAssemblyName();

			// An empty code selects NoOperator, a code starting with a digit such as 123 selects
			// OperatorCode, and anything else selects OperatorName. Each format receives the
			// assembly name, the code and the name as arguments 0, 1 and 2.
			if (string.IsNullOrEmpty(operatorCode))
			{
				format = ManifestResourceNameFormat.NoOperator;
			}
			else if (Char.IsDigit(operatorCode[0]))
			{
				format = ManifestResourceNameFormat.OperatorCode;
			}
			else
			{
				format = ManifestResourceNameFormat.OperatorName;
			}

			return string.Format(format, assemblyName, operatorCode, name);
		}

		private string GetAssemblyName()
		{
			return ResourcesAssembly.GetName().Name;
		}
	}
}
