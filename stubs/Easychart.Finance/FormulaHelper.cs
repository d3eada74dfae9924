// Stand-in for the Easychart.Finance charting library (not available from any registry): where the program's files are.
using System;
using System.IO;

namespace Easychart.Finance
{
    public class FormulaHelper
    {
        /// <summary>
        /// The program's folder, ending with a directory separator
        /// </summary>
        public static string Root
        {
            get
            {
                string root = AppDomain.CurrentDomain.BaseDirectory;
                return root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            }
        }
    }
}
