/*
 * Positions of icons in the Program.AppIcons image list. Form1 and the side bars cast a value to
 * int to fetch its image.
 */
namespace ELRIVIK
{
    /// <summary>
    /// Positions of the icons in Program.AppIcons
    /// </summary>
    public enum AppIconImageIndexes
    {
        LOGO = 0,
        DOWN_ARROW_CTRL = 1,
        UP_ARROW_CTRL = 2,
        CROSS_CTRL = 3,
        MINUS_CTRL = 4,
        LAYOUT = 5,
        WATCH = 6,
        EDIT_CTRL = 10,
        DRAW_TOOL = 11,
        MEDIUM_LEVELS = 12,
        MINOR_LEVELS = 13,
        MAJOR_LEVELS = 18,
        PREVIOUS_STOCK = 24,
        NEXT_STOCK = 25,
        SUB_MINOR_LEVELS = 26,
        SPECIAL_LEVELS = 27,
        LABEL_TL = 28,
        LABEL_ML = 29,
        LABEL_MTL = 30,
        LABEL_SL = 31,
        LABEL_72 = 32,
        /// <summary>
        /// Form1 adds 0 to 11 to this value for its twelve wave-label buttons, so positions 33
        /// through 44 are all used.
        /// </summary>
        EW01 = 33
    }
}
