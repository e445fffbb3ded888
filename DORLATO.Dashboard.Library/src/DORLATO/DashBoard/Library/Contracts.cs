/*
 * Declares a delegate taking a Procedure and a settings class holding five SerializableTimeSpan
 * values. Each property reads or writes only its own backing field, with no validation or
 * defaults, so a property never set returns its field's default value.
 */
using System.Xml.Serialization;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Library
{
    public delegate void MethodInvoker(Procedure method);

    public class UpdateServiceTimers
    {
        /// <summary>
        /// Sets no fields, so every timer starts at its default value until a caller assigns it.
        /// </summary>
        public UpdateServiceTimers()
        {
        }

        public SerializableTimeSpan AutoCheck
        {
            get => autoCheck;
            set => autoCheck = value;
        }

        public SerializableTimeSpan PerUserIgnoreInterval
        {
            get => perUserIgnoreInterval;
            set => perUserIgnoreInterval = value;
        }

        public SerializableTimeSpan GlobalIgnoreInterval
        {
            get => globalIgnoreInterval;
            set => globalIgnoreInterval = value;
        }

        public SerializableTimeSpan StartDelay
        {
            get => startDelay;
            set => startDelay = value;
        }

        public SerializableTimeSpan TimerCancelled
        {
            get => timerCancelled;
            set => timerCancelled = value;
        }

        /// <summary>
        /// Each backing field is reached only through its matching property.
        /// </summary>
        private SerializableTimeSpan autoCheck;
        private SerializableTimeSpan perUserIgnoreInterval;
        private SerializableTimeSpan globalIgnoreInterval;
        private SerializableTimeSpan startDelay;
        private SerializableTimeSpan timerCancelled;
    }
}
