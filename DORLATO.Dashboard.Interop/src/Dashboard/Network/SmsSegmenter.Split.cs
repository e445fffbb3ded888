using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>Represents a splitter of message texts into segments</summary>
    internal sealed partial class SmsSegmenter
    {
        /// <summary>Splits a message text into segments that fit in one message each</summary>
        /// <param name="pMessage">Text of the message</param>
        /// <param name="pLengthInfo">Length information of the message</param>
        /// <returns>All segments of the message</returns>
        internal static IEnumerable<string> SplitMessage(string pMessage, SmsLengthInfo pLengthInfo)
        {
            var lEncoding = MessageSplitter.GetEncoding(pLengthInfo.Encoding);
            // Each pass removes the segment it yielded, so the loop ends only if
            // GetFittingCharCount returns more than zero while text remains; an empty message
            // yields no segments.
            while (pMessage.Length > 0)
            {
                // The count depends on the encoding and the length rules, so segments can differ
                // in length.
                var lCount = GetFittingCharCount(lEncoding, pMessage, pLengthInfo);
                var lSegment = pMessage.Substring(0, lCount);
                yield return lSegment;
                pMessage = pMessage.Remove(0, lCount);
            }
        }
    }
}
