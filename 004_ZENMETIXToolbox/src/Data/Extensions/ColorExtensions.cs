/*
 * Returns a copy of a colour with some of its alpha, red, green and blue channels replaced.
 * SetColorValue keeps every channel whose argument is null, and the four single-channel methods
 * call it with just one argument set.
 */
using System.Drawing;

namespace ZENMETIX.Toolbox.Data.Extensions
{
    public static class ColorExtensions
    {
        public static Color SetColorValue(this Color self, byte? alpha = null, byte? red = null, byte? green = null, byte? blue = null)
        {
            var alph = (alpha == null) ? self.A : alpha.Value;
            var r    = (red   == null) ? self.R : red.Value;
            var g    = (green == null) ? self.G : green.Value;
            var b    = (blue  == null) ? self.B : blue.Value;

            // Example: a colour with A 255, R 10, G 20, B 30 passed to SetColorValueRed(200) comes
            // back as A 255, R 200, G 20, B 30.
            return Color.FromArgb(alph, r, g, b);
        }

        public static Color SetColorValueAlpha(this Color self, byte alpha) { return SetColorValue(self, alpha); }

        public static Color SetColorValueRed(this Color self, byte red) { return SetColorValue(self, red: red); }

        public static Color SetColorValueGreen(this Color self, byte green) { return SetColorValue(self, green: green); }

        public static Color SetColorValueBlue(this Color self, byte blue) { return SetColorValue(self, blue: blue); }
    }
}
