namespace DORLATO.DashBoard.Core.BusinessEntities
{
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Represents memory type parameters
    /// </summary>
    public class PhonebookMemory
    {       
        /// <summary>
        /// Memory type description.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Memory occupied range.
        /// </summary>
        public IList<int> RangeUsed { get; private set; }

        /// <summary>
        /// Minimum available memory range index.
        /// </summary>
        public int RangeStart { get; set; }

        /// <summary>
        /// Maximum available memory range index.
        /// </summary>
        public int RangeEnd { get; set; }

        /// <summary>
        /// Maximum allowed length of the name field, in characters.
        /// </summary>
        public int? MaxNameLength { get; set; }

        /// <summary>
        /// Maximum allowed length of the number field, in characters.
        /// </summary>
        public int? MaxNumberLength { get; set; }

        /// <summary>
        /// Gets or sets character encoding.
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// Indicates whether entry name containd non-printable symbols, which should be display in hex.
        /// </summary>
        public bool IsHexDisplay { get; set; }

        /// <summary>
        /// Initializer of the "PhonebookMemory" class.
        /// </summary>
        public PhonebookMemory()
        {
            // The list starts empty, and the private setter means callers fill it rather than
            // replace it.
            this.RangeUsed = new List<int>();
            // Code page 1251 is the default until a different encoding is set.
            this.Encoding = Encoding.GetEncoding(1251); // cyrillic.
        }
    }
}
