/*
 * Lays out and draws a table as a stack of CDrawTableRow rows. UpdateObjectProperties splits Data
 * into rows stored as the RowList in-memory property, and UpdateObject sizes each row and then the
 * table. A table without PageAdvance is drawn in place by DrawTable. With PageAdvance,
 * UpdateObject assigns rows to pages in m_ccMultiPageRows, DrawMultiPageObject draws each page's
 * share, and DrawTable skips the table. The page map is shared by all tables handled by one
 * instance and keeps growing until Clear is called.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelvaNex.AceView;
using Generic.Util;
using GalneVia.Doc;
using GalneVia.Util;

namespace GalneVia.Draw
{
    // a table: Data holds the rows separated by TableSepRow, each drawn as a table row
    // with the table's Format and attributes
    internal class CDrawTable
    {
        private Document m_document;
        private CDrawTableRow m_clsDrawTableRow;
        /// <summary>
        /// Maps a page index, as a string, to a Collection of pageAdv entries, each holding a row
        /// and its y on that page.
        /// </summary>
        private CCollection m_ccMultiPageRows;

        public CDrawTable(Document document, CDrawTableRow clsDrawTableRow)
        {
            m_document = document;
            m_clsDrawTableRow = clsDrawTableRow;
            m_ccMultiPageRows = new CCollection();
        }

        public void DrawTable(Graphics g, CObject obj, int device)
        {
            if (CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.PageAdvance, m_document.OP.PageAdvance))
                return; //multi-page tables are drawn by DrawMultiPageObject

            CObject[] rows = (CObject[])obj.GetMemProperty(DocUtil.RowList);
            if (rows == null)
                return;

            // Rows are stacked from the table's top: with Y=5 and row heights of 10 and 12, they
            // are drawn at y 5 and 15.
            double y = obj.Y;
            foreach (CObject row in rows)
            {
                m_clsDrawTableRow.DrawTableRow(g, row, device, obj.X, y);
                y += row.H;
            }
        }

        public void DrawMultiPageObject(Graphics g, int pageIndex, int device)
        {
            // A page with no entries draws nothing.
            string key = pageIndex.ToString();
            if (!m_ccMultiPageRows.Exists(key))
                return;

            Collection c = (Collection)m_ccMultiPageRows.Item(key);
            for (int i = 0; i < c.Count; i++)
            {
                CDrawTextLines.pageAdv pa = (CDrawTextLines.pageAdv)c.Item(i);
                m_clsDrawTableRow.DrawTableRow(g, pa.obj, device, pa.obj.X, pa.startY);
            }
        }

        public void UpdateObjectProperties(CObject obj)
        {
            string sep = (string)obj.GetProperty(DocUtil.TableSepRow, m_document.OP.TableSepRow);
            string[] datas = CStringUtil.StringToStringArray(obj.Data, sep);
            // PageAdvance=False overrides the table's setting, so rows and their cells are laid
            // out in place and only the table itself spreads over pages.
            string attrib = CStringUtil.MergeAttrib(obj.Attrib, DocUtil.PageAdvance + "=False");

            CObject[] rows = new CObject[datas.Length];
            for (int i = 0; i < datas.Length; i++)
            {
                // Every row gets the table's Format, which CDrawTableRow reads as column widths,
                // so all rows share the same widths.
                rows[i] = new CObject("row_" + i, CObject.TABLEROW, 0, 0, 0, 0, datas[i], obj.Format, attrib);
                m_clsDrawTableRow.UpdateObjectProperties(rows[i]);
            }
            obj.SetMemProperty(DocUtil.RowList, rows);
        }

        public void UpdateObject(CObject obj)
        {
            CObject[] rows = (CObject[])obj.GetMemProperty(DocUtil.RowList);
            if (rows == null)
                return;

            // The table is as wide as its widest row and as tall as all rows together.
            double w = 0, h = 0;
            foreach (CObject row in rows)
            {
                m_clsDrawTableRow.UpdateObject(row);
                w = Math.Max(w, row.W);
                h += row.H;
            }
            obj.W = w;
            obj.H = h;

            if (CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.PageAdvance, m_document.OP.PageAdvance))
                UpdatePageAdvance(obj, rows);
        }

        // lay the rows on pages, from the current page on, like CDrawTextMultiPage
        private void UpdatePageAdvance(CObject obj, CObject[] rows)
        {
            // Layout starts on the document's current page. A row that would cross
            // EffectivePageHeight moves to the top of the next page, unless it already starts at y
            // 0, so a row taller than a page still stays on one page. Example: page height 100,
            // Y=80, two rows of 15: the first sits at 80, the second would end at 110 and moves to
            // the next page at 0, giving PageCount 2 and EndY 15.
            int pageIndex = m_document.PageIndex;
            int pageCount = 1;
            double y = obj.Y;
            foreach (CObject row in rows)
            {
                if (y + row.H > m_document.EffectivePageHeight && y > 0)
                {
                    pageIndex++;
                    pageCount++;
                    y = 0;
                }
                // DrawMultiPageObject draws each row at its own X, so the table's X is copied onto
                // it here.
                row.X = obj.X;
                CDrawTextLines.pageAdv pa = new CDrawTextLines.pageAdv();
                pa.obj = row;
                pa.startY = y;
                pa.height = row.H;
                AddToPage(pageIndex, pa);
                y += row.H;
            }

            obj.SetProperty(DocUtil.PageCount, pageCount);
            obj.SetProperty(DocUtil.EndY, y);
        }

        private void AddToPage(int pageIndex, CDrawTextLines.pageAdv pa)
        {
            string key = pageIndex.ToString();
            if (!m_ccMultiPageRows.Exists(key))
                m_ccMultiPageRows.Add(key, new Collection());
            ((Collection)m_ccMultiPageRows.Item(key)).Add(pa);
        }

        public void Clear()
        {
            m_ccMultiPageRows.Clear();
        }
    }
}
