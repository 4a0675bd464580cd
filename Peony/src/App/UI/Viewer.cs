/*
 * Sets one document page's size from its page image, then shows the viewer zoomed to fit a
 * container width.
 */
using SelvaNex.AceView;
using Generic.Util;

namespace App.UI {
	public class Viewer {
		/// <summary>
		/// Defaults to 72; only a "NewFiller" whose FormType is "preprinted" derives it from the
		/// image, so a 1700-pixel-wide image on an 8.5-inch form gives 200.
		/// </summary>
		private static double _GetPixelsPerInch(System.Drawing.Image image) {
			double ppi = INCH_DOT;
			if (!App.Storage.Mem.Exists("NewFiller")) {
				return ppi;
			}
			CCollection nf = (CCollection)App.Storage.Mem.Get("NewFiller");
			if (nf == null) {
				return ppi;
			}
			// NewFiller
			string formType = "" + nf.Item("FormType");
			if (formType == "pdf") {
				return ppi; // dataDoc create type - 72pixel per inch
			}
			else if (formType == "word") {
				return ppi; // dataDoc create type - 72pixel per inch
			}
			else if (formType == "preprinted") {
				// FormWidth is the inch
				double formWidth = (double)nf.Item("FormWidth");
				ppi = image.Width / formWidth;
				return ppi;
			}
			return ppi;
		}

		private const int INCH_DOT = 72;
		private const int MARGIN_HORZ = 40;

		public static bool UpdatePage(AceViewer viewer, int pageIndex, int containerWidth, CCollection pageImages) {
			Document doc = viewer.GetDocument();

			string page = "" + pageIndex;
			System.Drawing.Image image = (System.Drawing.Image)pageImages.Item(page);
			// A page with no image in pageImages is left unchanged and reported as false.
			if (CString.IsEmpty(image)) {
				return false;
			}

			// Converts image pixels to inches and then to document units: at 72 ppi, a 612x792
			// image is 8.5x11 inches, multiplied by doc.Unit.
			double unit = doc.Unit;
			double px_per_inch = _GetPixelsPerInch(image);
			double image_inch_w = image.Width / px_per_inch;
			double image_inch_h = image.Height / px_per_inch;
			double paperW = image_inch_w * unit;
			double paperH = image_inch_h * unit;

			doc.PageWidth = paperW;
			doc.PageHeight = paperH;
			doc.PageIndex = pageIndex;
			doc.StorePage();

			// The zoom is computed for the container width less MARGIN_HORZ.
			double zoom = viewer.CalcZoom(containerWidth - MARGIN_HORZ, 0);
			viewer.AmbientMarginVert = 10;
			viewer.AmbientMarginHorz = 10;

			viewer.Zoom = zoom;

			// Object editing is on only in design mode; "DesignMode" must be stored in Mem as a
			// bool, or the unboxing fails.
			viewer.ObjectEdit = (bool)App.Storage.Mem.Get("DesignMode");

			viewer.Preview();
			return true;
		}
	}
}
