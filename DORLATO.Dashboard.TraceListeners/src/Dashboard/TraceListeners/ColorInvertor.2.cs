/*
 * Inverts a WPF color by converting it to a System.Drawing color, flipping each RGB channel
 * against 255, and converting back. An HSV route is also defined, which mirrors the hue and
 * rebuilds the color from its six-sector form.
 */
using System;
using System.Windows.Media;

namespace DORLATO.DashBoard.TraceListeners
{
    static class ColorInvertor
    {
        /// <summary>
        /// ToDrawing and ToMedia copy A, R, G and B unchanged, so only the middle step alters the
        /// value; for example, (200, 50, 10) becomes (55, 205, 245).
        /// </summary>
        public static Color InvertColor(Color color)
        {
            var c = ToDrawing(color);
            var result = InvertColorRGB(c);
            return ToMedia(result);
        }

        /// <summary>
        /// The three-argument FromArgb sets alpha to 255, so the result is opaque whatever the
        /// input alpha was.
        /// </summary>
        static System.Drawing.Color InvertColorRGB(System.Drawing.Color color)
        {
            return System.Drawing.Color.FromArgb(
              byte.MaxValue - color.R,
              byte.MaxValue - color.G,
              byte.MaxValue - color.B);
        }

        static System.Drawing.Color InvertColorHSV(System.Drawing.Color c)
        {
            double h, s, v;
            ColorToHSV(c, out h, out s, out v);
            h = 360.0 - h;
            var resultSD = ColorFromHSV(h, s, v);
            return resultSD;
        }

        static System.Drawing.Color ToDrawing(Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        static Color ToMedia(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        static void ColorToHSV(System.Drawing.Color color, out double hue, out double saturation, out double value)
        {
            int max = Math.Max(color.R, Math.Max(color.G, color.B));
            int min = Math.Min(color.R, Math.Min(color.G, color.B));

            hue = color.GetHue();
            // Black (max 0) gets saturation 0 to avoid dividing by zero; (255, 128, 0) gives 1 -
            // 0/255 = 1.
            saturation = (max == 0) ? 0 : 1d - (1d * min / max);
            value = max / 255d;
        }

        static System.Drawing.Color ColorFromHSV(double hue, double saturation, double value)
        {
            // hi picks one of six 60-degree sectors and f is the position inside it. Hue 30 with s
            // 1 and v 1 gives hi 0 and f 0.5, so v is 255, t is 128 (Convert.ToInt32 rounds 127.5
            // to even) and p is 0, which yields (255, 128, 0).
            int hi = Convert.ToInt32(Math.Floor(hue / 60)) % 6;
            double f = hue / 60 - Math.Floor(hue / 60);

            value = value * 255;
            int v = Convert.ToInt32(value);
            int p = Convert.ToInt32(value * (1 - saturation));
            int q = Convert.ToInt32(value * (1 - f * saturation));
            int t = Convert.ToInt32(value * (1 - (1 - f) * saturation));

            if (hi == 0)
                return System.Drawing.Color.FromArgb(255, v, t, p);
            else if (hi == 1)
                return System.Drawing.Color.FromArgb(255, q, v, p);
            else if (hi == 2)
                return System.Drawing.Color.FromArgb(255, p, v, t);
            else if (hi == 3)
                return System.Drawing.Color.FromArgb(255, p, q, v);
            else if (hi == 4)
                return System.Drawing.Color.FromArgb(255, t, p, v);
            else
                return System.Drawing.Color.FromArgb(255, v, p, q);
        }
    }
}
