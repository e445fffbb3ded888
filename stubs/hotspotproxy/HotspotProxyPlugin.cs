// Stand-in for the operator's hotspot sign-in component (an IDashBoardProxy plug-in, which is not in
// the tree and cannot be had). It asks the SIM, through the commands the default authenticator runs
// on the SIM's commands proxy, for its IMSI (AT+CIMI) and its ICCID (AT+CCID), and gives them as the
// portal's user name and password (mode Basic); without both answers it gives mode None.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.SimEap.AuthLibrary;

namespace DORLATO.Dashboard.Plugins.HotspotProxy
{
    public class HotspotProxyPlugin : Plugin, IDashBoardProxy
    {
        private static readonly string[] Commands = { "AT+CIMI", "AT+CCID" };
        private readonly List<string> answers = new List<string>();
        private int next;

        public override string FriendlyName
        {
            get { return "Hotspot sign-in"; }
        }

        protected override bool IsEnabled
        {
            get { return true; }
        }

        public override void Initialize()
        {
        }

        protected override void OnPluginStarted()
        {
        }

        protected override void OnPluginSuspended()
        {
        }

        protected override void OnPluginStopped()
        {
        }

        public void Initialize(string macAddress, string phoneNumber)
        {
        }

        public void StartCommands()
        {
            answers.Clear();
            next = 0;
        }

        public bool MoveNextCommand()
        {
            return next < Commands.Length;
        }

        public string GetCommand()
        {
            return Commands[next++];
        }

        /// <summary>Keeps the digits the SIM answers (the modem's echo and OK aside).</summary>
        public void SetResponse(string response)
        {
            Match digits = Regex.Match(response ?? string.Empty, @"\d{10,}");
            answers.Add(digits.Success ? digits.Value : null);
        }

        public void Stop()
        {
        }

        public void GetCredentials(out AuthenticationMode mode, out string user, out string password)
        {
            bool answered = answers.Count == Commands.Length && !answers.Contains(null);
            mode = answered ? AuthenticationMode.Basic : AuthenticationMode.None;
            user = answered ? answers[0] : null;
            password = answered ? answers[1] : null;
        }

        // Called by nothing in the tree (the interface asks for them).
        public bool LogOff()
        {
            return false;
        }

        public bool CanAccessInternet()
        {
            return false;
        }
    }
}
