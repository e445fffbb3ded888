using System.Windows.Media;

namespace DORLATO.DashBoard.TraceListeners
{
    /// <summary>
    /// Defines the colors of a category in the panel of the selected system channels.
    /// </summary>
    public class CategoryStyle
    {
        /// <summary>
        /// Gets or sets the foreground.
        /// </summary>
        /// <value>
        /// The foreground.
        /// </value>
        public Color Foreground { get; set; }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        /// <value>
        /// The background.
        /// </value>
        public Color Background { get; set; }
    }
}
