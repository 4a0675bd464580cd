/*
 * Static helpers over System.Drawing bitmaps that create filled bitmaps, copy, crop and resize
 * them, load and save them, read pixels and apply color-key transparency. CreateBlankBitmap and
 * LoadBitmapFromStream return null when an exception occurs, and CutBitmap returns null for a zero
 * size. The other helpers let library exceptions pass to the caller. The transparency helpers
 * change the bitmap they are given rather than a copy.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace Generic.Util
{
	// CBitmap Util
	internal class CBitmap
	{
		// Create blank bitmap filled with given color
		internal static Bitmap CreateBlankBitmap(int w, int h, Color clr)
		{
			// Any exception while creating or filling, such as a width or height the Bitmap
			// constructor rejects, yields null.
			try{
				Bitmap blankBmp = new Bitmap(w, h);

				// Get graphics
				Graphics backG = Graphics.FromImage(blankBmp);

				// Draw the background.
				SolidBrush backBrush = new SolidBrush(clr);
				backG.FillRectangle(backBrush, 0, 0, blankBmp.Width, blankBmp.Height);
				backBrush.Dispose();
				backG.Dispose();

				return blankBmp;
			}
			catch{
				return null;
			}
		}

		// Get image graphics
		internal static Graphics GetGraphics(Bitmap bitmap)
		{
			if( bitmap == null ){
				return null;
			}
			return Graphics.FromImage(bitmap);
		}

		// Draw bitmap
		internal static void DrawBitmap(Graphics g, Bitmap bitmap, int x, int y)
		{
			g.DrawImage(bitmap, x, y);
		}

		// Copy bitmap
		internal static Bitmap CopyBitmap(Bitmap bitmap)
		{
			return new Bitmap(bitmap);
		}
		
		// Clip bitmap
		internal static Bitmap CutBitmap(Bitmap bitmap, int x, int y, int w, int h)
		{
			// A zero width or height gives null and not an empty bitmap.
			if( w==0 || h==0 ){
				return null;
			}
			
			Bitmap clip = new Bitmap(w, h);

			// Without a source, the caller still gets a bitmap of the requested size, with nothing
			// drawn on it.
			if( bitmap == null ){
				return clip;
			}

			Graphics g = Graphics.FromImage(clip);
			Rectangle destRect = new Rectangle(0, 0, w, h);
			// The source rectangle at (x, y) of size w by h is copied unscaled to the clip's
			// origin. Any part that falls outside the source stays blank.
			g.DrawImage(bitmap, destRect, x, y, w, h, GraphicsUnit.Pixel);
			g.Dispose();
			return clip;
		}
		
		// Resize bitmap
		internal static Bitmap ResizeBitmap(Bitmap bitmap, int w, int h)
		{
			return new Bitmap(bitmap, w, h);
		}
		
		// Load file to bitmap
		internal static Bitmap LoadBitmap(string filename)
		{
			return new Bitmap(filename);
		}

		internal static Bitmap LoadBitmapFromStream(Stream stream)
		{
			if( stream == null ){
				return null;
			}
			// Load failures are turned into a null result. The exception message is read but not
			// passed on.
			try{
				return new Bitmap(stream);
			}
			catch( Exception e ){
				string msg = e.Message;
				
				return null;
			}
		}

		// Save bitmap to file
		internal static void SaveBitmap(Bitmap bitmap, string filename, System.Drawing.Imaging.ImageFormat format)
		{
			bitmap.Save(filename, format);
		}

		// Save bitmap to bmp file
		internal static void SaveBmp(Bitmap bitmap, string filename)
		{
			bitmap.Save(filename, ImageFormat.Bmp);
		}
		
		// Save bitmap to jpg file
		internal static void SaveJpg(Bitmap bitmap, string filename)
		{
			bitmap.Save(filename, ImageFormat.Jpeg);
		}

		// Get Pixel
		internal static Color GetPixel(Bitmap bitmap, int x, int y)
		{
			// A null bitmap reads as white.
			if( bitmap==null ){
				return Color.White;
			}
			return bitmap.GetPixel(x, y);
		}

		// Draw transparent bitmap
		internal static void DrawTransparentBitmap(Graphics g, Bitmap bitmap, int x, int y, Color transparentColor)
		{
			// This changes the caller's bitmap permanently, so later draws of it also treat that
			// color as transparent.
			bitmap.MakeTransparent(transparentColor);
			DrawBitmap(g, bitmap, x, y);
		}
		
		// Draw transparent bitmap
		internal static void DrawTransparentBitmap(Graphics g, Bitmap bitmap, int x, int y)
		{
			// The top-left pixel is used as the key, so every pixel of that color becomes
			// transparent.
			Color transparencyColor = bitmap.GetPixel(0, 0);
			bitmap.MakeTransparent(transparencyColor);
			DrawBitmap(g, bitmap, x, y);
		}
		
		// Make transparent bitmap
		internal static Bitmap MakeTransparentBitmap(Bitmap bitmap, Color transparentColor)
		{
			bitmap.MakeTransparent(transparentColor);
			return bitmap;
		}
	}
}
