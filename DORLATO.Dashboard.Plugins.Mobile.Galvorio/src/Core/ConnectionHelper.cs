/*
 * Answers connection-helper queries for the web-managed device through the shared client from
 * MobileApiBase. The APN is found by matching each stored profile's Index against the current
 * profile number. The packet-domain and context-deactivation commands return fixed results without
 * contacting the device.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;

namespace Core
{
  #region Commands Helpers

  internal sealed class ConnectionHelper
    : MobileApiBase, IATConnectionHelper
  {
    #region Public Properties

    public override string FriendlyName
    {
      get { return "WT3 Connection"; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Returns null when the profile query fails or when no profile's Index equals CurrentProfile;
    /// otherwise returns the first matching profile's ApnName.
    /// </summary>
    public string GetAccessPointName()
    {
      ConnectionProfiles connectionProfiles;
      var errorValue = GetSharedHelper().GetConnectionProfiles(out connectionProfiles);

      if (errorValue != ActionStatus.Success)
        return null;

      foreach (ConnectionProfile connectionProfile in connectionProfiles.Profiles)
      {
        if (connectionProfile.Index == connectionProfiles.CurrentProfile)
        {
          return connectionProfile.ApnName;
        }
      }
      return null;
    }

    public bool SetPacketDomain(string plmnId)
    {
      return true;
    }

    public bool DeactivateContext()
    {
      return false;
    }

    #endregion Public Methods
  }
  #endregion Commands Helpers
}
