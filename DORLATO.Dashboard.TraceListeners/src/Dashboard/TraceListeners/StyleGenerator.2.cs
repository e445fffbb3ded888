/*
 * Builds a fixed palette of category color pairs once, in the static constructor, and hands the
 * pairs out in turn, wrapping around when all have been used.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace DORLATO.DashBoard.TraceListeners
{
    /// <summary>
    /// Generates different style color configurations for trace categories.
    /// </summary>
    static class StyleGenerator
    {
        private static IList<CategoryStyle> Styles { get; set; }
        /// <summary>
        /// Index of the next style to hand out, kept in 0..Styles.Count-1.
        /// </summary>
        private static int Current { get; set; }

        static StyleGenerator()
        {
            Styles = new List<CategoryStyle>();
            var lights = new[]{ 
                                  Colors.White,
                                  Colors.AliceBlue,
                                  Colors.Beige,
                                  Colors.LemonChiffon,
                                  Colors.Linen,
                                  Colors.GhostWhite,
                              };

            var darks = new[]{ 
                                Colors.Black,
                                Colors.Indigo,
                                Colors.DimGray,
                                Colors.SaddleBrown,
                                Colors.DarkRed,
                              };

            // Dark colors become foregrounds on light backgrounds, giving 5 × 6 = 30 styles.
            AddStyles(darks, lights);
        }

        private static void AddStyles(Color[] foregrounds, Color[] bakcgrounds)
        {
            // Foreground is the outer loop, so the first six styles are Black on each light
            // background, then come the Indigo ones.
            foreach (var f in foregrounds)
                foreach (var b in bakcgrounds)
                    Styles.Add(new CategoryStyle { Foreground = f, Background = b });
        }

        /// <summary>
        /// After the 30th call, Current goes from 29 to 30 and the modulo resets it to 0, so the
        /// 31st category reuses the first style.
        /// </summary>
        public static CategoryStyle NewStyle()
        {
            var result = Styles[Current];
            Current++;
            Current %= Styles.Count;
            return result;
        }
    }
}
