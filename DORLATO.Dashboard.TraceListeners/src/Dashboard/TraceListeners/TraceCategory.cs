/*
 * A named trace category with its display style and a verbose flag whose changes go through
 * SetProperty. Two categories are equal when their names match, whatever their style or verbose
 * flag.
 */
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.TraceListeners
{
    public class TraceCategory : NotifyObject
    {
        private bool _isVerbose;
        public string Name { get; set; }
        public CategoryStyle Style { get; set; }

        public bool IsVerbose
        {
            get { return _isVerbose; }
            set { SetProperty("IsVerbose", ref _isVerbose, value); }
        }

        /// <summary>
        /// A null Name hashes to 0, so nameless categories all land together and, by Equals, count
        /// as equal.
        /// </summary>
        public override int GetHashCode()
        {
            if (Name == null)
                return 0;
            return Name.GetHashCode();
        }

        /// <summary>
        /// Only Name is compared, so a parsed category with no style matches a styled one of the
        /// same name in hashed lookups.
        /// </summary>
        public override bool Equals(object obj)
        {
            var cat = obj as TraceCategory;
            if (cat == null)
                return false;
            return Name == cat.Name;
        }
    }
}
