/*
 * Outcomes of an SMS send: Sent, NotSent, NotAllowed or NotSupported.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public enum SmsSentResult
    {
        Sent,
        NotSent,
        NotAllowed,
        NotSupported
    }
}
