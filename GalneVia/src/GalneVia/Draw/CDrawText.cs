/*
 * Lays out and draws wrapped text objects, including text that continues over several pages.
 * UpdateObjectProperties resolves the font and colors onto an object. UpdateObject then wraps the
 * object's Data into a line list stored as the SubTextLineList memory property and recomputes the
 * object's height. For page-advancing text, CDrawTextMultiPage records which line range goes on
 * which page. At render time ordinary text is drawn whole by DrawText, while page-advancing text
 * is drawn slice by slice through DrawMultiPageObject for the page being rendered, with CTextWrap
 * doing the splitting and width-based line breaking.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelvaNex.AceView;
using Generic.Util;
using GalneVia;
using GalneVia.Doc;
using GalneVia.OM;
using GalneVia.Util;

namespace GalneVia.Draw
{
    /// <summary>
    /// Entry point for text objects; it holds the per-page slice store that UpdateObject fills and
    /// DrawMultiPageObject reads.
    /// </summary>
    internal class CDrawText
    {
        private Document m_document;
        private CDrawTextMultiPage m_clsDrawTextMultiPage;

        public CDrawText(Document document)
        {
            m_document = document;
            m_clsDrawTextMultiPage = new CDrawTextMultiPage();
        }

        public void DrawText(Graphics g, CObject obj, int device)
        {
            // Page-advancing text is drawn only through DrawMultiPageObject, page by page, so it
            // must not also be drawn whole here.
            if (CDrawProperty.GetObjPropertyBoolean(obj, "PageAdvance", m_document.OP.PageAdvance))
                return; //do not draw multi-page text

            // The graphics state is saved and restored around the fill, text and border. The
            // border is drawn after the text so it lies on top.
            GraphicsState gs = g.Save();
            DrawTextWithoutBorder(g, obj, device, 0, 0);
            if (CDrawProperty.GetObjPropertyBoolean(obj, "BorderOn", m_document.OP.BorderOn))
            {
                Pen pen = CDrawProperty.GetObjPropertyPen(obj, m_document.PenColor, m_document.PenWidth, m_document.PenStyle);
                g.DrawRectangle(pen, (float)obj.X, (float)obj.Y, (float)obj.W, (float)obj.H);
            }
            g.Restore(gs);
        }

        /// <summary>
        /// Fills the object's rectangle if FillOn is set, then draws every wrapped line starting
        /// ObjectMarginTop below the object's top. The left and right margins are applied inside
        /// DrawLines.
        /// </summary>
        public void DrawTextWithoutBorder(Graphics g, CObject obj, int device, double xshift, double yshift)
        {
            float x = (float)obj.X;
            float y = (float)obj.Y;
            float w = (float)obj.W;
            float h = (float)obj.H;

            double mt = CDrawProperty.GetObjPropertyDouble(obj, "ObjectMarginTop", m_document.OP.ObjectMarginTop);

            if (CDrawProperty.GetObjPropertyBoolean(obj, "FillOn", m_document.FillOn))
            {
                Brush brush = new SolidBrush(CDrawProperty.GetObjPropertyColor(obj, "FillColor", m_document.FillColor));
                g.FillRectangle(brush, x, y, w, h);
                brush.Dispose();
            }
            
            // Start index 0 with end index -1 asks DrawLines for all lines through the last one.
            CDrawTextLines.DrawLines(g, m_document, obj, 0, -1, x, y + mt, w, xshift, yshift);
        }

        /// <summary>
        /// Resolves the font and the text, pen and fill colors onto the object, each falling back
        /// to the document's value. UpdateObject relies on the Font memory property this makes
        /// available.
        /// </summary>
        public void UpdateObjectProperties( CObject obj)
        {
            CFontManager.UpdateObjectFont(obj, m_document);
            CDrawProperty.UpdateObjPropertyColor(obj, "TextColor", m_document.TextColor);
            CDrawProperty.UpdateObjPropertyColor(obj, "PenColor", m_document.PenColor);
            double linespace = CDrawProperty.GetObjPropertyDouble(obj, "LineSpace", m_document.LineSpace);  // for fractional linespace, e.g. 1, 1.5, 2
            CDrawProperty.UpdateObjPropertyColor(obj, "FillColor", m_document.FillColor);
        }

        /// <summary>
        /// Re-wraps the text to the object's inner width and sets its height to fit. Nothing
        /// happens if the object has no Font memory property yet.
        /// </summary>
        public void UpdateObject(CObject obj)
        {
            Font font = (Font)obj.GetMemProperty("Font");
            if (font == null)
                return;

            double ml = CDrawProperty.GetObjPropertyDouble(obj, "ObjectMarginLeft", m_document.OP.ObjectMarginLeft);
            double mr = CDrawProperty.GetObjPropertyDouble(obj, "ObjectMarginRight", m_document.OP.ObjectMarginRight);
            double mt = CDrawProperty.GetObjPropertyDouble(obj, "ObjectMarginTop", m_document.OP.ObjectMarginTop);
            double mb = CDrawProperty.GetObjPropertyDouble(obj, "ObjectMarginBottom", m_document.OP.ObjectMarginBottom);
            double linespace = CDrawProperty.GetObjPropertyDouble(obj, "LineSpace", m_document.LineSpace);  // for fractional linespace, e.g. 1, 1.5, 2

            //wrap the text
            StringCollection textLineList = new StringCollection();
            StringCollection textLineTypeList = new StringCollection();
            // Wrap width is the object's width minus the left and right object margins.
            CTextWrap.WrapText(obj.Data, font, linespace, obj.W - (ml + mr), textLineList, textLineTypeList);

            // update the height of the text object
            double charHeight;
            // Every line gets the height of the same sample string, so line height does not vary
            // with a line's content.
            CStringCalc.CalcStringSize("World Wide Web", font, out charHeight);
            double lineheight = linespace * charHeight;
            // For example mt = mb = 0.1, three lines, a charHeight of 0.2 and a linespace of 1.5
            // give a lineheight of 0.3 and H = 0.1 + 0.1 + 0.9 = 1.1.
            obj.H = mt + mb + textLineList.Count * lineheight;
            obj.SetMemProperty("SubTextLineList", textLineList);

            if (CDrawProperty.GetObjPropertyBoolean(obj, "PageAdvance", m_document.OP.PageAdvance))
            {
                // Slices are recorded starting at the document's current PageIndex. They are only
                // appended, so Clear must run before wrapping again or the same lines are
                // registered twice.
                int numOfpages = m_clsDrawTextMultiPage.UpdatePageAdvance(obj, m_document.PageIndex, m_document.EffectivePageHeight,
                    obj.Y, mt, mb, lineheight, textLineList.Count);
            }
        }

        public void DrawMultiPageObject(Graphics g, int pageIndex)
        {
            m_clsDrawTextMultiPage.DrawMultiPageObject(g, pageIndex, m_document);
        }

        public void Clear()
        {
            m_clsDrawTextMultiPage.Clear();
        }
    }

    
    /// <summary>
    /// Draws a range of an object's wrapped lines; shared by whole-object drawing and per-page
    /// slices.
    /// </summary>
    internal class CDrawTextLines
    {
        /// <summary>
        /// One page's share of a page-advancing text object: the inclusive line range startIndex to
        /// endIndex, the y on that page where the first of those lines goes, and the owning object.
        /// </summary>
        public struct pageAdv
        {
            public double startY;
            public double height;
            public int startIndex;
            public int endIndex;
            public CObject obj;
        }


        /// <summary>
        /// Draws lines startLineIndex through endLineIndex, inclusive, of the object's
        /// SubTextLineList, starting at y. A negative endLineIndex means through the last line. It
        /// returns without drawing if the object has no Font.
        /// </summary>
        public static void DrawLines(Graphics g, Document document, CObject obj, int startLineIndex, int endLineIndex, double x, double y, double w, double xshift, double yshift)
        {
            Font font = (Font)obj.GetMemProperty("Font");
            if (font == null)
                return;

            double ml = CDrawProperty.GetObjPropertyDouble(obj, "ObjectMarginLeft", document.OP.ObjectMarginLeft);
            double mr = CDrawProperty.GetObjPropertyDouble(obj, "ObjectMarginRight", document.OP.ObjectMarginRight);

            Brush brush = new SolidBrush(CDrawProperty.GetObjPropertyColor(obj, "TextColor", Color.Black));
            StringFormat format = new StringFormat();

            // the wrapped text lines
            StringCollection textLineList = (StringCollection)obj.GetMemProperty("SubTextLineList");

            int align = CDrawProperty.GetObjPropertyInt(obj, "Align", document.OP.Align);
            double charHeight;
            CStringCalc.CalcStringSize("World Wide Web", font, out charHeight);
            double linespace = CDrawProperty.GetObjPropertyDouble(obj, "LineSpace", document.LineSpace);  // for fractional linespace, e.g. 1, 1.5, 2

            // for not PageAdvance, we want to display the entire text
            double textYshift = 0;
            // When the spacing exceeds 1, non-paged text is moved down by half the extra leading
            // so the text sits in the middle of its line slot. For example linespace 1.5 and
            // charHeight 0.2 give a shift of 0.05.
            if (!CDrawProperty.GetObjPropertyBoolean(obj, "PageAdvance", document.OP.PageAdvance) && textLineList.Count > 0 && linespace > 1)
            {
                textYshift = (linespace - 1) * charHeight / 2;
            }

            int i;
            // With an empty line list this gives -1, so the loop draws nothing.
            if (endLineIndex < 0)
                endLineIndex = textLineList.Count - 1;

            x = (float)(x + xshift);
            float gy = (float)(y + textYshift + yshift); // graphics y requires (float), otherwise converts to int
            for (i = startLineIndex; i <= endLineIndex; i++)
            {
                string str = textLineList[i];
                // The first line is drawn at gy itself, and each later line one line height lower.
                if (i > startLineIndex)
                    gy += (float)(linespace * charHeight);
                    
                // Left and justify both draw from the left margin. Center uses the middle of the
                // full width and ignores the margins. Right ends at the right margin. Any other
                // Align value draws no lines.
                switch (align)
                {
                    case CCDoc.ALIGN_LEFT:  //left align
                    case CCDoc.ALIGN_JUSTIFY:  // justify
                        format.Alignment = StringAlignment.Near;
                        g.DrawString(str, font, brush, (float)(x + ml), gy, format);
                        break;
                    case CCDoc.ALIGN_CENTER:  // center align
                        format.Alignment = StringAlignment.Center;
                        g.DrawString(str, font, brush, (float)(x + w / 2), gy, format);
                        break;
                    case CCDoc.ALIGN_RIGHT:  // right align
                        format.Alignment = StringAlignment.Far;
                        g.DrawString(str, font, brush, (float)(x + w - mr), gy, format);
                        break;
                }
            }
            brush.Dispose();
            format.Dispose();
        }
    }


    /// <summary>
    /// Keeps, per page index, the list of text slices to draw on that page. Several objects can
    /// share a page.
    /// </summary>
    internal class CDrawTextMultiPage
    {
        private Generic.Util.CCollection m_ccMultiPageObjects;

        public CDrawTextMultiPage()
        {
            m_ccMultiPageObjects = new Generic.Util.CCollection();
        }


        /// <summary>
        /// Splits linecount lines into page slices and returns the number of pages used. The first
        /// slice starts at yBegin + mt on startPageIndex, and each later slice starts at y 0 on the
        /// next page.
        /// </summary>
        public int UpdatePageAdvance(CObject obj, int startPageIndex, double effectivePageHeight, 
            double yBegin, double mt, double mb, double lineheight, int linecount)
        {
            int pageIndex = startPageIndex;
            int pageCount = 1;
            int startLineIndex = 0;
            double startY = yBegin + mt;

            double height = startY;
            for (int i=0; i<linecount; i++)
            {
                height += lineheight;
                if (height > effectivePageHeight)
                {
                    CDrawTextLines.pageAdv pa = new CDrawTextLines.pageAdv();
                    pa.startIndex = startLineIndex;
                    pa.startY = startY;
                    pa.endIndex = i-1;
                    pa.obj = obj;
                    // If even the first line on a page does not fit, no empty slice is stored, but
                    // the page count still advances.
                    if (i > startLineIndex)
                        AddToPage(pageIndex, pa);

                    startLineIndex = i;
                    startY = 0;
                    pageCount++;
                    pageIndex++;
                    // The line that overflowed is the first line of the new page, so the running
                    // height restarts at one line.
                    height = lineheight;
                }
            }

            // remember the last partial page
            CDrawTextLines.pageAdv lastpa = new CDrawTextLines.pageAdv();
            lastpa.startIndex = startLineIndex;
            lastpa.startY = startY;
            lastpa.endIndex = linecount-1; 
            lastpa.obj = obj;
            // The last slice is always stored, even for zero lines: endIndex is then -1, which
            // DrawLines reads as through the last line, so nothing is drawn.
            AddToPage(pageIndex, lastpa);

            // additional information needed by the print routine
            obj.SetProperty("PageCount", pageCount);
            // EndY is the final running height plus one more lineheight plus the bottom margin; in
            // the example above that is 4 + 1 + mb.
            obj.SetProperty("EndY", height + lineheight + mb);

            return pageCount;
        }

        private void AddToPage(int pageIndex, CDrawTextLines.pageAdv pa)
        {
            // The page index as a string is the collection key; the first slice for a page creates
            // that page's list.
            string pageKey = pageIndex.ToString();  //multi page object is associated with "1", "2", "3" ...
            if (m_ccMultiPageObjects.Exists(pageKey))
            {
                Collection cc = (Collection)m_ccMultiPageObjects.Item(pageKey);
                cc.Add(pa);
            }
            else
            {
                Collection c = new Collection();
                c.Add(pa);
                m_ccMultiPageObjects.Add(pageKey, c);
            }
        }


        /// <summary>
        /// Does nothing for pages with no recorded slices; otherwise draws them inside a saved and
        /// restored graphics state.
        /// </summary>
        public void DrawMultiPageObject(Graphics g, int pageIndex, Document document)
        {
            if (!MultiPageObjectExists(pageIndex))
                return;

            GraphicsState gs = g.Save();
            DrawPageAdvSubObjects(g, pageIndex, document);
            g.Restore(gs);
        }


        private void DrawPageAdvSubObjects(Graphics g, int pageIndex, Document document)
        {
            Collection c = (Collection)m_ccMultiPageObjects.Item(pageIndex.ToString());
            for (int i=0; i<c.Count; i++)
            {
                CDrawTextLines.pageAdv pa = (CDrawTextLines.pageAdv)c.Item(i);
                CObject obj = pa.obj;
                // Each slice is drawn at the object's x and width but at the slice's own startY,
                // so only the first slice reflects the object's y position.
                CDrawTextLines.DrawLines(g, document, obj, pa.startIndex, pa.endIndex, obj.X, pa.startY, obj.W, 0, 0);
            }
        }


        /// <summary>
        /// Drops every recorded slice for every page; needed before slices are recomputed.
        /// </summary>
        public void Clear()
        {
            m_ccMultiPageObjects.Clear();
        }


        private bool MultiPageObjectExists(int pageIndex)
        {
            return m_ccMultiPageObjects.Exists(pageIndex.ToString());
        }
    }


    /// <summary>
    /// Splits text into word, space and newline tokens and breaks them into lines that fit a width.
    /// It measures with CStringCalc using the font held in a static field.
    /// </summary>
    internal class CTextWrap
    {
        /// <summary>
        /// Set by WrapText and read by ExceedWrapWidth, so the measuring helpers only work after
        /// WrapText has stored the font.
        /// </summary>
        private static Font m_currentFont;

        private const int TYPE_WORD = 0;
        private const int TYPE_NEWLINE = 1;
        private const int TYPE_SPACE = 2;


        /// <summary>
        /// Same as the next overload but discards the per-line type list.
        /// </summary>
        public static double WrapText(String text, Font font, double linespace, double wrapWidth, StringCollection lineList)
        {
            StringCollection textLineTypeList = new StringCollection();
            return WrapText(text, font, linespace, wrapWidth, lineList, textLineTypeList);
        }


        /// <summary>
        /// Carriage returns are removed and each tab becomes four spaces before tokenizing. The
        /// lines are appended to lineList, and the returned total height is line count times
        /// linespace times the sample string's height.
        /// </summary>
        public static double WrapText(String text, Font font, double linespace, double wrapWidth, StringCollection lineList, StringCollection linetypeList)
        {
            String data = text;

            // replace all "\r" with ""
            if ((data.IndexOf("\r") >= 0))
            {
                data = CStringUtil.ReplaceString(data, "\r", "");
            }
            // replace all "\t" with "    " (4 spaces)
            if ((data.IndexOf("\t") >= 0))
            {
                data = CStringUtil.ReplaceString(data, "\t", "    ");
            }

            m_currentFont = font;

            StringCollection wordList = new StringCollection();
            StringCollection typeList = new StringCollection();
            CTextWrap.String_To_Space_NewLine_Word(data, wordList, typeList);
            CTextWrap.WrapToLines(wordList, typeList, wrapWidth, lineList, linetypeList);

            double charHeight;
            CStringCalc.CalcStringSize("World Wide Web", m_currentFont, out charHeight);
            return charHeight * linespace * lineList.Count;
        }


        /// <summary>
        /// j marks the start of the pending word. Each newline or space first emits the pending
        /// word, if any, and then its own token; consecutive spaces each give a separate space
        /// token. For example "ab  c\nd" gives ab, space, space, c, newline, d.
        /// </summary>
        private static void String_To_Space_NewLine_Word(String data, StringCollection wordList, StringCollection typeList)
        {
            int i, j, leng;
            leng = data.Length;

            j = 0;
            for (i = 0; i < leng; i++)
            {
                if ((data.Substring(i, 1) == "\n"))
                {
                    if (i == j)
                    {
                        wordList.Add("");
                        typeList.Add((TYPE_NEWLINE).ToString());
                    }
                    else if ((i - j > 0))
                    {
                        wordList.Add(data.Substring(j, i - j));
                        typeList.Add((TYPE_WORD).ToString());

                        wordList.Add("");
                        typeList.Add((TYPE_NEWLINE).ToString());
                    }
                    j = i+1;
                }
                else if ((data.Substring(i, 1) == " "))
                {
                    if (i == j)
                    {
                        wordList.Add(" ");
                        typeList.Add((TYPE_SPACE).ToString());
                    }
                    else if ((i - j > 0))
                    {
                        wordList.Add(data.Substring(j, i - j));
                        typeList.Add((TYPE_WORD).ToString());

                        wordList.Add(" ");
                        typeList.Add((TYPE_SPACE).ToString());
                    }
                    j = i+1;
                }
            }

            // True when at least one character follows the last separator; that tail becomes the
            // final word.
            if ((leng - 1 - j >= 0))
            {
                wordList.Add(data.Substring(j, leng - j));
                typeList.Add((TYPE_WORD).ToString());
            }
        }


        /// <summary>
        /// Builds lines by appending tokens to previousWords until the next token would exceed the
        /// width. A newline token always ends the line, even an empty one, so blank lines are kept.
        /// Lines ended by a newline or by the end of the text are typed TYPE_NEWLINE, and lines
        /// ended by wrapping are typed TYPE_WORD.
        /// </summary>
        private static void WrapToLines(StringCollection wordList, StringCollection typeList, double wrapWidth, StringCollection lineList, StringCollection linetypeList)
        {
            String str;
            String previousWords;
            int i;
            int lastIndex;

            lastIndex = wordList.Count;
            previousWords = "";  // the lines of word separated by space(s)

            for (i = 0; i < lastIndex; i++)
            {
                if ((Convert.ToInt32(typeList[i]) == TYPE_NEWLINE))
                {
                    lineList.Add(previousWords);
                    linetypeList.Add((TYPE_NEWLINE).ToString());
                    previousWords = "";
                    continue;
                }

                str = wordList[i];
                if ((str == ""))
                    continue;

                // combine the current string to the previous
                String strWork = previousWords + str;
                // A single token wider than the line is cut into width-sized pieces, each on its
                // own line. The remainder, which fits, then starts the next line through the
                // append below.
                if (ExceedWrapWidth(str, wrapWidth))
                {
                    // truncate the str
                    if ((previousWords != ""))
                    {
                        lineList.Add(previousWords);
                        linetypeList.Add((TYPE_WORD).ToString());
                        previousWords = "";
                    }

                    while (ExceedWrapWidth(str, wrapWidth))
                    {
                        // truncate the str
                        String str1 = TruncateString(str, wrapWidth, out str);
                        lineList.Add(str1);
                        linetypeList.Add((TYPE_WORD).ToString());
                        previousWords = "";
                    }
                }
                else if (ExceedWrapWidth(strWork, wrapWidth))
                {
                    // When a space is what overflows, it is dropped so the next line does not
                    // begin with a space. A line that is flushed keeps any trailing space it
                    // already had.
                    if (str == " ")
                        str = "";
                    lineList.Add(previousWords);
                    linetypeList.Add((TYPE_WORD).ToString());
                    previousWords = "";
                }
                previousWords = previousWords + str;
            }

            if ((previousWords != ""))
            {
                lineList.Add(previousWords);
                linetypeList.Add((TYPE_NEWLINE).ToString());
            }
        }


        /// <summary>
        /// Only width counts, and only strictly greater; text exactly as wide as wrapWidth still
        /// fits.
        /// </summary>
        private static bool ExceedWrapWidth(String sIn, double wrapWidth)
        {
            double height;
            if (CStringCalc.CalcStringSize(sIn, m_currentFont, out height) > wrapWidth)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Returns the longest prefix that fits and puts the rest in sOut. For example, if only
        /// four characters of "abcdef" fit, it returns "abcd" with sOut "ef". If the whole string
        /// fits, it is returned with an empty remainder.
        /// </summary>
        private static String TruncateString(String sIn, double wrapWidth, out String sOut)
        {

            String str = sIn;
            int i;
            int leng;

            leng = str.Length;
            for (i = 0; i < leng; i++)
            {
                if (ExceedWrapWidth(str.Substring(0, i + 1), wrapWidth))
                {
                    int cut = Math.Max(i, 1);  // take at least one character so the wrapping always advances
                    sOut = str.Substring(cut, leng - cut);
                    return (str.Substring(0, cut));
                }
            }

            sOut = "";
            return (str);
        }
    }
}
