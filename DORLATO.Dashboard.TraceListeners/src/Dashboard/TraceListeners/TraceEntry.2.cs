using System;
using System.Collections.Generic;
using System.Text;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.TraceListeners
{
    /// <summary>
    /// Presents one complete trace entry. It holds the time stamp, category and the message.
    /// </summary>
    public class TraceEntry : NotifyObject
    {
        private IList<TraceEntry> _subEntries;

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public TraceCategory Category { get; set; }

        /// <summary>
        /// Gets or sets the time of day.
        /// </summary>
        /// <value>
        /// The time of day.
        /// </value>
        public TimeSpan TimeOfDay { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; set; }

        /// <summary>
        /// Gets the sub entries.
        /// </summary>
        /// <value>
        /// The sub entries.
        /// </value>
        public IList<TraceEntry> SubEntries
        {
            get
            {
                return _subEntries;
            }
            private set
            {
                SetProperty("SubEntries", ref _subEntries, value);
            }
        }

        /// <summary>
        /// Adds the sub entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        public void AddSubEntry(TraceEntry entry)
        {
            if (SubEntries == null)
                SubEntries = Factory.Instance.Client.CreateList<TraceEntry>();
            SubEntries.Add(entry);
        }

        /// <summary>
        /// Converts a trace entry to a readable string.
        /// </summary>
        /// <returns> A string that represents the entry.</returns>
        public override string ToString()
        {
            // Category must be set, or this throws. Parse always assigns one.
            var result = string.Format("[{0}] {1}: {2}", Category.Name, TimeOfDay, Message);
            if (SubEntries == null)
                return result;

            var sb = new StringBuilder();
            sb.AppendLine(result);
            foreach (var entry in SubEntries)
                sb.AppendLine(entry.ToString());
            return sb.ToString();
        }

        internal static TraceEntry Parse(string message)
        {
            // Expects "[Category] hh:mm:ss.fff: text". The last group takes the rest of the
            // message, including later lines.
            const string pattern = "^\\[(\\w*)\\] (\\d{2}:\\d{2}:\\d{2}\\.?\\d*): ((.*\\n?)*)";
            var m = Utils.RegexMatch(message, pattern);

            var entry = new TraceEntry();

            if (m.Success)
            {
                entry.Category = new TraceCategory {Name = m.Groups[1].ToString()};
                entry.TimeOfDay = TimeSpan.Parse(m.Groups[2].ToString());
                entry.Message = m.Groups[3].ToString();
            }
            else
            {
                // Unmatched input keeps the whole text, with a category without a name, stamped
                // with the current time.
                entry.Category = new TraceCategory();
                entry.Message = message;
                entry.TimeOfDay = DateTime.Now.TimeOfDay;
            }

            // Each further non-empty line becomes a sub-entry that shares the parent's category
            // and time. Blank lines are dropped, and a single line gives no sub-entries.
            var subMessages = entry.Message.Split(new[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
            if (subMessages.Length <= 1)
                return entry;


            entry.Message = subMessages[0];
            for (var i = 1; i < subMessages.Length; i++)
            {
                var e = new TraceEntry
                           {
                               Category = entry.Category,
                               TimeOfDay = entry.TimeOfDay,
                               Message = subMessages[i],
                           };
                entry.AddSubEntry(e);
            }

            return entry;
        }
    }
}
