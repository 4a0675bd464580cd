/*
 * Builds a one-page document through the library's draw calls, each given a position, a size and a
 * semicolon-separated Name=Value property string, then saves it, loads it into a second Document
 * and renders the loaded copy to PNG. A small bitmap is written beside the output first, so the
 * image object has a file to reference. StorePage is called after all drawing and before
 * SaveDocument. The object counts of both documents are printed side by side, so a difference
 * between the saved and loaded copies shows up.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SelvaNex.AceView;

namespace LibraryExample
{
    // Draws one object of each kind on a page (units: 1/100 inch), saves and reloads
    // the document, and writes the page to a PNG: LibraryExample.exe [out.png]
    class Program
    {
        static void Main(string[] args)
        {
            // GetFullPath makes a relative argument absolute, so GetDirectoryName yields a real
            // folder; with no argument the PNG goes to the working directory, and the picture and
            // the .avd file are written beside it.
            string png = Path.GetFullPath(args.Length > 0 ? args[0] : "example.png");
            string dir = Path.GetDirectoryName(png);

            // a small picture for the image object
            string picture = Path.Combine(dir, "example-picture.png");
            using (Bitmap bmp = new Bitmap(60, 40))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Gold);
                // The 40 by 30 ellipse at (10,5) sits centred in the 60 by 40 bitmap, its middle
                // at (30,20).
                g.FillEllipse(Brushes.SteelBlue, 10, 5, 40, 30);
                bmp.Save(picture, ImageFormat.Png);
            }

            Document doc = new Document();
            doc.DrawString(0, 0, "GalneVia: one object of each kind", "FontSize=16;FontBold=1");
            doc.DrawLine(0, 50, 150, 100, "PenColor=RGB(255,0,0);PenWidth=2");
            doc.DrawRectangle(200, 50, 150, 80, "FillOn=1;FillColor=RGB(200,230,255)");
            doc.DrawEllipse(400, 50, 150, 80, "PenColor=RGB(0,128,0);PenWidth=2");
            doc.DrawArc(600, 50, 150, 80, "StartAngle=0;SweepAngle=180;PenWidth=2");
            doc.DrawPie(0, 170, 150, 100, "StartAngle=30;SweepAngle=270;FillOn=1;FillColor=RGB(255,200,0)");
            // The points read as x,y pairs (0,100), (75,0), (150,100): a triangle whose extent
            // matches the 150 by 100 size given.
            doc.DrawPolygon(200, 170, 150, 100, "0,100,75,0,150,100", "FillOn=1;FillColor=RGB(255,150,150)");
            doc.DrawPolyline(400, 170, 150, 100, "0,0,30,100,60,0,90,100,120,0", "PenColor=RGB(0,0,255);PenWidth=2");
            // DrawLines takes no box, only absolute pairs; (600,170) to (750,270) spans the same
            // 150 by 100 area as the other second-row objects.
            doc.DrawLines("600,170,650,270,700,170,750,270", "PenColor=RGB(128,0,128);PenWidth=2");
            doc.DrawArrow(0, 330, 150, 380, "ArrowType=2;PenWidth=2");
            // The point lists and the property sets are each split by |: a triangle with fill,
            // then a line from (0,100) to (150,100).
            doc.DrawPolyObject(200, 310, 150, 100, "0,0,150,0,75,90|0,100,150,100",
                "SubType=0;FillOn=1;FillColor=RGB(150,255,150)|SubType=1", "PenWidth=2");
            doc.DrawGrid(400, 310, 150, 100, "HorzCells=3;VertCells=2");
            doc.DrawImage(600, 310, 150, 100, "FileName=" + picture, "KeepAspectRatio=0");
            doc.DrawText(0, 450, 300, "Text wraps inside its width: the quick brown fox jumps over the lazy dog.",
                "BorderOn=1;FontSize=11");
            doc.DrawTableRow(400, 450, "Row|cells|side by side", "80|80|160", "BorderOn=1");
            // Rows are split by ';' and cells by '|'; three widths match three cells a row, so the
            // table is 150+80+100 = 330 wide.
            doc.DrawTable(0, 560, "Name|Qty|Price;Apple|3|1.20;Pear|12|0.80;Plum|7|2.50", "150|80|100",
                "BorderOn=1;FontSize=12");
            doc.StorePage();

            // save and load back
            string file = Path.Combine(dir, "example.avd");
            doc.SaveDocument(file);
            Document loaded = new Document();
            // LoadDocument reports failure only through its bool result, so it is turned into an
            // exception before anything is rendered.
            if (!loaded.LoadDocument(file))
                throw new Exception("LoadDocument failed: " + file);
            // The loaded copy is set to its first page, the single one stored, before its bitmap
            // is taken.
            loaded.PageIndex = 0;
            Console.WriteLine("objects saved: " + doc.GetObjectCount() + ", loaded: " + loaded.GetObjectCount());

            loaded.GetPageBitmap(850).Save(png, ImageFormat.Png);
            Console.WriteLine("page written to " + png);
        }
    }
}
