using System;
using System.Collections.Generic;
using System.Net;

namespace DORLATO.Dashboard.Plugins.VpnClient
{
    /// <summary>
    /// Reads a list served over HTTP: one entry a line, blank lines left out.
    /// </summary>
    public static class UtilityHelper
    {
        /// <summary>
        /// Replaces the content of list with the lines read from url; the list keeps its content
        /// when the download fails.
        /// </summary>
        public static void UpdateList(string url, IList<string> list)
        {
            string content;
            using (var client = new WebClient())
            {
                content = client.DownloadString(url);
            }

            list.Clear();
            foreach (string line in content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.Trim().Length > 0)
                {
                    list.Add(line.Trim());
                }
            }
        }
    }
}
