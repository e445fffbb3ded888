/*
 * Holds the current number, its retrieval state and the priority of its source. A
 * PhoneNumberReceived event signals new numbers.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using DORLATO.Dashboard.Core.BusinessEntities;

    public interface IMsisdnService : IService
    {
        MsisdnRetrievalState RetrievalState { get; set; }

        string CurrentNumber { get; set; }

        int CurrentRetrievalPriority { get; }

        event EventHandler PhoneNumberReceived;

        void Initialize();

        bool CanRetrievePhoneNumber();

        /// <summary>
        /// Takes the same retrieval priority that UpdatePhoneNumber receives, so a caller can test
        /// an update before making it.
        /// </summary>
        bool CanUpdatePhoneNumber(int retrievalPriority);

        void UpdatePhoneNumber(string phoneNumber, int retrievalPriority);
    }
}
