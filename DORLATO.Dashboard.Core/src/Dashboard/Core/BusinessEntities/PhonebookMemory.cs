/*
 * Describes one phonebook memory: a name, an index range, the indexes in use, optional name and
 * number length limits, and a display flag.
 */
using System.Collections.Generic;
using System.Text;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class PhonebookMemory
    {
        public string Name { get; set; }
        /// <summary>
        /// Because the setter is private, callers change the list's contents but can't replace the
        /// list.
        /// </summary>
        public IList<int> RangeUsed { get; private set; }
        public int RangeStart { get; set; }
        public int RangeEnd { get; set; }
        public int? MaxNameLength { get; set; }
        public int? MaxNumberLength { get; set; }
        public Encoding Encoding { get; set; }
        public bool IsHexDisplay { get; set; }

        public PhonebookMemory()
            : base()
        {
            RangeUsed = new List<int>();
            // Code page 1251 is the default text encoding.
            Encoding = Encoding.GetEncoding(1251);
        }
    }
}
