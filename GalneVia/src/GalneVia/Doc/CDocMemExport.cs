/*
 * Packs a document into one byte buffer in a multipart layout: a text header block followed by one
 * part per embedded payload. Each part has a boundary line, a Content-Disposition line with name,
 * type, file name, size and page, a content type line and the raw bytes. The script comes first as
 * a page-0 part, followed page by page by file, image and meta objects. The size list from
 * CMemStream.GetBufferSizes goes into the header's Content-Disposition line, which CDocMemImport
 * splits on commas to cut the body back into parts.
 */
using System;

using Microsoft.Win32.SafeHandles;


using GalneVia.Draw;
using GalneVia.Util;
using GalneVia.OM;

using SelvaNex.AceView;

using Generic.Util;


namespace GalneVia.Doc
{
    class CDocMemExport
    {
        public const string CRLF = "\r\n";
        public const string STR_Product = "AceView";
        public const string STR_CustomHeader = "Product=AceView100; DocVersion=100";
        /// <summary>
        /// Each part opens with -- and this string, and closes with -- this string --.
        /// </summary>
        public const string STR_Boundary = "---------------------------7d33b92ca0399";
        public const string CrLf = "\r\n";

        public const string NAM_AceScript = "AceScript";
        public const string NAM_AceScriptFile = "AceScript.txt";
        public const string NAM_AceScriptID = "0." + NAM_AceScript;

        public const string DOC_SEP_HeaderName = ":";
        /// <summary>
        /// The blank line ends the header block; the importer finds the header's end at the first
        /// empty line.
        /// </summary>
        public const string DOC_SEP_Section = "\r\n\r\n";
        public const string DOC_HDR_ContentType = "Content-Type:";
        public const string DOC_HDR_ContentDisposition = "Content-Disposition:";

     
        public const string SKEY_boundary = "boundary";
        public const string SKEY_Name = "Name";                            
        public const string SKEY_FileName = "FileName";                            
        public const string SKEY_FileSize ="FileSize";                        
        public const string SKEY_Page= "Page";                            
        public const string SKEY_Buffer = "Buffer";                            
        public const string SKEY_BufferSize ="BufferSize";                          
        public const string SKEY_Type = "Type";                            
        
        public const string SSEP_Item = ";";
        public const string SSEP_Value = "=";
        public const string SSEP_Dir = "\\";
        public const string STR_Dot = ".";
        public const string STR_EMPTY = "";
        public const string STR_0 = "0";

        const string SEC_AceData = "secData";
        const string KEY_AceObject = "keyObject";

        public CDocMemExport()
        {

        }

        /// <summary>
        /// Parts are built first because the header needs their sizes. The header is then inserted
        /// at offset 0. If the size total from GetBufferSizes differs from the length Update
        /// reports, null is returned instead of a buffer with a mismatched Content-Length.
        /// </summary>
        public byte[] GetDocumentBuffer(Document document, CDoc clsDoc, byte[] pScriptBuffer)
        {
            // start with memory stream without the header
            // we need to all know file sizes beforhand

            CMemStream ceDocStream = new CMemStream();

            // the scipt info and buffer
            AddMemFile(ceDocStream, NAM_AceScript, CObject.SCRIPT, NAM_AceScriptFile, pScriptBuffer, 0);

            AddMemFilesForDocument(ceDocStream, document, clsDoc);

            //  will update headers with filesizes
            long nTotalBufferSize;
            string strBufferSizes = ceDocStream.GetBufferSizes(out nTotalBufferSize);

            // update header
            long nContentLen = ceDocStream.Update();

            if (nTotalBufferSize != nContentLen)
                return null;

            // now get header
            string hdrTotal = GetHeaders(nContentLen, strBufferSizes);

            ceDocStream.Insert(hdrTotal, 0);

            return ceDocStream.GetBuffer();
        }

        /// <summary>
        /// The first line must start with the signature GetDocumentHeaderInfo checks. Unlike the
        /// per-part lines, this Content-Disposition line carries only the size list.
        /// </summary>
        string GetHeaders(long nContentLen, string strBufferSizes)
        {
            string hdrTotal = "";

            hdrTotal +=
                "AceView: " + STR_CustomHeader + CRLF +
                "Content-Length: " + nContentLen + CRLF +
                DOC_HDR_ContentDisposition + " " + strBufferSizes + CRLF +
                DOC_HDR_ContentType + " multipart/form-data; boundary=" + STR_Boundary + CRLF +
                "Accept: image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, */*" + CRLF +
                "Accept-Language: en-us";

            hdrTotal += DOC_SEP_Section;
            return hdrTotal;
        }

        void AddMemFilesForDocument(CMemStream stream, Document document, CDoc clsDoc)
        {
            int nPageCount = document.PageCount;
            for (int i = 0; i < nPageCount; i++)
            {
                CPage page = clsDoc.GetPage(i);
                AddMemFilesForPage(stream, page, i);
            }
        }

        /// <summary>
        /// Builds one part in its own stream and appends its bytes to docStream, so each part
        /// carries its own closing boundary. FileSize is the payload length that the importer later
        /// copies after the part header; FileSize=10 yields a 10-byte buffer.
        /// </summary>
        void AddMemFile(CMemStream docStream, string name, int type, string filename, byte[] pBuffer, int page)
        {
            CMemStream stream = new CMemStream();

            long nBufferSize = pBuffer.Length;

            stream.Put("--" + STR_Boundary + CRLF);
            stream.Put("Content-Disposition: form-data; Name=\"" + name + "\"; Type=" + type.ToString() + "; FileName=\"" + filename + "\"; FileSize=" + nBufferSize.ToString() + "; Page=" + page.ToString() + CRLF);
            stream.Put("Content-Type: application/octet-stream" + CRLF);
            stream.Put(CRLF);

            stream.Put(pBuffer, nBufferSize, false);
            stream.Put(CRLF);
            stream.Put("--" + STR_Boundary + "--" + CRLF);
            long nStreamSize = stream.Update();
            byte[] abFile = stream.GetBuffer();
            docStream.Put(abFile, nStreamSize, false);
        }

        /// <summary>
        /// The importer finds each part's object again by its name and Page value. An empty page
        /// returns false, a result AddMemFilesForDocument ignores.
        /// </summary>
        bool AddMemFilesForPage(CMemStream stream, CPage page, int nPage)
        {	
            CObjectMaster objList = page.omObjectList;
            int count = objList.Count();
            if (count <= 0) return false;

            string objName;
            CObject obj;
            for (int i = 0; i < count; i++)
            {
                objName = objList.GetObjectName(i);
                obj = (CObject)objList.GetObjectKeywordValue(objName, SEC_AceData, KEY_AceObject);

                if (obj != null && (obj.Type == CObject.FILE || obj.Type == CObject.IMAGE || obj.Type == CObject.META))
                {
                    AddMemFileForObject(stream, obj, nPage);
                }
            }
            return true;
        }

        /// <summary>
        /// Bytes come from the file named in Data when it exists on disk, otherwise from the Buffer
        /// memory property. If the file cannot be read, or neither source gives bytes, no part is
        /// added.
        /// </summary>
        void AddMemFileForObject(CMemStream stream, CObject obj, int nPage)
        {	
            byte[] pBuffer = null;
            string fileName = CString.GetKeyValue(obj.Data, SKEY_FileName);
            if (CIO.FileExists(fileName))
            {
                if (CIO.LoadDataBuffer(fileName, out pBuffer) == false) return;
            }
            else if (obj.MemPropertyExists(SKEY_Buffer))
            {
                pBuffer = (byte[])obj.GetMemProperty(SKEY_Buffer);
            }
            if (pBuffer == null) return;
            AddMemFile(stream, obj.Name, obj.Type, fileName, pBuffer, nPage);
        }
    }
}
