/*
 * Holds VPN connection settings as observable properties built on the SetProperty method of
 * NotifyObject. Only the three auto-connect flags pass a change callback, which raises
 * AutoConnectChanged. The ping and connectivity settings just store their values. The constructor
 * turns CheckPingFailures on, and every other field starts at its type default.
 */
using System;

//summary	
//	This object holds the values of several configuration
//	settings concerning the VPN connection. 
//
namespace DORLATO.Dashboard.Core.BusinessEntities.Vpn
{
  public class VpnConfiguration : NotifyObject
  {
    /// <summary>
    /// All three auto-connect flags start off. The explicit false matches the bool default.
    /// </summary>
    private bool _autoConnectOnMobile = false;
    private bool _autoConnectOnWifi = false;
    private bool _autoConnectOnLan = false;
    /// <summary>
    /// String settings stay null until assigned. Nothing here supplies a default host, address,
    /// content or pattern.
    /// </summary>
    private string _checkPingHost;
    private bool _checkPingFailures;
    private bool _checkConnectivityUsingVpnGateway;
    private string _checkConnectivityUrl;
    private string _checkConnectivityContent;
    private bool _checkConnectivityIsPublic;
    private string _iPRegex;

    /// <summary>
    /// Raised for a change to any of the three auto-connect flags, without saying which one
    /// changed.
    /// </summary>
    public event EventHandler AutoConnectChanged;

    public bool AutoConnectOnMobile
    {
      get
      {
        return _autoConnectOnMobile;
      }
      set
      {
        SetProperty("AutoConnectOnMobile", 
          ref _autoConnectOnMobile, value, OnAutoConnectChanged);
      }
    }

    public bool AutoConnectOnWifi
    {
      get
      {
        return _autoConnectOnWifi;
      }
      set
      {
          SetProperty("AutoConnectOnWifi", 
          ref _autoConnectOnWifi, value, OnAutoConnectChanged);
      }
    }

    //summary	
    //	Sets whether to connect automatically
    //	when connected to a LAN network.
    //	
    public bool AutoConnectOnLan
    {
      get
      {
        return _autoConnectOnLan;
      }
      set
      {
          SetProperty("AutoConnectOnLan", 
          ref _autoConnectOnLan, value, OnAutoConnectChanged);
      }
    }
    
    //summary	
    //	Address of host to be pinged to determine
    //	the connection state.
    //
    public string CheckPingHost
    {
      get
      {
        return _checkPingHost;
      }
      set
      {
        // No change callback is passed, so unlike the auto-connect flags this setting raises no
        // AutoConnectChanged.
        SetProperty("CheckPingHost", 
          ref _checkPingHost, value);
      }
    }

    public bool CheckPingFailures
    {
      get
      {
        return _checkPingFailures;
      }
      set
      {
        SetProperty("CheckPingFailures", 
          ref _checkPingFailures, value);
      }
    }

    public bool CheckConnectivityUsingVpnGateway
    {
      get
      {
        return _checkConnectivityUsingVpnGateway;
      }
      set
      {
        SetProperty("CheckConnectivityUsingVpnGateway", 
          ref _checkConnectivityUsingVpnGateway, value);
      }
    }

    public string CheckConnectivityUrl
    {
      get
      {
        return _checkConnectivityUrl;
      }
      set
      {
        SetProperty("CheckConnectivityUrl", 
          ref _checkConnectivityUrl, value);
      }
    }

    public string CheckConnectivityContent
    {
      get
      {
        return _checkConnectivityContent;
      }
      set
      {
        SetProperty("CheckConnectivityContent", 
          ref _checkConnectivityContent, value);
      }
    }

    public bool CheckConnectivityIsPublic
    {
      get
      {
        return _checkConnectivityIsPublic;
      }
      set
      {
        SetProperty("CheckConnectivityIsPublic", 
          ref _checkConnectivityIsPublic, value);
      }
    }
    
    //summary	
    //	A .NET regular expression string used to detect
    //	an IP address in a text.
    //
    public string IPRegex
    {
      get
      {
        return _iPRegex;
      }
      set
      {
        // Stored as text only. The pattern is not compiled or checked here, so an invalid
        // expression shows up only where it is used.
        SetProperty("IPRegex", ref _iPRegex, value);
      }
    }
    
    public VpnConfiguration()
    {
      // Set through the property rather than the field, so the value passes through SetProperty
      // like any later change.
      CheckPingFailures = true;
    }
    
    private void OnAutoConnectChanged(bool value)
    {
      // The new value is ignored. Subscribers read the flags themselves to learn the current
      // state.
      if(AutoConnectChanged != null)
        AutoConnectChanged.Invoke(this, EventArgs.Empty);
    }
  }
}
