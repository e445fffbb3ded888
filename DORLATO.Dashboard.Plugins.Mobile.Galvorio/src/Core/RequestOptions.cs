/*
 * Holds the settings for one request to the device's web service: host name, endpoint, timeout,
 * enabled flag, per-request timeout and session key. The values are stored and read through get
 * and set pairs that do no validation. The constructor enables the request and takes the
 * per-request timeout from the resource defaults. The non-nullable timeout starts at
 * TimeSpan.Zero, and the strings start as null until set.
 */
using System;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources;

namespace Core
{
  internal sealed class RequestOptions
  {
    #region Attributes

    private string hostName;

    private string endpoint;

    /// <summary>
    /// Kept separately from requestTimeout; the constructor does not set it, so it stays
    /// TimeSpan.Zero until SetTimeout is called.
    /// </summary>
    private TimeSpan timeout;

    private bool isEnabled;

    /// <summary>
    /// Nullable, so callers can clear it with SetRequestTimeout(null) after the constructor's
    /// default is applied.
    /// </summary>
    private TimeSpan? requestTimeout;

    private string sessionKey;

    #endregion Attributes

    #region Constructors

    public RequestOptions()
    {
      SetIsEnabled(true);
      SetRequestTimeout(RequestsTimeouts.Default.DefaultRequest);
    }

    #endregion Constructors

    #region Accessors

    public string GetHostName()
    {
      return hostName;
    }

    public void SetHostName(string value)
    {
      hostName = value;
    }

    public string GetEndpoint()
    {
      return endpoint;
    }

    public void SetEndpoint(string value)
    {
      endpoint = value;
    }

    public TimeSpan GetTimeout()
    {
      return timeout;
    }

    public void SetTimeout(TimeSpan value)
    {
      timeout = value;
    }

    public bool GetIsEnabled()
    {
      return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
      isEnabled = value;
    }

    public TimeSpan? GetRequestTimeout()
    {
      return requestTimeout;
    }

    public void SetRequestTimeout(TimeSpan? value)
    {
      requestTimeout = value;
    }

    public string GetSessionKey()
    {
      return sessionKey;
    }

    public void SetSessionKey(string value)
    {
      sessionKey = value;
    }

    #endregion Accessors
  }
}
