/*
 * Reads a document saved in the multipart layout that CDocMemExport builds. LoadDocument clears
 * the document and loads the file into a CMemStream. It then checks the header signature, reads
 * the comma-separated part sizes and slices the body into one buffer per size. Part 0 is replayed
 * as a script through CDocImport to rebuild pages and objects. Each later part is matched by page
 * and object name and attached to that object as its Buffer memory property.
 */
using System;
using System.Collections.Specialized;
using System.IO;

using Microsoft.Win32.SafeHandles;

using GalneVia.Draw;
using GalneVia.Util;
using GalneVia.OM;

using SelvaNex.AceView;

using Generic.Util;


namespace GalneVia.Doc
{
    class CDocMemImport
    {
        const string SEC_AceData = "secData";
        const string KEY_AceObject = "keyObject";
        const string KEY_AceBuffer = "Buffer";

        // members
        public struct MemFile
        {
            public string header;
            public byte[] buffer;
        }

        public CDocMemImport()
        { 
        }

        /// <summary>
        /// Returns false when the file cannot be loaded, the signature is missing or the script
        /// part fails to read. Attaching buffers afterwards cannot fail the load. The document is
        /// cleared before any check runs.
        /// </summary>
        public bool LoadDocument(string filename, Document document, CDoc clsDoc)
        {
            CMemStream docMemStream = new CMemStream();
            document.Clear();

            // load file to buffer
            if (DocumentFileToBuffer(filename, docMemStream) == false) return false; 

            // get header info 
            long nHeaderByteSize;
            Collection colBufferSizes;
            byte[] docBuffer = docMemStream.GetBuffer();

            if (GetDocumentHeaderInfo(docBuffer, out nHeaderByteSize, out colBufferSizes) == false) return false;
            
            // convert databuffer to collection buffers ( mem files )
            Collection colMemFileBuffers = BufferToCollection(docBuffer,nHeaderByteSize, colBufferSizes);
            
            // load script first
            if (LoadScriptBuffer((byte[])colMemFileBuffers.Item(0), document, clsDoc) == false) return false;

            // load others next
            // set buffers to objects
            SetBuffersToObjects(colMemFileBuffers, document, clsDoc);

            return true;
        }

        /// <summary>
        /// Strips the part header with GetMemFile and reads the payload as text lines. Replaying
        /// those lines creates the pages and objects that SetBuffersToObjects later looks up.
        /// </summary>
        bool LoadScriptBuffer(byte[] scriptBuffer, Document document, CDoc clsDoc)
        {
            MemFile mf = GetMemFile(scriptBuffer);

            IO io = new IO();
            StringCollection colDocument = new StringCollection();
            
            if (io.ReadText(mf.buffer, colDocument) == false) return false;

            CDocImport docImport = new CDocImport(document,clsDoc);
            if (docImport.LoadScript(colDocument) == false) return false;

            return true;
        }

        bool DocumentFileToBuffer(string filename, CMemStream stream)
        {
            // load file to buffer
            byte[] buffer = null;
            if (CIO.LoadDataBuffer(filename, out buffer) == false) return false;
            if (buffer == null) return false;

            stream.SetBuffer(buffer);
            return true;
        }

        /// <summary>
        /// Only the Content-Disposition line is parsed here, and Content-Length is not read.
        /// Example: Content-Disposition: 120,4000 gives the sizes 120 and 4000.
        /// </summary>
        bool GetDocumentHeaderInfo(byte[] buffer, out long outHeadersByteSize, out Collection outBufferSizes)
        {
            outHeadersByteSize = 0;
            outBufferSizes = null;

            // get header
            long hdrSize = GetBufferHeaderSize(buffer);

            // get header string
            string hdrStr = GetBufferHeaderString(buffer, hdrSize);

            string sign = "AceView:"; 
            if (CString.StartWith(hdrStr, sign) == false) return false;

            // get content disposition line
            string bufSizeStr = CString.GetPartBetween(hdrStr, CDocMemExport.DOC_HDR_ContentDisposition, CDocMemExport.CRLF);

            // the header only
            outBufferSizes = CString.StringToStringCollection(bufSizeStr.Trim(),",");

            outHeadersByteSize = hdrSize;
            
            return true;
        }

        /// <summary>
        /// Copies the first nHeaderSize bytes and decodes them with CBuffer.BufferToString.
        /// </summary>
        string GetBufferHeaderString(byte[] buffer, long nHeaderSize)
        {
            // first copy buffer including hdrsize, no more
            byte[] headerBuffer = new byte[nHeaderSize];

            // the stream
            MemoryStream docStream = new MemoryStream(buffer);
            docStream.Read(headerBuffer, 0, (int)nHeaderSize);
            docStream.Close();
            
            // the string with new line
            return CBuffer.BufferToString(headerBuffer);
        }

        /// <summary>
        /// FileSize decides how many payload bytes follow the header, clamped to the bytes that
        /// remain. Example: in a 300-byte part with a 200-byte header, FileSize=150 gives 150
        /// bytes, while FileSize=500 gives 100.
        /// </summary>
        MemFile GetMemFile(byte[] buffer)
        {
            long hdrSize = GetBufferHeaderSize(buffer);
            string hdrStr = GetBufferHeaderString(buffer, hdrSize);

            long buffSize = CString.ToLong(CString.GetKeyValue(CString.GetPartBetween(hdrStr, CDocMemExport.DOC_HDR_ContentDisposition, CDocMemExport.CRLF), CDocMemExport.SKEY_FileSize));
            buffSize = ClampSize(buffSize, buffer.Length - hdrSize);

            MemFile memFile = new MemFile();
            memFile.header = hdrStr;
            memFile.buffer = CBuffer.CopyBuffer(buffer, hdrSize, buffSize);

            return memFile;
        }

        /// <summary>
        /// Decodes lines with CBuffer's encoding and counts each line's characters plus 2 for its
        /// line break. It stops at the first empty line, which adds another 2. Example: lines of 10
        /// and 20 characters and then a blank line count 34, so 68 is returned. A read error
        /// returns 0.
        /// </summary>
        long GetBufferHeaderSize(byte[] buffer)
        {
            MemoryStream stream = new MemoryStream(buffer);
			StreamReader reader = new StreamReader(stream,CBuffer.GetEncoding());
			long byteCount = 0;

            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0)
                    {
                        byteCount += 2;
                        break;
                    }
                    else
                        byteCount += (line.Length + 2);
                }
                reader.Close();
                stream.Close();
				return (2*byteCount); // 2 bytes for 1 wchar ( in the string )
			}
            catch (Exception e)
            {
                string msg = e.Message;
                reader.Close();
                stream.Close();
                return 0;
            }
        }

        /// <summary>
        /// Reading starts at nHeaderByteSize and takes the sizes in order, each clamped to the
        /// bytes left. Each listed size therefore adds one entry, which is empty once the data runs
        /// out.
        /// </summary>
        Collection BufferToCollection(byte[] docBuffer, long nHeaderByteSize, Collection colBufferSizes)
        {
            Collection outMemFileColl = new Collection();
            MemoryStream docStream = new MemoryStream(docBuffer);

            docStream.Position = nHeaderByteSize;
            long bSizeLong;
            byte[] pFileBuffer;

            int count = colBufferSizes.Count;
            for (int i = 0; i < count; i++)
            {
                bSizeLong = CString.ToLong((string)colBufferSizes.Item(i));
                bSizeLong = ClampSize(bSizeLong, docStream.Length - docStream.Position);
                pFileBuffer = new byte[bSizeLong];
                docStream.Read(pFileBuffer, 0, (int)bSizeLong);
                outMemFileColl.Add(pFileBuffer);
            }

            docStream.Close();
            return outMemFileColl;
        }

        /// <summary>
        /// Example: ClampSize(50, 20) is 20, and ClampSize(-1, 20) is 0.
        /// </summary>
        static long ClampSize(long size, long available)
        {
            if (available < 0) available = 0;
            if (size < 0) return 0;
            return size > available ? available : size;
        }

        void SetBuffersToObjects(Collection colBuffers, Document document, CDoc clsDoc)
        {
            int count = colBuffers.Count;

            MemFile mf;
            // Starts at 1 because part 0 is the script, which has already been replayed.
            for (int i = 1; i < count; i++)
            {
                mf = GetMemFile((byte[])colBuffers.Item(i));
                SetBufferToObject(mf, document, clsDoc);
            }
        }

        void SetBufferToObject(MemFile mf, Document document, CDoc clsDoc)
        {
            // Splits the part's Content-Disposition line into pairs on ';' and '=', then reads
            // Type, Page and Name from those pairs.
            CCollection cHeader = CString.StringToCCollection(
                CString.GetPartBetween(mf.header, CDocMemExport.DOC_HDR_ContentDisposition, CDocMemExport.CRLF), CDocMemExport.SSEP_Item, CDocMemExport.SSEP_Value);

            int nType = CString.ToInteger((string)cHeader.Item(CDocMemExport.SKEY_Type));
            int nPage = CString.ToInteger((string)cHeader.Item(CDocMemExport.SKEY_Page));
            string objName = (string)cHeader.Item(CDocMemExport.SKEY_Name);

            // remove dq
            objName = CString.RemoveDQ(objName);

            CPage page = clsDoc.GetPage(nPage);

            // A part whose page or object is not found is skipped without error.
            if (page == null) return;   // page not found

            CObject obj;

            obj = (CObject)page.omObjectList.GetObjectKeywordValue(objName, SEC_AceData, KEY_AceObject);
            if (obj != null)
            {
                obj.SetMemProperty(KEY_AceBuffer, mf.buffer);
            }
        }
    }
}
