/*
 * Static helpers that build byte arrays by copying, filling, concatenating and inserting. In their
 * null and no-op cases, Combine and Insert return one of their own arguments, so the result may be
 * the same array the caller passed in rather than a new one.
 */
using System;

namespace Generic.Util
{
	// Memory Manager class for DataClass
	public class CMem
	{
		public CMem()
		{
		}

		// Copy
		public static byte[] Copy(byte[] dest, byte[] src, long index)
		{
			// The source is written over dest starting at index, and this throws if dest is too
			// short to hold it.
			src.CopyTo(dest, index);
			return dest;
		}

		// Clone, CMemory::Clone()
		public static byte[] Clone(byte[] src)
		{
			return (byte[])src.Clone();
		}

		// Set
		public static void Set(byte[] dest, byte c, long count)
		{
			for( long i=0 ; i<count ; i++ ){
				dest[i] = c;
			}
		}

		// Allocate memory buffer
		public static byte[] Alloc(long buffersize)
		{
			return new byte[buffersize];
		}

		// Combine the both
		public static byte[] Combine(byte[] buffer1, byte[] buffer2)
		{
			// A null side returns the other array itself, not a copy. Two nulls give null.
			if( buffer1 == null ){
				return buffer2;
			}
			if( buffer2 == null ){
				return buffer1;
			}
			return Copy(Copy(Alloc(buffer1.Length + buffer2.Length), buffer1, 0), buffer2, buffer1.Length);	
		}
		
		// Insert src buffer into dest buffer
		public static byte[] Insert(byte[] dest, byte[] src, long position)
		{
			long srcsize, destsize, newsize;
			srcsize = (src == null) ? 0 : src.Length;
			destsize = (dest == null) ? 0 : dest.Length;
			
			// With nothing to insert or a negative position, dest comes back unchanged.
			if( src == null || srcsize == 0 || position < 0 ){
				return dest;
			}
			
			// A position past the last index appends. For a 4-byte dest, position 4 or more
			// appends, while position 3 inserts before the last byte. A null dest counts as length
			// 0, so src is returned.
			if( position > destsize-1 ){
				return Combine(dest, src);
			}
			
			if( position == 0 ){
				return Combine(src, dest);
			}
			
			// Allocate the memory size
			newsize = destsize + srcsize;
			byte[] result = Alloc(newsize);
			// For example, dest ABCD, src xy and position 2 give ABxyCD: the head of dest, then
			// src, then the rest of dest.
			Array.Copy(dest, 0, result, 0, position);
			Array.Copy(src, 0, result, position, srcsize);
			Array.Copy(dest, position, result, position + srcsize, destsize - position);
			return result;
		}
	}
}
