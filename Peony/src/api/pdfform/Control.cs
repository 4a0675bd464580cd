using Generic.Util;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Drawing;
using api.util;

///////////////////////////////////////////////////////////////////////////////
namespace api.pdfform
{
	public class Control
	{
		///////////////////////////////////////////////////////////////////////
		public static bool GeneratePdfForm(string content, byte[] pdfBuffer, out byte[] outBuffer) {
			bool blnRun = _GeneratePdfForm(content, pdfBuffer, out outBuffer);
			if (outBuffer == null) return false;
			return true;
		}
		private static bool _GeneratePdfForm(string content, byte[] pdfBuffer, out byte[] outBuffer) { 
			outBuffer = null;
			string sdoc = CString.XmlGet(content, "doc"); 
			string csv = CString.XmlGet(content, "csv");
			bool isTrial = CString.ToBool(CString.XmlGet(content, "trial"));
			byte[] bufferOut;
			bool rst = PdfForm.GeneratePdfForm(pdfBuffer, sdoc, csv, isTrial, out bufferOut);
			if (!rst) return false; 
			if (bufferOut == null) return false;
			outBuffer = bufferOut;
			return true; 
		}

	}
}
