/*
 * Stores dashboard user values in a fixed user.config file under the local application data
 * folder, through UserSettingsService and inside the one group held in GroupName. Start opens the
 * file, Read, Write and Delete then address an entry by its path and name, and Stop saves and
 * closes the file. Each value is kept either as a raw XML node or as the inner text of a value
 * element, chosen by the value's Kind.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Configuration;

namespace DORLATO.DashBoard.Optimizer
{
	class DashBoardUserSettingsHelper : ISettingsPersistanceService<DashBoardUserValue>
	{
		public UserSettingsService Helper { get; set; }
		public string GroupName { get; set; }

		public DashBoardUserSettingsHelper()
		{
			Helper = new UserSettingsService();
			GroupName = "userSettings";
		}

		public void Start()
		{
			string localAppdata = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string accountDir = @"DORLATO\DORLATO_Gestionnaire_connexio_StrongName_pz2vspwrov0lpxo002rakd0gh011qxy1\3.0.0.0\user.config";
			string backupFilePath = Path.Combine(localAppdata, accountDir);

			Helper.Open(backupFilePath);
		}

		public void Stop()
		{
			// Save runs before Close so that pending changes reach the file.
			Helper.Save();
			Helper.Close();
		}

		public void Delete(Setting<DashBoardUserValue> element)
		{
			Helper.Delete(GroupName, element.Path, element.Name);
		}

		public void Write(Setting<DashBoardUserValue> element)
		{
			// Write first makes sure a Value with a value element exists, so the String case can
			// set InnerText, while the Xml case replaces that element outright.
			Helper.SelectOrCreate(GroupName, element.Path, element.Name);
			Helper.Current.SerializeAs = element.Value.Kind;

			if (Helper.Current.Value == null)
				Helper.Current.Value = new SettingValueElement();

			if (Helper.Current.Value.ValueXml == null)
			{
				var xml = new XmlDocument();
				Helper.Current.Value.ValueXml = xml.CreateElement("value");
			}

			switch (element.Value.Kind)
			{
				case SettingsSerializeAs.Binary:
					// The Binary kind is rejected here and in Read.
					throw new NotSupportedException();

				case SettingsSerializeAs.Xml:
					Helper.Current.Value.ValueXml = element.Value.XmlValue;
					break;

				case SettingsSerializeAs.String:
				default:
					Helper.Current.Value.ValueXml.InnerText = element.Value.StringValue;
					break;
			}
		}

		public DashBoardUserValue Read(Setting<DashBoardUserValue> element)
		{
			Helper.Select(GroupName, element.Path, element.Name);

			// If Current, its Value or its value element is missing, the result is null rather
			// than an empty value.
			if (Helper.Current == null || Helper.Current.Value == null || Helper.Current.Value.ValueXml == null)
				return null;

			var setting = new DashBoardUserValue();
			setting.Kind = Helper.Current.SerializeAs;

			switch (Helper.Current.SerializeAs)
			{
				case SettingsSerializeAs.Binary:
					throw new NotSupportedException();

				case SettingsSerializeAs.Xml:
					setting.XmlValue = Helper.Current.Value.ValueXml;
					break;

				case SettingsSerializeAs.String:
				default:
					setting.StringValue = Helper.Current.Value.ValueXml.InnerText;
					break;
			}

			return setting;
		}
	}
}
