using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Resources.Interop;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// What a modem tells about itself and its SIM through the 3GPP identification commands; a
    /// value the modem does not give reads as unknown. A generic modem has no battery and no
    /// Wi-Fi access.
    /// </summary>
    public class GenericATDongleInfoHelper : EmptyATHelper, IATDongleInfoHelper
    {
        /// <summary>
        /// The ICCID: 18 to 20 digits, the last one possibly 'F' (padding).
        /// </summary>
        protected const string ICCIDRegex = "(\\d{18,19}[\\dF]?)";

        private const string LineRegex = "^(?!\\+CME|\\+CMS)(.+)$";

        public event EventHandler NeedsReload;

        public override string FriendlyName
        {
            get { return "Device information"; }
        }

        public virtual bool SupportsWifiAccess
        {
            get { return false; }
        }

        public bool IsOverWifiAccess
        {
            get { return false; }
        }

        public virtual string GetImsi()
        {
            ATCommandAnswer answer = SimExecutor.ExecuteOptionalCommand("AT+CIMI", "^(\\d{6,15})$", null);
            return answer.PatternMatch.Success ? answer.PatternMatch.Groups[1].Value : null;
        }

        public virtual string GetIccid()
        {
            ATCommandAnswer answer = SimExecutor.ExecuteOptionalCommand("AT+CCID", ICCIDRegex, UnkownValues.Iccid);
            return answer.PatternMatch.Success ? answer.PatternMatch.Groups[1].Value : UnkownValues.Iccid;
        }

        public virtual string GetSerialNumber()
        {
            return ReadLine("AT+CGSN", UnkownValues.SerialNumber);
        }

        public virtual string GetManufacturer()
        {
            return ReadLine("AT+CGMI", UnkownValues.Manufacturer);
        }

        public virtual string GetModel()
        {
            return ReadLine("AT+CGMM", UnkownValues.Model);
        }

        public virtual string GetRevisionId()
        {
            return ReadLine("AT+CGMR", UnkownValues.RevisionId);
        }

        public virtual BatteryInfo? GetBatteryInfo()
        {
            return null;
        }

        public virtual bool IsWifiAccessActivated()
        {
            return false;
        }

        public virtual bool SetWifiAccessActivation(bool enabled)
        {
            return false;
        }

        protected void OnNeedsReload()
        {
            var handler = NeedsReload;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The first line of the reply, without the "+CGMI: " kind of prefix that some modems add.
        /// </summary>
        private string ReadLine(string command, string unknown)
        {
            ATCommandAnswer answer = SimExecutor.ExecuteOptionalCommand(command, LineRegex, unknown);
            if (!answer.PatternMatch.Success)
            {
                return unknown;
            }
            string value = answer.PatternMatch.Groups[1].Value;
            string prefix = command.Substring(2) + ":";
            return value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? value.Substring(prefix.Length).Trim() : value;
        }
    }
}
