using System;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.TraceListeners
{
    /// <summary>
    /// Represents a categroy from the system channel
    /// </summary>
    public class TraceCategory : NotifyObject
    {
        /// <summary>
        /// The _is verbose
        /// </summary>
        bool _isVerbose;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is verbose.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is verbose; otherwise, <c>false</c>.
        /// </value>
        public bool IsVerbose
        {
            get { return _isVerbose; }
            set
            {
                // Goes through SetPropertyStruct so bound views hear about verbosity changes; Name
                // and Style have no change notification.
                SetPropertyStruct("IsVerbose", ref _isVerbose, value);
            }
        }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        public CategoryStyle Style { get; set; }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Identity is the name alone, matching Equals: two instances with the same name are
            // one category in hashed collections whatever their Style or IsVerbose. A null name
            // hashes to 0.
            if (Name == null)
                return 0;
            return Name.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var item = obj as TraceCategory;
            if (item == null)
                return false;
            // Two categories without a name are equal, so all unparsed entries fall into one
            // category.
            return Name == item.Name;
        }
    }
}
