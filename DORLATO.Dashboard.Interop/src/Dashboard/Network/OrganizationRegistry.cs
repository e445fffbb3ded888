/*
 * Maps numeric organization ids to organization names using two tables, both built as int-to-name
 * dictionaries by parsing each organization's hexadecimal id strings. One table comes from an XML
 * list bundled as a resource. The other is loaded from a settings store under a configured name.
 * Ids come from the first three bytes of a six-byte address. Lookups prefer the stored table over
 * the bundled one. Registration adds the id to the in-memory stored table and also writes it back
 * into the organization list kept in the settings store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Interop.OrganizationsIds;
using DORLATO.Dashboard.Interop.Properties;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Interop
{
    internal sealed class OrganizationRegistry : IOrganizationsIdsHelper
    {
        /// <summary>
        /// Table built from the bundled XML list; it is assigned once in the constructor and only
        /// read afterwards.
        /// </summary>
        private IDictionary<int, string> _providedOrganizationsIds;
        /// <summary>
        /// Table built from the settings store; RegisterOrganization also adds entries to it in
        /// memory.
        /// </summary>
        private IDictionary<int, string> _databaseOrganizationsIds;

        private IMultiplePersistentsElementsHelper _organizationsIdsPersistent;

        /// <summary>
        /// The settings helper is assigned before the second load, which reads the stored
        /// organization list through it; when the store gives back null, GetOrganizationsIds yields
        /// an empty table, so neither lookup table is left null.
        /// </summary>
        public OrganizationRegistry()
        {
            this._OrganizationsIdsPersistent = Factory.Instance.Library.Services.GenericSettingsHelper;

            // initialize from bundled organizations.ids
            this.SetXmlOrganizationNames(OrganizationRegistry.GetOrganizationsIds(OrganizationRegistry.GetProvidedOrganizationsIds()));

            // initialize from database
            this.SetPersistedOrganizationNames(OrganizationRegistry.GetOrganizationsIds(this._OrganizationsIdsPersistent.Get<NamedElementsDictionary<Organization>>(GlobalSettings.Default.OrganizationsIdsFilename)));
        }

        #region IOrganizationsIdsHelper Members

        protected IDictionary<int, string> GetXmlOrganizationNames()
        {
            return this._providedOrganizationsIds;
        }

        private void SetXmlOrganizationNames(IDictionary<int, string> value)
        {
            this._providedOrganizationsIds = value;
        }

        protected IDictionary<int, string> GetPersistedOrganizationNames()
        {
            return this._databaseOrganizationsIds;
        }

        private void SetPersistedOrganizationNames(IDictionary<int, string> value)
        {
            this._databaseOrganizationsIds = value;
        }

        private IMultiplePersistentsElementsHelper _OrganizationsIdsPersistent
        {
            get
            {
                return this._organizationsIdsPersistent;
            }
            set
            {
                this._organizationsIdsPersistent = value;
            }
        }

        /// <summary>
        /// Returns null unless the array has exactly six bytes; otherwise the first three bytes are
        /// packed big-endian into a 24-bit value and the last three are ignored, e.g. 00 1A 2B …
        /// gives 0x001A2B = 6699.
        /// </summary>
        public int? GetOrganizationId(byte[] address)
        {
            if (address == null || address.Length != 6)
            {
                return null; // can't go further in our calculation
            }

            return (address[0] << 16) | (address[1] << 8) | address[2];
        }

        /// <returns>the unknown organization label if not found</returns>
        public string GetOrganization(int id)
        {
            // A stored name wins over a bundled one for the same id; when neither table has the
            // id, the configured unknown-organization label is returned.
            string result;
            if (!this.GetPersistedOrganizationNames().TryGetValue(id, out result))
            {
                if (!this.GetXmlOrganizationNames().TryGetValue(id, out result))
                {
                    return GlobalSettings.Default.UnknownOrganization;
                }
            }
            return result;
        }

        #endregion

        public void RegisterOrganization(int id, string organization)
        {
            // The in-memory table is updated first so GetOrganization sees the new name at once;
            // AddOrganizationIds then updates the store separately.
            this.GetPersistedOrganizationNames()[id] = organization;
            this.AddOrganizationIds(id, organization);
        }

        /// <summary>
        /// Ids that do not parse as hexadecimal are skipped without error; a null list gives an
        /// empty dictionary.
        /// </summary>
        private static IDictionary<int, string> GetOrganizationsIds(IList<Organization> organizations)
        {
            Dictionary<int, string> result = new Dictionary<int, string>();
            if (organizations != null)
            {
                foreach (Organization organization in organizations)
                {
                    foreach (string sId in organization.Ids)
                    {
                        int id;
                        if (int.TryParse(sId, NumberStyles.HexNumber,
                                CultureInfo.CurrentCulture, out id))
                        {
                            // If the same id appears twice across the list, the later entry
                            // replaces the earlier one.
                            result[id] = organization.Name;
                        }
                    }
                }
            }
            return result;
        }

        private static IList<Organization> GetProvidedOrganizationsIds()
        {
            return XmlSerializerHelper.Deserialize<List<Organization>>(ResourceStrings.GetStringResourceE());
        }

        /// <summary>
        /// Works on a fresh read of the stored list rather than the in-memory table. It finds or
        /// creates the entry for the name and adds the id as uppercase hex without leading zeros
        /// (6699 becomes "1A2B"), which GetOrganizationsIds parses back with HexNumber. The store
        /// is written only when that entry did not already hold the id.
        /// </summary>
        private void AddOrganizationIds(int id, string organization)
        {
            NamedElementsDictionary<Organization> organizations = this._OrganizationsIdsPersistent.Get<NamedElementsDictionary<Organization>>(GlobalSettings.Default.OrganizationsIdsFilename);
            if (organizations == null)
            {
                organizations = new NamedElementsDictionary<Organization>();
            }
            Organization existing;
            if (organizations.Contains(organization))
            {
                existing = organizations[organization];
            }
            else
            {
                existing = new Organization() { Name = organization };
                organizations.Add(existing);
            }

            string sId = id.ToString("X");
            if (!existing.Ids.Contains(sId))
            {
                existing.Ids.Add(sId);

                this._OrganizationsIdsPersistent.Set<NamedElementsDictionary<Organization>>(GlobalSettings.Default.OrganizationsIdsFilename, organizations);
            }
        }
    }
}
