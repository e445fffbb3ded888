/*
 * Performs web requests that return strings: a GET by URL and two POSTs, one with form pairs and
 * one with raw bytes, all taking WebRequestOptions, plus a Navigating event.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Helps you with web connections
    /// </summary>
    public interface IWebHelper
    {
        event EventHandler<NavigationEventArgs> Navigating;

        String GetRequest(String url, WebRequestOptions options);

        String PostData(string loginUrl, IDictionary<String,String> pairs, WebRequestOptions options);

        String PostData(string url, byte[] data, WebRequestOptions options);
    }
}
