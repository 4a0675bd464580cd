/*
 * Holds property key strings for per-cell settings: four two-letter keys, plus ShiftX and ShiftY.
 */
namespace GalneVia.Doc
{
    class CCCell
    {
        public const string BL = "BL";
        public const string BR = "BR";
        public const string BT = "BT";
        public const string BB = "BB";
        public const string ShiftX = "ShiftX";
        public const string ShiftY = "ShiftY";
    }
}
