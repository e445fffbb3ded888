/*
 * Serializable switching settings: a threshold, a popup limit and three time spans. CurrentPopUp
 * is left out of the XML, so it restarts at 0 after loading.
 */
using System;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    [Serializable]
    public class SwitchParams
    {
        public double Threshold { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int CurrentPopUp { get; set; }

        public int MaximumPopUp { get; set; }

        public SerializableTimeSpan NoSwitch { get; set; }

        public SerializableTimeSpan PopUpRejected { get; set; }

        public SerializableTimeSpan PopUpAccepted { get; set; }
    }
}
