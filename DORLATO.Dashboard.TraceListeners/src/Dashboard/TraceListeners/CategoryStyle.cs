/*
 * Holds the foreground and background brush pair that one trace category is drawn with.
 */
using System.Windows.Media;

namespace DORLATO.Dashboard.TraceListeners
{
    public class CategoryStyle
    {
        public Brush Foreground { get; set; }
        public Brush Background { get; set; }
    }
}
