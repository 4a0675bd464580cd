/*
 * Holds one queued chunk of bytes together with its byte count and a target position, where
 * POSITION_PUT marks a chunk to be appended instead of placed at an index.
 */
using System;


namespace Generic.Util
{
	public class CMemObj
	{
		/// <summary>
		/// Sentinel position meaning append at the end; the parameterless constructor starts with
		/// it.
		/// </summary>
		public const long POSITION_PUT = -1;

		private byte[]		m_buffer;
		private	long		m_bufferSize;
		private	long		m_position;

		public CMemObj( byte[] buffer, long buffersize, long position )
		{
			m_buffer		= buffer;
			m_bufferSize	= buffersize;
			m_position		= position;
		}

		public CMemObj()
		{
			m_buffer		= null;
			m_bufferSize	= 0;
			m_position		= POSITION_PUT;
		}

		public byte[] Buffer
		{
			get
			{
				return m_buffer;
			}
			set 
			{ 
				m_buffer = value;
			}
		}

		public long BufferSize
		{
			get
			{
				return m_bufferSize;
			}
			set 
			{
				m_bufferSize = value;
			}
		}

		public long Position
		{
			get
			{
				return m_position;
			}
			set 
			{
				m_position = value;
			}
		}
	}
}
