/*
 * Shared fixed RGB colours for the trend-line and wave icons; the major and special oranges hold
 * the same value.
 */
using System.Drawing;

namespace ELRIVIK
{
    public class TLColors
    {
        public TLColors()
        {
        }

        public static Color color_majTLOrange = Color.FromArgb(0xe0, 0x55, 0x06);
        public static Color color_medTLGrey = Color.FromArgb(0x48, 0x46, 0x46);
        public static Color color_minTLDarkBlue = Color.FromArgb(0x13, 0x24, 0x76);
        public static Color color_subMinTLLightBlue = Color.FromArgb(0x91, 0xe3, 0xff);
        public static Color color_speTLOrange = Color.FromArgb(0xe0, 0x55, 0x06);

    }
}
