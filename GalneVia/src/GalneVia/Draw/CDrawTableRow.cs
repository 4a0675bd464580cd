/*
 * Lays out and draws a table row as a line of text cells drawn by CDrawText.
 * UpdateObjectProperties splits Data into cell texts and Format into cell widths, and stores the
 * cells as the CellList in-memory property. UpdateObject fills in missing widths from the text and
 * margins and gives every cell the height of the tallest one. DrawTableRow then places the cells
 * left to right from the given origin, overwriting each cell's X and Y at draw time.
 */
using System;
using System.Drawing;
using SelvaNex.AceView;
using GalneVia.Doc;
using GalneVia.Util;

namespace GalneVia.Draw
{
    // a table row: Data holds the cells separated by TableSepCol,
    // Format the cell widths (same separator); a cell without width takes its text width
    internal class CDrawTableRow
    {
        private Document m_document;
        private CDrawText m_clsDrawText;

        public CDrawTableRow(Document document, CDrawText clsDrawText)
        {
            m_document = document;
            m_clsDrawText = clsDrawText;
        }

        public void DrawTableRow(Graphics g, CObject obj, int device)
        {
            DrawTableRow(g, obj, device, obj.X, obj.Y);
        }

        /// <summary>
        /// Starting at x=10 with widths of 30 and 40, the cells are placed at 10 and 40.
        /// </summary>
        public void DrawTableRow(Graphics g, CObject obj, int device, double x, double y)
        {
            CObject[] cells = (CObject[])obj.GetMemProperty(DocUtil.CellList);
            if (cells == null)
                return;

            foreach (CObject cell in cells)
            {
                cell.X = x;
                cell.Y = y;
                m_clsDrawText.DrawText(g, cell, device);
                x += cell.W;
            }
        }

        public void UpdateObjectProperties(CObject obj)
        {
            string sep = (string)obj.GetProperty(DocUtil.TableSepCol, m_document.OP.TableSepCol);
            string[] datas = CStringUtil.StringToStringArray(obj.Data, sep);
            string[] widths = CStringUtil.StringToStringArray(obj.Format, sep);

            // each cell is a text object with the attributes of the row
            string attrib = CStringUtil.MergeAttrib(obj.Attrib, DocUtil.PageAdvance + "=False");
            CObject[] cells = new CObject[datas.Length];
            for (int i = 0; i < datas.Length; i++)
            {
                // A missing width entry gives 0, which UpdateObject treats as "measure the text".
                double w = (i < widths.Length) ? Generic.Util.CConv.StringToDouble(widths[i], 0) : 0;
                cells[i] = new CObject("cell_" + i, CObject.TEXT, 0, 0, w, 0, datas[i], "", attrib);
                m_clsDrawText.UpdateObjectProperties(cells[i]);
            }
            obj.SetMemProperty(DocUtil.CellList, cells);
        }

        public void UpdateObject(CObject obj)
        {
            CObject[] cells = (CObject[])obj.GetMemProperty(DocUtil.CellList);
            if (cells == null)
                return;

            double w = 0, h = 0;
            foreach (CObject cell in cells)
            {
                // Example: text measuring 50 with a left margin of 2 and a right margin of 3 gives
                // a width of 55.
                if (cell.W <= 0)
                {
                    double height;
                    double ml = CDrawProperty.GetObjPropertyDouble(cell, DocUtil.ObjectMarginLeft, m_document.OP.ObjectMarginLeft);
                    double mr = CDrawProperty.GetObjPropertyDouble(cell, DocUtil.ObjectMarginRight, m_document.OP.ObjectMarginRight);
                    cell.W = CStringCalc.CalcStringSize(cell.Data, (Font)cell.GetMemProperty(DocUtil.Font), out height) + ml + mr;
                }
                m_clsDrawText.UpdateObject(cell);
                w += cell.W;
                h = Math.Max(h, cell.H);
            }

            // A second pass is needed because the row height is known only after every cell is
            // measured; heights of 12 and 20 both become 20.
            foreach (CObject cell in cells)
                cell.H = h;
            obj.W = w;
            obj.H = h;
        }
    }
}
