using System.Text;

namespace DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop
{
    /// <summary>
    /// Holds the API that a Gobi plug-in's helpers share, and reads the SIM's identity through it.
    /// </summary>
    public class NdisInteropHelper
    {
        private const byte IccidLength = 21;

        public INdisInterop NdisInterop { get; set; }

        /// <summary>
        /// The SIM's ICCID, or null when the API cannot read it.
        /// </summary>
        public string GetIccid()
        {
            var iccid = new StringBuilder(IccidLength);
            return NdisInterop.UIMGetICCID(IccidLength, iccid) == 0 ? iccid.ToString() : null;
        }
    }
}
