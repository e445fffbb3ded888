/*
 * Hands out foreground/background brush pairs for trace categories in a fixed rotating order. The
 * static constructor builds every combination once, sharing one frozen brush per colour through a
 * cache. NewStyle then cycles through that list.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace DORLATO.Dashboard.TraceListeners
{
    internal static class StyleGenerator
    {
        static StyleGenerator()
        {
            Styles = new List<CategoryStyle>();
            SolidBrushes = new Dictionary<Color, Brush>();

            var backgrounds = new[] {Colors.White, Colors.AliceBlue, Colors.Beige, Colors.LemonChiffon, Colors.Linen, Colors.GhostWhite};
            var foregrounds = new[] {Colors.Black, Colors.Indigo, Colors.DimGray, Colors.SaddleBrown, Colors.DarkRed};

            // There are 5 foregrounds and 6 backgrounds, so 30 styles are built. They are ordered
            // foreground by foreground, each paired with all backgrounds in turn.
            AddStyles(foregrounds, backgrounds);
        }

        private static IList<CategoryStyle> Styles { get; set; }
        private static IDictionary<Color, Brush> SolidBrushes { get; set; }

        /// <summary>
        /// Index of the next style to return, always kept within 0..Styles.Count-1.
        /// </summary>
        private static int Current { get; set; }

        private static void AddStyles(IEnumerable<Color> foregrounds, Color[] bakcgrounds)
        {
            foreach (Color foreground in foregrounds)
                foreach (Color background in bakcgrounds)
                    Styles.Add(new CategoryStyle {Foreground = GetBrush(foreground), Background = GetBrush(background)});
        }

        private static Brush GetBrush(Color color)
        {
            Brush ret;
            // Brushes are cached per colour, so styles that share a colour share one brush
            // instance.
            if (!SolidBrushes.TryGetValue(color, out ret))
            {
                ret = new SolidColorBrush(color);
                // Freezing makes the brush unmodifiable, which lets it be shared and used from
                // other threads.
                ret.Freeze();
                SolidBrushes.Add(color, ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns styles round-robin. After the 30th call the index wraps to 0 and styles repeat.
        /// </summary>
        public static CategoryStyle NewStyle()
        {
            CategoryStyle ret = Styles[Current];
            Current++;
            Current %= Styles.Count;
            return ret;
        }
    }
}
