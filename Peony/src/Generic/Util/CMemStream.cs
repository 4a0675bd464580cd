/*
 * Collects bytes in two stages: Put queues chunks, and Update joins them in queue order, appends
 * the result to the main buffer and empties the queue. Insert flushes the queue first, so its
 * position indexes the merged data. GetBuffer shows only flushed data, so Update must follow Put.
 */
using System;

namespace Generic.Util
{


	public class CMemStream
	{
		long			m_position;
		/// <summary>
		/// Pending chunks in Put order, drained by Update.
		/// </summary>
		Collection		m_pMemObjMap;
		byte[]			m_pBuffer;
		long			m_nBufferSize;


		public CMemStream()
		{
			m_pMemObjMap   = new Collection();
			Reset();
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

		/// <summary>
		/// Joins the sizes of queued append chunks with commas and returns their total through
		/// outBufferSize; for queued chunks of 2 and 3 bytes it gives "2,3" and 5.
		/// </summary>
		public string GetBufferSizes(out long outBufferSize)
		{
		
			CMemObj pMemObj;

			int nMapSize = m_pMemObjMap.Count;
			
			string strBufferSizes = "";
			long nSum = 0;
			for(int i = 0; i < nMapSize; ++i)
			{
			
				pMemObj = (CMemObj)m_pMemObjMap.Item(i);
				
				if(pMemObj.Position == CMemObj.POSITION_PUT)
				{
				
					if(i > 0)
						strBufferSizes += ",";

					strBufferSizes += pMemObj.BufferSize.ToString();
					nSum += pMemObj.BufferSize;

				}

			}

			outBufferSize = nSum;
			return strBufferSizes;
			
		}


		private void Reset()
		{

			m_pBuffer			= null;
			m_nBufferSize		= 0;
			m_position			= 0;
		}


		private void ClearMap()
		{
			m_pMemObjMap.Clear();
		}

		public void Clear()
		{
			Reset();
			ClearMap();
		}

		public byte[] GetBuffer( )
		{
			return m_pBuffer;
		}

		/// <summary>
		/// Queued chunks are not cleared and will be appended to this array on the next Update.
		/// </summary>
		public void SetBuffer(byte[] pBuffer)
		{
			m_nBufferSize			= pBuffer.Length;
			m_pBuffer				= pBuffer;
			
		}

		



		public void Put(string data)
		{
			byte[] pBuf = CBuffer.StringToBuffer(data);
			int nSize = pBuf.Length;
			Put(pBuf, nSize, true);
		}

		/// <summary>
		/// With bCreateNewBuffer false the caller's array itself is queued, so later writes to it
		/// before Update reach the output.
		/// </summary>
		public void Put(byte[] buf, long size, bool bCreateNewBuffer)
		{
			AddNewObj(buf, size, CMemObj.POSITION_PUT, bCreateNewBuffer);
		}


	
		public void Insert(string data, long position)
		{
			byte[] pBuf = CBuffer.StringToBuffer(data);
			int nSize = pBuf.Length;
			Insert(pBuf, nSize, position);
		}

		/// <summary>
		/// size is added to the tracked length only when CMem.Insert returns a non-null array.
		/// </summary>
		public void Insert(byte[] buf, long size, long position)
		{
			// Flush insert buffer
			Update();

			// Insertion
			byte[] pNewBuffer =CMem.Insert(m_pBuffer, buf, position);
			if(pNewBuffer != null)
			{
				m_pBuffer = pNewBuffer;
				m_nBufferSize += size;
			}
		}



		// Flush insert buffer
		public long Update()
		{
			// An empty queue leaves the buffer untouched and just reports its size.
			if(m_pMemObjMap.Count == 0)
				return m_nBufferSize;

			long nBufferSize;
			byte[] pNewBuffer = null;
			byte[] pAssBuf = AssembleMemObjects(out nBufferSize);

			// Process Put buffer
			if(nBufferSize > 0)
			{
				//Combine Buffer
				pNewBuffer	= CMem.Combine(m_pBuffer, pAssBuf);
				m_pBuffer	= pNewBuffer;
				m_nBufferSize += nBufferSize;

			}

			
			// The queue is emptied even when the assembled size is zero.
			ClearMap();

			return m_nBufferSize;



		}
		
		// Helpers
		private void AddNewObj(byte[] buf, long size, 
								long position, bool bCreateNewBuffer)
		{

			CMemObj pNewObj = NewObj(buf, size, position, bCreateNewBuffer);
			m_pMemObjMap.Add(pNewObj);
		}

		/// <summary>
		/// Copying gives the queue its own array of size bytes.
		/// </summary>
		private CMemObj NewObj(byte[] buf, long size,
								long position, bool bCreateNewBuffer)
		{

			byte[] pNewBuffer;

			if(bCreateNewBuffer)
			{
				pNewBuffer = CMem.Alloc(size);
				CMem.Copy(pNewBuffer, buf, 0);
			}
			else
			{
				pNewBuffer = buf;
			}

			CMemObj pNewObj		= new CMemObj(pNewBuffer, size, position);
			return pNewObj;
		}


		/// <summary>
		/// Allocates one array sized to the whole queue and writes the append chunks into it end to
		/// end.
		/// </summary>
		private byte[] AssembleMemObjects(out long buffersize)
		{

			long inPutSize, inInsertSize;

			// Get Map Size
			long nVectorSize	= GetMemMapSize(out inPutSize, out inInsertSize);
			
			// Alloc Insert Buffer
			byte[] pBuffer		= CMem.Alloc(nVectorSize);
			
			// Copy Put Objects
			pBuffer				= PutMemObjects(pBuffer);
			buffersize = nVectorSize;
			return pBuffer;
		}


		private long GetMemMapSize(out long putsize, out long insertsize)
		{
			
			
			CMemObj pMemObj;
			long nPutSize		= 0;
			long nInsertSize	= 0;


			for(int i = 0;  i < m_pMemObjMap.Count; ++i)
			{
				pMemObj = (CMemObj)m_pMemObjMap.Item(i);
				if(pMemObj.Position == CMemObj.POSITION_PUT)
					nPutSize += pMemObj.BufferSize;
				else
					nInsertSize += pMemObj.BufferSize;
			}
			
			putsize		= nPutSize;
			insertsize	= nInsertSize;

			return nPutSize + nInsertSize;
		}

		private byte[] PutMemObjects(byte[] pBuffer)
		{
			
			CMemObj pMemObj;
			byte[] pNewBuffer	= pBuffer;
			// Running write offset: chunks of 2 and 3 bytes land at offsets 0 and 2.
			long nCurrPut		= 0;

			for(int i = 0; i < m_pMemObjMap.Count; ++i)
			{
			
				pMemObj = (CMemObj)m_pMemObjMap.Item(i);

				if(pMemObj.Position == CMemObj.POSITION_PUT)
				{
					
					CMem.Copy(pNewBuffer, pMemObj.Buffer, nCurrPut);
					nCurrPut += pMemObj.BufferSize;
				}
				
			}
			
			return pNewBuffer;

		}

		
		
	}
}
