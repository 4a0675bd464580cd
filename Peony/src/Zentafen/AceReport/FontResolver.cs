using System.IO;
using PdfSharp.Fonts;

namespace Zentafen.AceReport
{
    // Font files for PDFsharp where it cannot reach the system fonts (Mono on Linux): Debian's
    // fonts-liberation, metric twins of Arial, Times New Roman and Courier New.
    public class FontResolver : IFontResolver
    {
        private const string FONT_DIR = "/usr/share/fonts/truetype/liberation";

        // Must run before the first XFont is made.
        public static void setup()
        {
            if (GlobalFontSettings.FontResolver == null && Directory.Exists(FONT_DIR))
            {
                GlobalFontSettings.FontResolver = new FontResolver();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string style = (isBold && isItalic) ? "BoldItalic" : (isBold ? "Bold" : (isItalic ? "Italic" : "Regular"));
            return new FontResolverInfo("Liberation" + _getFamily(familyName) + "-" + style);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Path.Combine(FONT_DIR, faceName + ".ttf"));
        }

        private static string _getFamily(string familyName)
        {
            string name = familyName.ToLower();
            if (name.Contains("times") || (name.Contains("serif") && !name.Contains("sans"))) return "Serif";
            if (name.Contains("courier") || name.Contains("mono")) return "Mono";
            return "Sans";
        }
    }
}
