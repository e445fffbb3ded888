/*
 * Exception for RAS failures that carries the numeric code and builds a message adding a localized
 * hint for a few known codes. Format and GetRichMessage are static because the message must be
 * built before the base constructor runs.
 */
using BaseException = DORLATO.Dashboard.Core.Exceptions.BaseException;
using System.Text;
using DORLATO.DashBoard.Core.Properties;

namespace DORLATO.DashBoard.Core.Exceptions
{
    public class RasException : BaseException
    {
        public uint ErrorCode { get; set; }

        public bool IsBadApn
        {
            get
            {
                // These are the same four codes that GetRichMessage gives a hint for. The
                // message-only constructor leaves ErrorCode at 0, so this is false there.
                return ErrorCode == 619
                       || ErrorCode == 628
                       || ErrorCode == 734
                       || ErrorCode == 720;
            }
        }

        public RasException(uint errorCode, string rasMessage)
            : base(Format(errorCode, rasMessage))
        {
            ErrorCode = errorCode;
        }

        public RasException(string message)
            : base(message)
        {
        }

        private static string Format(uint errorCode, string rasMessage)
        {
            var message = new StringBuilder();
            // For example, code 42 with message "x" gives "Erreur 42 - x", followed by a blank
            // line and the hint when one exists.
            message.AppendFormat("Erreur {0} - {1}", errorCode, rasMessage);
            string details = GetRichMessage(errorCode);
            if (!string.IsNullOrEmpty(details))
            {
                message.Append("\r\n\r\nInfos : " + details);
            }
            return message.ToString();
        }

        private static string GetRichMessage(uint errorCode)
        {
            switch (errorCode)
            {
                case 619:
                case 628:
                case 734:
                    return Resources.RasErrorBadAPN;
                case 720:
                    return Resources.RasErrorNotEnoughCredit;
                default:
                    return string.Empty;
            }
        }
    }
}
