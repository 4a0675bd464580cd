using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;
using Generic.Util;

namespace App.Bulb
{
	// PDF pages as images, rendered through PDFium (NuGet Docnet.Core).
	public class PdfControl
	{
		// 72 dpi: one pixel per PDF point (the viewer takes PDF forms at 72 pixels per inch).
		private const double SCALING = 1.0;

		// images: keys "0".."n-1", one Bitmap per page.
		public static bool PdfToImages(string fileName, out CCollection images)
		{
			images = null;
			try
			{
				CCollection pages = new CCollection();
				using (IDocReader reader = DocLib.Instance.GetDocReader(System.IO.File.ReadAllBytes(fileName), new PageDimensions(SCALING)))
				{
					int n = reader.GetPageCount();
					for (int i = 0; i < n; i++)
					{
						using (IPageReader page = reader.GetPageReader(i))
						{
							Bitmap b = _ToBitmap(page.GetImage(), page.GetPageWidth(), page.GetPageHeight());
							pages.Add($"{i}", b);
						}
					}
				}
				if (pages.Count == 0) return false;
				images = pages;
				return true;
			}
			catch (Exception e)
			{
				string dummy = e.Message;
				return false;
			}
		}
		// raw BGRA (transparent where the page is blank) onto a white page
		private static Bitmap _ToBitmap(byte[] bgra, int width, int height)
		{
			Bitmap bgraBitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData bd = bgraBitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
			{
				Marshal.Copy(bgra, y * width * 4, IntPtr.Add(bd.Scan0, y * bd.Stride), width * 4);
			}
			bgraBitmap.UnlockBits(bd);
			Bitmap b = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			b.SetResolution(72, 72);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.White);
				g.DrawImage(bgraBitmap, new Rectangle(0, 0, width, height));
			}
			bgraBitmap.Dispose();
			return b;
		}
	}
}
