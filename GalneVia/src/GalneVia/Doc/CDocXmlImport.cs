/*
 * Reads a document written by CDocXmlExport: it loads the av_script lines through
 * CDocImport.LoadScript and then puts the embedded file bytes back onto the objects they came
 * from. ImportDocument splits the script on CCD.newline and stops with false if LoadScript fails.
 * Otherwise it reads av_file_count, ParseMemFiles decodes file_0 up to that count into one field
 * collection each, and SetBuffersToObjects hands each one to SetBufferToObject. The bytes are
 * attached only after the script has loaded, because each one is placed by finding its page index
 * and object name in clsDoc.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;

using SelvaNex.AceView;

using GalneVia.OM;
using GalneVia.Doc;
using GalneVia.Util;

using Generic.Util;

namespace GalneVia.Doc {
	internal class CDocXmlImport {
		public CDocXmlImport() {
		}

		public bool ImportDocument(
			string doc,
			SelvaNex.AceView.Document document,
			CDoc clsDoc,
			CDocImport clsDocImport
			) {

			string script = CString.XmlGet(
				doc, 
				"av_script");
			StringCollection items = new StringCollection();
			string[] strs = CString.StringToStringArray(
				script,
				CCD.newline);
			int count = strs.Length;
			for (int i=0; i < count; i++) {
				items.Add(strs[i]);
			}
			// A failed LoadScript ends the import before any buffer is set.
			if (!clsDocImport.LoadScript(items)) {
				return false;
			}

			// load embedded files
			// and then set buffers to buffers.

			// file count
			int fileCount = CString.ToInteger(
				CString.XmlGet(
					doc,
					"av_file_count")
				);
			// element key and string
			CCollection memFiles = ParseMemFiles(
				doc,
				fileCount);

			SetBuffersToObjects(
				memFiles,
				document,
				clsDoc
				);

			return true;
		}

		/// <summary>
		/// Keys follow the exporter's file_0, file_1 numbering, and each parsed item is stored
		/// under the same key it was read from.
		/// </summary>
		private CCollection ParseMemFiles(
			string doc,
			int fileCount
			) {
			CCollection c = new CCollection();

			int count = fileCount;
			string keyPrefix = "file_";
			string key;
			string str;
			CCollection item;
			for (int i = 0; i < count; i++) {
				key = keyPrefix + i;
				str = CString.XmlGet(doc, key);
				item = ParseMemFile(str);
				c.Add(key, item);
			}
			return c;
		}

		/// <summary>
		/// Every field except Buffer is kept as the text found in its tag, so Type and Page have to
		/// be converted back to numbers by the consumer; Buffer is decoded from base64 into bytes.
		/// </summary>
		private CCollection ParseMemFile(string data) {
			string name = CString.XmlGet(data, "Name");
			string type = CString.XmlGet(data, "Type");
			string filename = CString.XmlGet(data, "FileName");
			string filesize = CString.XmlGet(data, "FileSize");
			string page = CString.XmlGet(data, "Page");
			byte[] pBuffer = CBuffer.Base64StringToBytes(
				CString.XmlGet(data, "Buffer"));

			CCollection item = new CCollection();
			item.Add("Name", name);
			item.Add("Type", type);
			item.Add("FileName", filename);
			item.Add("FileSize", filesize);
			item.Add("Page", page);
			item.Add("Buffer", pBuffer);

			return item;
		}

		private void SetBuffersToObjects(
			CCollection colBuffers,
			SelvaNex.AceView.Document document,
			CDoc clsDoc
			) {
			int count = colBuffers.Count;
			for (int i=0; i < count; i++) {
				CCollection item = (CCollection)colBuffers.Item(i);
				SetBufferToObject(item, document, clsDoc);
			}
			return;
		}

		/// <summary>
		/// Page is the index recorded at export, so the page order in clsDoc must match the
		/// exported one. When the page or the named object isn't found, the entry is dropped
		/// without error. Otherwise the bytes become the object's Buffer in-memory property, the
		/// same property the exporter falls back to when no file exists on disk.
		/// </summary>
		private void SetBufferToObject(
			CCollection mf,
			SelvaNex.AceView.Document document, 
			CDoc clsDoc
			) {

			int type = CString.ToInteger((string)mf.Item("Type"));
			int page = CString.ToInteger((string)mf.Item("Page"));
			string name = (string)mf.Item("Name");
			CPage p = clsDoc.GetPage(page);
			if (p == null) {
				return;
			}
			CObject obj = (CObject)p.omObjectList.GetObjectKeywordValue(
				name,
				CC.SEC_DATA,
				CC.KEY_OBJECT);
			if (obj != null) {
				byte[] pBuffer = (byte[])mf.Item("Buffer");
				obj.SetMemProperty(
					CC.Buffer,
					pBuffer);
			}
		}
	}
}
