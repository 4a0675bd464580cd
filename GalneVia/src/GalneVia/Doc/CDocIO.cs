/*
 * Routes save and load requests to the matching format handler. Scripts are text lines built by
 * CDocExport and replayed by CDocImport. Whole documents are saved as XML through CDocXmlExport.
 * On load, the file text is searched for a fixed product tag to choose between CDocXmlImport and
 * the multipart reader CDocMemImport.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Specialized;


using GalneVia.Draw;
using GalneVia.Util;
using GalneVia.OM;

using SelvaNex.AceView;

using Generic.Util;

namespace GalneVia.Doc
{
    /// <summary>
    /// save and  store this doc
    /// the script is either stored in a file or
    /// in a string
    /// </summary>
    internal class CDocIO
    {
        CDocExport m_clsDocExport;
        CDocImport m_clsDocImport;

        Document m_document;
        CDoc m_clsDoc;
        IO m_io;

        public CDocIO(Document document, CDoc clsDoc)
        {
            m_clsDocExport = new CDocExport(document, clsDoc);
            m_clsDocImport = new CDocImport(document, clsDoc);
            m_document = document;
            m_clsDoc = clsDoc;
            m_io = new IO();
        }

        public bool ExportDocument(out string outDoc)
        {
            CDocXmlExport clsMemDocExport = new CDocXmlExport();
            return clsMemDocExport.ExportDocument(m_document, m_clsDoc,m_clsDocExport,out outDoc);

        }

        public bool ImportDocument(string doc)
        {
            CDocXmlImport clsMemDocImport = new CDocXmlImport();
            return clsMemDocImport.ImportDocument(doc,m_document,m_clsDoc,m_clsDocImport);
        }

        public bool SaveScript(string file)
        {
            // The returned collection belongs to the exporter, so it is written out before Clear
            // empties it.
            StringCollection colDoc = m_clsDocExport.GetMemDocument(file);

            // for return value
            bool b = m_io.WriteText(file, colDoc); 

            m_clsDocExport.Clear();

            return b;
        }

        public bool LoadScript(string file)
        {
            StringCollection colDoc = new StringCollection();

            if (m_io.ReadText(file, colDoc))
            {
                // FileName is set only after the file reads successfully and before the script
                // replays.
                m_document.SetProperty("FileName", file);
                return m_clsDocImport.LoadScript(colDoc);
            }
            return false;
        }

        public bool LoadDocument(string file)
        {
            // check buffer for new driect buffer save format
            string docBuff = CIO.LoadData(file);
            // An empty buffer returns false before any format is tried.
            if (docBuff == "") return false;
            
            string signArg = "<Product>AceView</Product>";

            // Text holding the product tag is parsed as XML. Anything else goes to CDocMemImport,
            // which reloads the file itself as bytes.
            if (CString.Contains(docBuff, signArg) == true)
            {
                return ImportDocument(docBuff);
            }
            else
            {
                CDocMemImport clsMemDocImport = new CDocMemImport();
                return clsMemDocImport.LoadDocument(file, m_document, m_clsDoc);
            }
        }

        public bool SaveDocument(string file)
        {
            CDocXmlExport clsMemDocExport = new CDocXmlExport();

            string outDocBuffer;
            // Nothing is written to disk when the export fails.
            if (clsMemDocExport.ExportDocument(m_document, m_clsDoc, m_clsDocExport, out outDocBuffer) == false) return false;

            return CIO.WriteData(file, outDocBuffer);
        }

    }

}
