/*
 * Holds a byte buffer, a size and a position. The size is stored as given and not checked against
 * the array length. In CMemStream, position POSITION_PUT (-1) marks a chunk to append on Update,
 * and the default constructor starts with that value.
 */
using System;

namespace Generic.Util
{
	// Memory Manager class for DataClass
	internal class CMemObj
	{
		public CMemObj(byte[] buffer, long buffersize, long position)
		{
			m_buffer = buffer;
			m_bufferSize = buffersize;
			m_position = position;
		}
		
		public CMemObj()
		{
			m_buffer = null;
			m_bufferSize = 0;
			m_position = POSITION_PUT;
		}

		public byte[] Buffer
		{
			get => m_buffer;
			set => m_buffer = value;
		}
		public long BufferSize
		{
			get => m_bufferSize;
			set => m_bufferSize = value;
		}
		public long Position
		{
			get => m_position;
			set => m_position = value;
		}
		
		// Positions
		public const long POSITION_PUT = -1;
		
		// Buffer, Size, Position
		private byte[] m_buffer;
		private long   m_bufferSize;
		private long   m_position;
	}
}
