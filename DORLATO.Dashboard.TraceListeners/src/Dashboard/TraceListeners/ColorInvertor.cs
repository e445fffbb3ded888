/*
 * Inverts a WPF colour by converting it to a System.Drawing colour, changing it there and
 * converting it back. The public entry point uses a plain RGB complement. A hue-mirroring path
 * through HSV also exists, built from a colour-to-HSV helper and an HSV-to-colour helper.
 */
using System.Windows.Media;

namespace DORLATO.Dashboard.TraceListeners
{
    using GdiColor = System.Drawing.Color;

    internal static class ColorInvertor
    {
        /// <summary>
        /// The round trip goes through GdiColor only because the inversion helpers work on that
        /// type.
        /// </summary>
        public static Color InvertColor(Color color)
        {
            GdiColor gdiColor = ToDrawing(color);
            GdiColor inverted = InvertColorRGB(gdiColor);
            return ToMedia(inverted);
        }

        /// <summary>
        /// Each channel is replaced by its bitwise complement, so 255 - x; for example (10, 200,
        /// 255) becomes (245, 55, 0). The three-argument FromArgb makes the result fully opaque, so
        /// the input alpha is not kept.
        /// </summary>
        private static GdiColor InvertColorRGB(GdiColor color)
        {
            return GdiColor.FromArgb((byte) ~color.R, (byte) ~color.G, (byte) ~color.B);
        }

        /// <summary>
        /// The hue is mirrored around 0/360 while saturation and value stay the same. A hue of 0
        /// becomes 360, which ColorFromHSV wraps back to sector 0.
        /// </summary>
        private static GdiColor InvertColorHSV(GdiColor c)
        {
            double h;
            double s;
            double v;
            ColorToHSV(c, out h, out s, out v);
            h = 360 - h;
            GdiColor ret = ColorFromHSV(h, s, v);
            return ret;
        }

        private static GdiColor ToDrawing(Color color)
        {
            return GdiColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        private static Color ToMedia(GdiColor color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Saturation is 1 - min/max, and it is 0 for black so the division is never by zero. Value
        /// is max scaled to 0..1. Hue comes from GetHue in degrees.
        /// </summary>
        private static void ColorToHSV(GdiColor color, out double hue, out double saturation, out double value)
        {
            int max = System.Math.Max(color.R, System.Math.Max(color.G, color.B));
            int min = System.Math.Min(color.R, System.Math.Min(color.G, color.B));

            hue = color.GetHue();
            saturation = (max == 0) ? 0 : 1d - (1d*min/max);
            value = max/255d;
        }

        /// <summary>
        /// The hue is split into one of six 60-degree sectors (hi) plus a fraction f within the
        /// sector. Each sector picks which of v, p, q, t feeds R, G and B. For example, hue 30, s
        /// 1, v 1 gives hi 0, f 0.5, v 255, p 0, t 128, so the result is (255, 128, 0).
        /// </summary>
        private static GdiColor ColorFromHSV(double hue, double saturation, double value)
        {
            int hi = System.Convert.ToInt32(System.Math.Floor(hue/60))%6;
            double f = hue/60 - System.Math.Floor(hue/60);

            value = value*255;
            // Convert.ToInt32 rounds halves to even, so 127.5 becomes 128.
            int v = System.Convert.ToInt32(value);
            int p = System.Convert.ToInt32(value*(1 - saturation));
            int q = System.Convert.ToInt32(value*(1 - f*saturation));
            int t = System.Convert.ToInt32(value*(1 - (1 - f)*saturation));

            if (hi == 0)
                return GdiColor.FromArgb(255, v, t, p);
            else if (hi == 1)
                return GdiColor.FromArgb(255, q, v, p);
            else if (hi == 2)
                return GdiColor.FromArgb(255, p, v, t);
            else if (hi == 3)
                return GdiColor.FromArgb(255, p, q, v);
            else if (hi == 4)
                return GdiColor.FromArgb(255, t, p, v);
            else
                return GdiColor.FromArgb(255, v, p, q);
        }
    }
}
