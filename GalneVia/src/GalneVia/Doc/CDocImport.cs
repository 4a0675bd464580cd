/*
 * Replays script lines onto a Document, reversing what CDocExport writes. LoadScript clears the
 * document and feeds each line through RunScriptLine. RunScriptLine ignores lines not starting
 * with doc. and sends each remaining line either to RunMethod for calls or to RunProperty for
 * assignments. The handlers match keywords exactly and convert values through CConv with fallbacks
 * of 0, 0.0 and false. Unknown keywords do nothing, and an exception inside a handler drops only
 * that line.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Specialized;

using System.Drawing;

using GalneVia.Draw;
using GalneVia.Util;
using GalneVia.OM;

using SelvaNex.AceView;

using Generic.Util;

namespace GalneVia.Doc
{
    internal class CDocImport
    {
        Document m_document;
        CDoc m_clsDoc;

        public CDocImport(Document document, CDoc clsDoc)
        {
            m_document = document;
            m_clsDoc = clsDoc;
        }

        public bool LoadScript(StringCollection colDocument)
        {
            // Clearing first means the script's properties and pages build on an empty document.
            m_document.Clear();

            CollectionToDocument(colDocument);

            // Returns true whenever replay finishes, whatever individual lines did.
            return true;
        }
        // Private Member Functions
        void CollectionToDocument(StringCollection colDocument)
        {
            for (int i = 0; i < colDocument.Count; i++)
                RunScriptLine(colDocument[i]);
        }

        /// <summary>
        /// A line with no '=' is a method call. A line whose first double quote comes before its
        /// first '=' is also a method call, because that '=' sits inside a quoted argument, as in
        /// doc.SetPageAttrib("k=v"). Otherwise the text before '=' is the property name; for
        /// example, doc.Unit=1 gives keyword Unit and parameter 1.
        /// </summary>
        void RunScriptLine(string line)
        {
            line = line.Trim();
            if (line.IndexOf('\n') != -1) line = CStringUtil.ReplaceString(line, "\n", CCD.NUL);
            if (line.IndexOf('\t') != -1) line = CStringUtil.ReplaceString(line, "\t", CCD.NUL);
            if (line.Length == 0) return;
            if (line.StartsWith("doc." ) == false) return;

            // Removes the four-character doc. prefix.
            line = line.Substring("doc".Length + 1);

            string strKeyWord, strParam;
            int propertyIndex = line.IndexOf("=");
            if (propertyIndex < 0)
            {
                strKeyWord = CStringUtil.ParseString1(line, "(", out strParam);
                RunMethod(strKeyWord, strParam);
                return;
            }

            int DQIndex = line.IndexOf(CCD.DQ);
            if (DQIndex >= 0 && DQIndex < propertyIndex)
            {
                strKeyWord = CStringUtil.ParseString1(line, "(", out strParam);
                RunMethod(strKeyWord, strParam);
                return;
            }

            strKeyWord = CStringUtil.ParseString1(line, "=", out strParam);
            strParam = GetPropertyParam(strParam);
            RunProperty(strKeyWord, strParam);
        }

        /// <summary>
        /// Splits a method's argument text into exactly count fields, working left to right. A
        /// field starting with a double quote runs to its closing quote, and the comma after it is
        /// consumed unless it is the last field. An unquoted field runs to the next comma, or to
        /// ')' when it is the last field. Example with count 3: "a",1,2) gives a, 1 and 2.
        /// </summary>
        string[] GetArguments(string args, int count)
        {
            string[] arguments = new string[count];
            string strIn = args, strSep = ",", sub, strOut;
            for (int i = 0; i < count; i++)
            {
                strIn = strIn.Trim();
                if (strIn.StartsWith("\""))
                {
                    sub = CStringUtil.ParseString(strIn, "\"", "\"", out strOut);
                    arguments[i] = sub;
                    strIn = strOut;
                    if (i != count - 1)
                    {
                        sub = CStringUtil.ParseString1(strIn, ",", out strOut);
                        strIn = strOut;
                    }
                }
                else
                {
                    if (i == count - 1) strSep = ")";
                    sub = CStringUtil.ParseString1(strIn, strSep, out strOut);
                    arguments[i] = sub;
                    strIn = strOut;
                }
            }
            return arguments;
        }

        bool IsKeyword(string keywordIn, string keyword)
        {
            // CompareTo is a culture-sensitive string comparison; only a result of 0 counts as a
            // match.
            if (keywordIn.CompareTo(keyword) == 0) return true;
            return false;
        }

        /// <summary>
        /// A value starting with a double quote is reduced to the text between the first pair of
        /// quotes. A value ending in ';' is cut at its first ';', so 1; gives 1. Any other value,
        /// including one with ';' inside it, is returned unchanged.
        /// </summary>
        string GetPropertyParam(string param)
        {
            string strIn = param, strOut;
            if (strIn.StartsWith("\""))
                return CStringUtil.ParseString(strIn, "\"", "\"", out strOut);

            if (CString.Right(strIn, 1) != ";")
                return strIn;

            return CStringUtil.ParseString1(strIn, ";", out strOut);
        }

        /// <summary>
        /// Handles the three calls CDocExport writes. AddObject takes nine arguments in
        /// ObjectToString's order, StorePage takes none and SetPageAttrib takes one. Any other
        /// keyword does nothing.
        /// </summary>
        protected void RunMethod(string keywordIn, string param)
        {
            try
            {
                string keyword = "AddObject";
                int numArgs = 9;
                if (IsKeyword(keywordIn, keyword))
                {
                    string[] arguments = GetArguments(param, numArgs);

                    m_document.AddObject
                    (
                        arguments[0],
                        ToInteger(arguments[1]),
                        ToDouble(arguments[2]),
                        ToDouble(arguments[3]),
                        ToDouble(arguments[4]),
                        ToDouble(arguments[5]),
                        arguments[6],
                        arguments[7],
                        arguments[8]
                    );

                    return;
                }

                keyword = "StorePage";
                numArgs = 0;
                if (IsKeyword(keywordIn, keyword))
                {
                    m_document.StorePage();
                    return;
                }
                keyword = "SetPageAttrib";
                numArgs = 1;
                if (IsKeyword(keywordIn, keyword))
                {
                    string[] arguments = GetArguments(param, numArgs);
                    m_document.SetPageAttrib(arguments[0]);
                    return;
                }
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }
        }

        /// <summary>
        /// Covers PageIndex and every setting DocumentGlobalAttribToCollection writes, each with
        /// its matching conversion. A keyword missing from this list is ignored.
        /// </summary>
        protected void RunProperty(string keywordIn, string param)
        {
            try
            {
                string strKeyWord;
                strKeyWord = "PageIndex";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.PageIndex = ToInteger(param);
                    return;
                }
                strKeyWord = "Unit";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.Unit = ToDouble(param);
                    return;
                }
                strKeyWord = "Tag";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.Tag = param;
                    return;
                }
                strKeyWord = "PixelMode";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.PixelMode = ToBoolean(param);
                    return;
                }
                strKeyWord = "MarginBottom";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.MarginBottom = ToDouble(param);
                    return;
                }
                strKeyWord = "MarginLeft";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.MarginLeft = ToDouble(param);
                    return;
                }
                strKeyWord = "MarginRight";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.MarginRight = ToDouble(param);
                    return;
                }
                strKeyWord = "MarginTop";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.MarginTop = ToDouble(param);
                    return;
                }
                strKeyWord = "Orientation";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.Orientation = ToInteger(param);
                    return;
                }
                strKeyWord = "PageHeight";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.PageHeight = ToDouble(param);
                    return;
                }
                strKeyWord = "PageWidth";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.PageWidth = ToDouble(param);
                    return;
                }
                strKeyWord = "PenColor";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.PenColor = ToColor(param);
                    return;
                }
                strKeyWord = "PenWidth";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.PenWidth = ToDouble(param);
                    return;
                }
                strKeyWord = "PenStyle";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.PenStyle = ToInteger(param);
                    return;
                }
                strKeyWord = "PenOn";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.PenOn = ToBoolean(param);
                    return;
                }
                strKeyWord = "FillColor";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.FillColor = ToColor(param);
                    return;
                }
                strKeyWord = "FillStyle";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.FillStyle = ToInteger(param);
                    return;
                }
                strKeyWord = "FillOn";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.FillOn = ToBoolean(param);
                    return;
                }
                strKeyWord = "FontName";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.FontName = param;
                    return;
                }
                strKeyWord = "FontSize";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.FontSize = ToDouble(param);
                    return;
                }
                strKeyWord = "FontBold";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.FontBold = ToBoolean(param);
                    return;
                }
                strKeyWord = "FontItalic";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.FontItalic = ToBoolean(param);
                    return;
                }
                strKeyWord = "FontUnderline";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.FontUnderline = ToBoolean(param);
                    return;
                }
                strKeyWord = "FontStrikeout";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.FontStrikeout = ToBoolean(param);
                    return;
                }
                strKeyWord = "TextColor";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.TextColor = ToColor(param);
                    return;
                }
                strKeyWord = "LineSpace";
                if (IsKeyword(keywordIn, strKeyWord))
                {
                    m_document.LineSpace = ToDouble(param);
                    return;
                }
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }
        }

        /// <summary>
        /// When CConv cannot convert, these fallbacks (0, 0.0 and false) are used.
        /// </summary>
        int ToInteger(string v) { return CConv.StringToInteger(v, 0); }
        double ToDouble(string v) { return CConv.StringToDouble(v, 0d); }
        bool ToBoolean(string v) { return CConv.StringToBoolean(v, false); }
        /// <summary>
        /// Uses the first three values from CDrawProperty.StringToColor as red, green and blue,
        /// with alpha fixed at 255. A component outside 0 to 255 makes Color.FromArgb throw, which
        /// RunProperty's catch absorbs.
        /// </summary>
        Color ToColor(string v)
        {
            int[] pcolors = CDrawProperty.StringToColor(v);
            return Color.FromArgb(pcolors[0], pcolors[1], pcolors[2]);
        }
    }

}
