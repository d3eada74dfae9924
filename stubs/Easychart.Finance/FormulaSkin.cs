// Stand-in for the Easychart.Finance charting library (not available from any registry): the built-in colour sets a chart paints with.
using System.Drawing;

namespace Easychart.Finance
{
    public class FormulaSkin
    {
        private static readonly FormulaSkin[] s_skins = new FormulaSkin[]
        {
            new FormulaSkin("White", Color.White, Color.Black, Color.Gainsboro, Color.Green, Color.Red, Color.Blue, Color.SteelBlue),
            new FormulaSkin("Black", Color.Black, Color.Silver, Color.FromArgb(48, 48, 48), Color.Lime, Color.Red, Color.Yellow, Color.DodgerBlue),
            new FormulaSkin("Ocean", Color.AliceBlue, Color.Navy, Color.LightSteelBlue, Color.SeaGreen, Color.Firebrick, Color.Navy, Color.CornflowerBlue)
        };

        private FormulaSkin(string name, Color back, Color text, Color grid, Color up, Color down, Color line, Color volume)
        {
            Name = name;
            BackColor = back;
            TextColor = text;
            GridColor = grid;
            UpColor = up;
            DownColor = down;
            LineColor = line;
            VolumeColor = volume;
        }

        public string Name { get; private set; }

        public Color BackColor { get; private set; }

        /// <summary>
        /// Colour of the text, axes and area frames
        /// </summary>
        public Color TextColor { get; private set; }

        public Color GridColor { get; private set; }

        public Color UpColor { get; private set; }

        public Color DownColor { get; private set; }

        /// <summary>
        /// Colour of the line of closes
        /// </summary>
        public Color LineColor { get; private set; }

        public Color VolumeColor { get; private set; }

        public static string[] GetBuildInSkins()
        {
            string[] names = new string[s_skins.Length];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = s_skins[i].Name;
            }
            return names;
        }

        /// <summary>
        /// The built-in skin of that name, null if there is none
        /// </summary>
        public static FormulaSkin GetSkin(string name)
        {
            foreach (FormulaSkin skin in s_skins)
            {
                if (skin.Name == name)
                {
                    return skin;
                }
            }
            return null;
        }
    }
}
