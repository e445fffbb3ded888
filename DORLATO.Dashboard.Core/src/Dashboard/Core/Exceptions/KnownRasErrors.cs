/*
 * Error numbers under names that end in their own value, so PortIsDisconnected_619 shows its code.
 * Several repeat constants of ConnectionManagementErrorCode, such as 619 and 628.
 */
namespace DORLATO.Dashboard.Core.Exceptions
{
    public static class KnownRasErrors
    {
        public const int NoError = 0; 

        public const int PortNotOpened_618 = 618;
        public const int PortIsDisconnected_619 = 619;
        public const int PortWasDisconnected_628 = 628;
        public const int PortAlreadyInUse_633 = 633;
        public const int NoDialTone_680 = 680;
        public const int HardwareFailure_692 = 692;
        public const int NoProtocol_720 = 720;
        public const int PppLinkTerminated_734 = 734;

        //DORLATO specific
        public const int DORLATO_NoConnector_9000 = 9000;
    }
}
