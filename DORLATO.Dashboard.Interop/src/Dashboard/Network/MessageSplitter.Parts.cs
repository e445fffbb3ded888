using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>Represents a splitter of messages into encoded parts</summary>
    internal sealed partial class MessageSplitter
    {
        /// <summary>Splits a message into encoded parts</summary>
        /// <param name="pSms">Message to split</param>
        /// <param name="pLengthInfo">Length information of the message</param>
        /// <returns>All encoded parts of the message</returns>
        private IEnumerable<string> CreatePartEnumerable(Sms pSms, SmsLengthInfo pLengthInfo)
        {
            // The segments are buffered because the part count must be known before any header is
            // built.
            var lParts = new List<string>(SmsSegmenter.SplitMessage(pSms.Message, pLengthInfo));
            var lReference = 0;
            // A single part needs no concatenation header, and it leaves the shared reference
            // unchanged.
            var lIsMultipart = lParts.Count > 1;
            if (lIsMultipart)
            {
                // Only multipart messages take the next reference, so all parts of one message
                // share it, e.g. stored 7 gives reference 8.
                var lNextReference = GetReference() + 1;
                SetReference(lNextReference);
                lReference = lNextReference;
            }
            for (var lIndex = 0; lIndex < lParts.Count; lIndex++)
            {
                // Each header carries the reference, this part's index and the total, e.g. index 1
                // of 3.
                var lHeader = lIsMultipart ? BuildUdh(lReference, lIndex, lParts.Count) : new byte[0];
                var lUserData = this.EncodeUserData(lHeader, lParts[lIndex], pLengthInfo);
                yield return this.EncodeSmsPdu(pSms, lIsMultipart, pLengthInfo.Encoding, lUserData.GetLength(), lUserData.GetHex());
            }
        }
    }
}
