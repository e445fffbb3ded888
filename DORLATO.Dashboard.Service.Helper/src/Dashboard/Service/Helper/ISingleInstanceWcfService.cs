using System.ServiceModel;

namespace DORLATO.Dashboard.Service.Helper
{
    /// <summary>
    /// Contract that the first running instance serves (SingleInstanceWcfService) so that a later
    /// instance, through SingleInstanceWcfClient, can find its session and ask it to show or close.
    /// </summary>
    [ServiceContract]
    public interface ISingleInstanceWcfService
    {
        [OperationContract]
        string GetSessionUserName();

        [OperationContract]
        bool ShowApp();

        [OperationContract]
        bool CloseApp();
    }
}
