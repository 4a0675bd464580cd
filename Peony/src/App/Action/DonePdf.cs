/*
 * Builds a PDF from the form's page images, one page per image, each as wide as FormWidth and as
 * tall as that image's aspect ratio gives.
 */
using System;
using Generic.Util;

namespace App.Action
{
	//-------------------------------------------------------------------
	public class DonePdf
	{
		public static byte[] generatePdf(CCollection newFiller)
		{
			double formWidth = (double)newFiller.Item("FormWidth");
			CArray formImages = (CArray)newFiller.Item("FormImages");

			// At least one image is required, because the first image sets the default page size.
			CCollection image = (CCollection)formImages[0];
			System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)image.Item("Bitmap");
			
			double imageHeight = formWidth * ((double)bitmap.Height / (double)bitmap.Width);
						
			// Multiplying by 72 converts inches to PDF points; for example, FormWidth 8.5 with a
			// 1700x2200 bitmap gives a height of 11, so pages of 612 by 792 points.
			double formWidthPoint = formWidth * 72.0;
			double formHeightPoint = imageHeight * 72.0;
			
			var pdf = new Zentafen.AceReport.AceReport();

			pdf.pageSize = new System.Drawing.SizeF((float)formWidthPoint, (float)formHeightPoint);
			
			pdf.marginLeft = 0;
			pdf.marginTop = 0;
			
			int length = formImages.Length;
			
			for (int i=0; i<length; i++)
			{
				image = (CCollection)formImages[i];
				bitmap = (System.Drawing.Bitmap)image.Item("Bitmap");
				byte[] buffer = (byte[])image.Item("Buffer");
				
				imageHeight = formWidth * ((double)bitmap.Height / (double)bitmap.Width);
				double imageHeightPoint = imageHeight * 72.0;
				
				pdf.addPage(formWidthPoint, imageHeightPoint);
				pdf.drawImage(0, 0, formWidthPoint, imageHeightPoint, buffer);
				
			}

			return pdf.output();
		}
	}
}
