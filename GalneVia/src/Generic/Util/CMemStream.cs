using System;

namespace Generic.Util
{
	// Memory Manager class for DataClass
	internal class CMemStream
	{
		// Constructor
		public CMemStream()
		{
			m_pMemObjMap = new Collection();
			Reset();
		}

		public long Position
		{
			get => m_position;
			set => m_position = value;
		}
		
		public string GetBufferSizes(out long outBufferSize)
		{
			CMemObj mobj;
			
			int nCount;
			nCount = m_pMemObjMap.Count;
			
			string str = "";
			long size = 0;
			for( int i = 0; i < nCount; ++i ){
				mobj = (CMemObj)m_pMemObjMap.Item(i);
				if( mobj.Position == CMemObj.POSITION_PUT ){
					if( i > 0 ){
						str += ",";
					}
					str += mobj.BufferSize.ToString();
					size += mobj.BufferSize;
				}
			}
			
			outBufferSize = size;
			
			return str;
		}

		// 멤버
		private void Reset()
		{ // initialize except m_pMemObjMap
			m_pBuffer = null;
			m_nBufferSize = 0;
			m_position = 0;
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

		public byte[] GetBuffer()
		{
			return m_pBuffer;
		}

		public void SetBuffer(byte[] pBuffer)
		{
			m_nBufferSize = pBuffer.Length;
			m_pBuffer = pBuffer;
		}

		public void Put(string data)
		{
			byte[] buf = CBuffer.StringToBuffer(data);
			int size = buf.Length;
			
			Put(buf, (long)size, true);
		}
		
		public void Put(byte[] buf, long size, bool bCreateNewBuffer)
		{
			AddNewObj(buf, size, CMemObj.POSITION_PUT, bCreateNewBuffer); // Deferred post processing
		}
		
		public void Insert(string data, long position)
		{
			byte[] buf = CBuffer.StringToBuffer(data);
			int size = buf.Length;
			
			Insert(buf, (long)size, position);
		}
		
		public void Insert(byte[] buf, long size, long position)
		{
			// 삽입을 붙이지 않고 바로 삽입!
			// 1.삽입 지점 이전 데이터를 만듬.
			// 2.이전 데이터 뒤에 삽입 데이터를 만듬.
			// 3.그리고, 나머지 데이터 붙임.
			Update();
			
			byte[] res = CMem.Insert(m_pBuffer, buf, position);
			
			if( res != null ){
				m_pBuffer = res;
				m_nBufferSize = m_nBufferSize+size;
			}
		}
		
		public long Update()
		{ // Assemble previously put buffers.
			if( m_pMemObjMap.Count == 0 ){
				// No changes happened.
				return m_nBufferSize; // 크기 변화가 없는 경우도 있다. 예, 특정 지점에 docsize 만큼의 데이터 삽입하면서, 이전 데이터 모두 Delete 한 경우.
			}
			
			byte[] newBufArray;
			long newBufArraySize;
			byte[] newBufAll = AssembleMemObjects(out newBufArraySize);
			
			if( newBufArraySize > 0 ){
				newBufArray = CMem.Combine(m_pBuffer, newBufAll); // Combine new buffers
				m_pBuffer = newBufArray;
				m_nBufferSize = m_nBufferSize+newBufArraySize;
			}
			ClearMap(); // 이미 붙였으므로, 다시 붙이지 않기 위해서, Map 을 비운다.
			return m_nBufferSize;
		}

		// 서브
		private void AddNewObj(byte[] buf, long size, long position, bool bCreateNewBuffer)
		{ // Add new put buffer to memory
			CMemObj pMemObj = NewObj(buf, size, position, bCreateNewBuffer);
			m_pMemObjMap.Add(pMemObj);
		}
		
		private CMemObj NewObj(byte[] buf, long size, long position, bool bCreateNewBuffer)
		{
			byte[] ptr;
			if( bCreateNewBuffer ){
				ptr = CMem.Alloc(size);
				CMem.Copy(ptr, buf, (long)0);
			}
			else{
				ptr = buf;
			}
			return new CMemObj(ptr, size, position);
		}
		
		private byte[] AssembleMemObjects(out long buffersize)
		{ // Assemble new buffers
			long putsize, insertsize;
			long assemblysize = GetMemMapSize(out putsize, out insertsize);
			byte[] dest = CMem.Alloc(assemblysize); // 더하기/삽입 된 공간만 할당. 예, 글자 첨가만 할때, 이전 파일 크기 정도로 계속 할당하면, 시스템 자원 문제 새길 수 있다.. 사이즈 줄이자.
			dest = PutMemObjects(dest); // 최종 정렬 문서 버퍼
			buffersize = assemblysize;
			return dest;
		}
		
		private long GetMemMapSize(out long putsize, out long insertsize)
		{
			CMemObj Obj;
			
			long psize = 0;
			long isize = 0;
			
			for( int i = 0, nMemObjCount = m_pMemObjMap.Count; i < nMemObjCount; ++i ){
				Obj = (CMemObj)m_pMemObjMap.Item(i);
				if( Obj.Position == CMemObj.POSITION_PUT ){ // 값이 -1 이면, Put 될 파일의 총 사이즈를 계산함.
					psize += Obj.BufferSize;
				}
				else{ // Insert 될 파일의 총 사이즈를 계산함.
					isize += Obj.BufferSize;
				}
			}
			
			putsize = psize;
			insertsize = isize;
			
			return psize + isize;
		}
		
		private byte[] PutMemObjects(byte[] pBuffer)
		{
			CMemObj Obj;
			byte[] dest = pBuffer;
			long dest_ndx = 0;
			
			for( int i = 0, nMemObjCount = m_pMemObjMap.Count; i < nMemObjCount; ++i ){
				Obj = (CMemObj)m_pMemObjMap.Item(i);
				if( Obj.Position == CMemObj.POSITION_PUT ){
					CMem.Copy(dest, Obj.Buffer, dest_ndx);
					dest_ndx += Obj.BufferSize;
				}
			}
			
			return dest;
		}

		private long m_position;
		private Collection m_pMemObjMap;
		private byte[] m_pBuffer;
		private long m_nBufferSize;
	}
}
