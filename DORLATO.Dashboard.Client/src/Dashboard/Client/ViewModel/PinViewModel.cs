/*
 * Keeps remembered PIN codes in one settings file as a dictionary of PinContext entries keyed by
 * SIM id. Save reads the whole dictionary, replaces the entry for the id and writes it all back.
 * GetSavedPin reads it only when remembering is allowed, and falls back to the entry stored under
 * an empty id.
 */
using DORLATO.Dashboard.Client.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Client.Properties;

namespace DORLATO.Dashboard.Client.ViewModel
{
	internal class PinViewModel
	{
		public ISettingsHelper SettingsHelper { get; set; }

		public void Save(string simId, string pin)
		{
			if (simId == null)
			{
				// A null id is stored under the empty key, which GetSavedPin treats as the shared
				// fallback PIN.
				simId = string.Empty;
			}

			NamedElementsDictionary<PinContext> namedElementsDictionary = SettingsHelper.GenericSettingsHelper.Get<NamedElementsDictionary<PinContext>>(PasswordSettings.Default.PinCodeFile);

			if (namedElementsDictionary == null)
			{
				namedElementsDictionary = new NamedElementsDictionary<PinContext>();
			}
			else
			{
				// Removing first keeps one entry per id, so saving the same id again replaces its
				// PIN.
				namedElementsDictionary.Remove(simId);
			}

			var newPinContext = new PinContext { SimId = simId, Password = pin };
			namedElementsDictionary.Add(newPinContext);

			SettingsHelper.GenericSettingsHelper.Set(PasswordSettings.Default.PinCodeFile, namedElementsDictionary);
		}

		public string GetSavedPin(string simId)
		{
			if (!PasswordSettings.Default.CanRememberPin)
			{
				return null;
			}

			NamedElementsDictionary<PinContext> namedElementsDictionary = SettingsHelper.GenericSettingsHelper.Get<NamedElementsDictionary<PinContext>>(PasswordSettings.Default.PinCodeFile);

			if (namedElementsDictionary != null)
			{
				if (!string.IsNullOrEmpty(simId) && namedElementsDictionary.Contains(simId))
				{
					return namedElementsDictionary[simId].Password;
				}
				else // fallback global pin
				{
					// Also reached for an unknown or empty id, so a PIN saved with a null id
					// answers for any SIM.
					simId = string.Empty;
					if (namedElementsDictionary.Contains(simId))
					{
						return namedElementsDictionary[simId].Password;
					}
				}
			}

			return null;
		}

		public void DeleteSavedPinCode()
		{
			SettingsHelper.GenericSettingsHelper.Delete(PasswordSettings.Default.PinCodeFile);
		}
	}
}
