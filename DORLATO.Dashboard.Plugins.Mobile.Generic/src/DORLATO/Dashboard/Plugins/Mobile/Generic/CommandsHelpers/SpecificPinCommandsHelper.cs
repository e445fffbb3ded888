using System.Globalization;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Resources.Interop;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// The PIN helper of a modem that tells, through a command of its own, how many tries are
    /// left for each code: the state comes with the tries left for the code the SIM waits for.
    /// </summary>
    public abstract class SpecificPinCommandsHelper : GenericPinCommandsHelper
    {
        /// <summary>
        /// The tries left, after the command's name: PIN1, PIN2, PUK1, PUK2.
        /// </summary>
        public const string PinPukMultiCountPattern = ":\\s*(\\d+),\\s*(\\d+),\\s*(\\d+),\\s*(\\d+)";

        /// <summary>
        /// The name of the extended command that counts the tries left.
        /// </summary>
        protected const string WRVEXTPINPUKCNT = "WRVEXTPINPUKCNT";

        private const int PinTries = 3;
        private const int PukTries = 10;

        protected abstract string PinPukCountCommand { get; }

        protected abstract string PinPukCountAnswerPattern { get; }

        public override PinInfo GetPinState()
        {
            PinInfo info = base.GetPinState();
            Match count = SimExecutor.ExecuteRegexCommand(PinPukCountCommand, PinPukCountAnswerPattern, SimErrorMessages.PinState, 1);
            if (count.Success)
            {
                bool puk = info.State == SimLockState.Puk;
                info.Remaining = int.Parse(count.Groups[puk ? 3 : 1].Value, CultureInfo.InvariantCulture);
                info.Total = puk ? PukTries : PinTries;
            }
            return info;
        }
    }
}
