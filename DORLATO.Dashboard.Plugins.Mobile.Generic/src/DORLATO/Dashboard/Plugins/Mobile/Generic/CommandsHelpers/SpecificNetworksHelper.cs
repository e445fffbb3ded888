using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Resources.Interop;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// The networks helper of a modem that chooses and reports its access technology through
    /// extended commands of its own: the choice is set with the selection command, compared with
    /// what the modem reports, and the technology in use completes the network information.
    /// </summary>
    public abstract class SpecificNetworksHelper : GenericATNetworksHelper
    {
        /// <summary>
        /// One number after the command's name.
        /// </summary>
        protected const string SingleAnswerPattern = ":\\s*(\\d+)";

        protected const string CircuitSwitchedDataCall = "1";
        protected const string PacketSwitchedDataCall = "2";

        /// <summary>
        /// The names of the extended commands: technology selection (set, read) and technology in use.
        /// </summary>
        protected const string WSTSRA = "WSTSRA";
        protected const string WSTSRADR = "WSTSRADR";
        protected const string WRVEXTCURRWS = "WRVEXTCURRWS";

        /// <summary>
        /// The technologies that the extended commands report.
        /// </summary>
        protected const string WsTechnoGsmOnly = "0";
        protected const string WsTechnoGprsOnly = "1";
        protected const string WsTechnoUmtsOnly = "2";
        protected const string WsTechnoEgprsOnly = "3";
        protected const string WsTechnoHsdpaOnly = "4";
        protected const string WsTechnoLteOnly = "5";

        protected abstract string TechnoSelectionQueryCommand { get; }

        protected abstract string TechnoSelectionQueryAnswerPattern { get; }

        protected abstract string TechnoSelectionSetCommand { get; }

        protected abstract string CurrentTechnoQueryCommand { get; }

        protected abstract string CurrentTechnoQueryAnswerPattern { get; }

        /// <summary>
        /// The parameters of the selection command for a choice.
        /// </summary>
        protected abstract string ConvertFromAccessTechnoChoice(MobileAccessTechnologyChoice arg, bool dataCall);

        /// <summary>
        /// The technology of a matched answer of the extended commands.
        /// </summary>
        protected abstract MobileAccessTechnology ConvertToAccessTechno(GroupCollection groups);

        /// <summary>
        /// The modem already uses the choice when the technology it reports for its selection is
        /// the one that the choice names.
        /// </summary>
        protected override bool HasSameAccessTechnology(MobileAccessTechnologyChoice value, bool isAutomatic)
        {
            Match match = SimExecutor.ExecuteRegexCommand(TechnoSelectionQueryCommand, TechnoSelectionQueryAnswerPattern, SimErrorMessages.NetworkRegistration, 1);
            return match.Success && ConvertToAccessTechno(match.Groups).ToString() == value.ToString();
        }

        protected override bool InitAccessTechnology(MobileAccessTechnologyChoice value, bool isAutomatic)
        {
            return ExecuteInitAccessTechonlogy(TechnoSelectionSetCommand + ConvertFromAccessTechnoChoice(value, true));
        }

        public override BrutNetworkInfo GetNetworkInfo()
        {
            BrutNetworkInfo info = base.GetNetworkInfo();
            Match match = SimExecutor.ExecuteRegexCommand(CurrentTechnoQueryCommand, CurrentTechnoQueryAnswerPattern, SimErrorMessages.OperatorReading, 1);
            if (match.Success)
            {
                info.AccessTechno = ConvertToAccessTechno(match.Groups);
            }
            return info;
        }
    }
}
