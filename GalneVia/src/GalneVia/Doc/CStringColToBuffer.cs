/*
 * Packs a list of strings into one contiguous byte array. Each string gets CR-LF appended and
 * becomes its own byte array in a Collection. The lengths are then summed so that a single array
 * can be allocated and filled in input order.
 */
using System;
using System.Collections.Specialized;
using Generic.Util;

namespace GalneVia.Doc
{
	internal class CStringColToBuffer
	{
		public static byte[] StringColToBuffer(StringCollection colDocument)
		{
			// Every line ends with CR-LF, including the last one, so an empty collection yields a
			// zero-length array.
			return BufferColToBuffer(StringColToBufferCol(colDocument,"\r\n"));
		}
		private static Collection StringColToBufferCol(StringCollection colDocument,string linefeed)
		{
			int size = colDocument.Count;
			Collection col = new Collection();
			byte[] buffer;
			for(int i=0;i<size;i++)
			{
				buffer = CBuffer.StringToBuffer(colDocument[i]+linefeed);
				col.Add(buffer);
			}
			return col;
		}
		private static long GetColBufferSize(Collection colBuffer)
		{
			int size = colBuffer.Count;
			byte[] buffer;
			long totalSize = 0;
			for(int i=0;i<size;i++)
			{
				buffer = (byte[])colBuffer.Item(i);
				totalSize += buffer.Length;
			}
			return totalSize;
		}
		private static byte[] BufferColToBuffer(Collection colBuffer)
		{
			byte[] buffer;
			// calculate size of buffer
			long colBufferSize = GetColBufferSize(colBuffer);
			byte[] buf;
			buf = new byte[colBufferSize];

			int size = colBuffer.Count;
			long offset = 0;
			for(int i=0;i<size;i++)
			{
				buffer = (byte[])colBuffer.Item(i);
				// Offset advances by each piece's length, so the pieces sit back to back in their
				// original order.
				buffer.CopyTo(buf,offset);
				offset += buffer.Length;
			}
			return buf;
		}
	}
}
