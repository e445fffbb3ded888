/*
 * Exception that gathers several exceptions under an optional header and builds one message from
 * them. Callers add to Exceptions after construction, and Message is computed on each read, so it
 * reflects the list at that moment.
 */
using BaseException = DORLATO.Dashboard.Core.Exceptions.BaseException;
using System;
using System.Collections.Generic;
using System.Text;

namespace DORLATO.DashBoard.Core.Exceptions
{
    public class MultipleExceptions : BaseException
    {
        public MultipleExceptions()
        {
            Exceptions = new List<Exception>();
        }

        /// <summary>
        /// The header introduces the messages of the exceptions collected later.
        /// </summary>
        public MultipleExceptions(string header)
            : this()
        {
            Header = header;
        }

        public IList<Exception> Exceptions { get; private set; }

        public string Header { get; set; }

        public override string Message
        {
            get
            {
                // With no exceptions the message is the header alone, which may be null. With one,
                // it is the header followed on the next line by the trimmed message, or the
                // untrimmed message when there is no header.
                switch (Exceptions.Count)
                {
                    case 0:
                        return Header;
                    case 1:
                        if (string.IsNullOrEmpty(Header))
                            return Exceptions[0].Message;
                        else
                            return Header + "\r\n" + Exceptions[0].Message.Trim();
                    default:
                        var builder = new StringBuilder();

                        if (!string.IsNullOrEmpty(Header))
                            builder.AppendLine(Header);

                        // When every message is identical it is written once; otherwise each
                        // message is followed by a blank line. E.g. three exceptions all saying
                        // Timeout under header H give H, then Timeout.
                        if (HasSameMessageException())
                            builder.AppendLine(Exceptions[0].Message);
                        else
                        {
                            foreach (var e in Exceptions)
                            {
                                builder.AppendLine(e.Message);
                                builder.AppendLine();
                            }
                        }

                        // Trim removes the trailing newline and blank line that AppendLine leaves
                        // behind.
                        return builder.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// HasSameMessageException returns true if all the childs have the same message
        /// </summary>
        /// <returns> true if all the childs have the same message</returns>
        private bool HasSameMessageException()
        {
            // Only reached with at least two exceptions, so index 0 exists; the loop also compares
            // the first message with itself.
            string testedMessage = Exceptions[0].Message;
            foreach (Exception exception in Exceptions)
            {
                if (exception.Message != testedMessage)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
