using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// The indexes of a phone-book memory read by one AT+CPBR command, with how that memory
    /// writes its names.
    /// </summary>
    public sealed class PhonebookRange
    {
        public PhonebookRange(PhonebookMemory memory)
        {
            RangeStart = memory.RangeStart;
            RangeEnd = memory.RangeEnd;
            IsHexDisplay = memory.IsHexDisplay;
            Encoding = memory.Encoding;
        }

        public int RangeStart { get; set; }

        public int RangeEnd { get; set; }

        public bool IsHexDisplay { get; set; }

        public Encoding Encoding { get; set; }
    }
}
