/*
 * Represents one trace line: category, time of day, message and optional nested lines. Parse turns
 * raw text into an entry and splits a multi-line message into a first line plus sub-entries.
 * ToString writes the entry and its sub-entries back out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.TraceListeners
{
    public class TraceEntry : NotifyObject
    {
        /// <summary>
        /// Stays null until the first sub-entry is added.
        /// </summary>
        private IList<TraceEntry> _subEntries;

        public TraceCategory Category { get; set; }
        public TimeSpan TimeOfDay { get; set; }
        public string Message { get; set; }

        public IList<TraceEntry> SubEntries
        {
            get { return _subEntries; }
            private set { SetProperty("SubEntries", ref _subEntries, value); }
        }

        /// <summary>
        /// The list is created lazily on first add, and that assignment goes through the SubEntries
        /// setter.
        /// </summary>
        public void AddSubEntry(TraceEntry entry)
        {
            if (SubEntries == null)
                SubEntries = Factory.Instance.Lists.CreateThreadSafeList<TraceEntry>(true, false);
            SubEntries.Add(entry);
        }

        /// <summary>
        /// Sub-entries are written one per line after the header line. With no sub-entries, the
        /// single formatted line is returned without a newline.
        /// </summary>
        public override string ToString()
        {
            string ret = string.Format("[{0}] {1}: {2}", Category.Name, TimeOfDay, Message);
            if (SubEntries == null)
                return ret;
            var builder = new StringBuilder();
            builder.AppendLine(ret);
            foreach (TraceEntry entry in SubEntries)
                builder.AppendLine(entry.ToString());
            return builder.ToString();
        }

        internal static TraceEntry Parse(string message)
        {
            // Expects "[Category] hh:mm:ss[.fff]: message". Group 1 is the category, group 2 the
            // time and group 3 the rest of the text including newlines. For example, "[Net]
            // 12:03:04.5: a" gives Net, 12:03:04.5 and "a".
            System.Text.RegularExpressions.Match match = RegexHelper.RegexMatch(message, @"^\[([\w ]*)\] (\d{2}:\d{2}:\d{2}\.?\d*): ((.*\n?)*)");
            var ret = new TraceEntry();
            if (match.Success)
            {
                ret.Category = new TraceCategory{Name = match.Groups[1].ToString()};
                ret.TimeOfDay = TimeSpan.Parse(match.Groups[2].ToString());
                ret.Message = match.Groups[3].ToString();
            }
            else
            {
                // Text that does not match keeps the whole message, gets a category with a null
                // Name, and is stamped with the current time.
                ret.Category = new TraceCategory();
                ret.Message = message;
                ret.TimeOfDay = DateTime.Now.TimeOfDay;
            }

            // Empty entries are dropped, so blank lines vanish. An empty message gives no parts
            // and stays unchanged.
            string[] split = ret.Message.Split(new[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);

            if (split.Length > 1)
            {
                ret.Message = split[0];
                for (int k = 1; k < split.Length; k++)
                {
                    // Sub-entries reuse the parent's category object and time rather than parsing
                    // their own.
                    var entry = new TraceEntry {Category = ret.Category, TimeOfDay = ret.TimeOfDay, Message = split[k]};
                    ret.AddSubEntry(entry);
                }
            }

            return ret;
        }
    }
}
