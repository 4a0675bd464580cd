/*
 * Serialises a document into one text block wrapped in av_doc. The block holds a fixed product and
 * version header, the script lines taken from the CDocExport, and the raw bytes of file, image and
 * meta objects encoded as base64. ExportDocument gathers those bytes by walking each page index
 * through GetMemFilesForDocument, AddMemFilesForPage, GetMemFileForObject and GetMemFile, which
 * build one keyed collection per file. StringifyMemFiles and StringifyMemFile then turn the
 * collections into tags. The files are written as file_0, file_1 and so on, next to an
 * av_file_count tag, and CDocXmlImport reads them back by that count, so tag and field names here
 * must stay in step with it.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;

using SelvaNex.AceView;

using GalneVia.OM;

using Generic.Util;

namespace GalneVia.Doc {
	internal class CDocXmlExport {
		public CDocXmlExport() {
		}

		/// <summary>
		/// Always returns true. outDoc receives the header, then av_script, av_file_count and
		/// av_files in that order, each tag followed by a line break, all inside av_doc.
		/// </summary>
		public bool ExportDocument(
			SelvaNex.AceView.Document document,
			CDoc clsDoc, 
			CDocExport clsDocExport, 
			out string outDoc) {

			string t;
			t = "<Product>AceView</Product>\r\n" +
				"<Version>1.2</Version>\r\n";
			
			// The script lines are copied out before clsDocExport.Clear runs, so the clear only
			// happens once their content is captured.
			StringCollection items = clsDocExport.GetMemDocument("");
			// The script starts with a line break and each item gets its own, so items "a" and "b"
			// become "\r\na\r\nb\r\n" inside the tag.
			string script = "\r\n";
			for (int i=0; i < items.Count; i++) {
				script = script + items[i] + "\r\n";
			}
			clsDocExport.Clear();

			t = t + CString.XmlMakeTag("av_script", script) + "\r\n";


			// mem file info
			CCollection memFiles = GetMemFilesForDocument(
				document,
				clsDoc
				);

			// The import side loops over this count to read file_0 up to file_(count-1).
			t = t + CString.XmlMakeTag(
				"av_file_count",
				memFiles.Count.ToString()) + "\r\n";

			string str;

			str = StringifyMemFiles(
				memFiles
				);

			t = t + CString.XmlMakeTag(
				"av_files",
				str) + "\r\n";


			// final output
			outDoc = "<av_doc>\r\n" + t + "</av_doc>";

			return true;
		}

		/// <summary>
		/// Tags are named by position, not by the collection keys, so keys such as "_0_3" and
		/// "_2_1" become file_0 and file_1 and the numbering has no gaps.
		/// </summary>
		private string StringifyMemFiles(CCollection items) {
			int count = items.Count;
			CCollection mf;
			string text = "\r\n";
			string key;
			string fileText;
			string keyPrefix = "file_";
			for (int i=0; i < count; i++) {
				key = keyPrefix + i;
				mf = (CCollection)items.Item(i);
				fileText = StringifyMemFile(mf);
				text = text +
					CString.XmlMakeTag(
						key,
						fileText
					) + "\r\n";
			}
			return text;
		}

		/// <summary>
		/// The page count comes from the Document while the pages come from clsDoc, so both must
		/// list the same pages; each index is passed down and stored as the file's Page.
		/// </summary>
		private CCollection GetMemFilesForDocument(
			SelvaNex.AceView.Document document,
			CDoc clsDoc
			) {
			CCollection c = new CCollection();
			int count = document.PageCount;
			CPage p;
			for (int i=0; i < count; i++) {
				p = clsDoc.GetPage(i);
				AddMemFilesForPage(
					c,
					p,
					i
					);
			}
			return c;
		}

		/// <summary>
		/// Returns false only for a page without objects, otherwise true. Each object is looked up
		/// by name; objects with no data object, with another type, or whose bytes can't be found
		/// are skipped. Keys combine page and object index, so the sixth object on the third page
		/// is stored as "_2_5".
		/// </summary>
		private bool AddMemFilesForPage(
			CCollection items,
			CPage page,
			int nPage
			) {
			CObjectMaster o = page.omObjectList;
			int count = o.Count();
			if (count <= 0) {
				return false;
			}
			string key;
			CObject obj;
			CCollection subItem;
			string itemKey;
			for (int i=0; i < count; i++) {
				key = o.GetObjectName(i);
				obj = (CObject)o.GetObjectKeywordValue(key, CC.SEC_DATA, CC.KEY_OBJECT);
				if (obj != null) {
					if (obj.Type == CObject.FILE || obj.Type == CObject.IMAGE || obj.Type == CObject.META) {
						subItem = GetMemFileForObject(obj, nPage);
						itemKey = "_" + nPage + "_" + i;

						if (subItem != null) {
							items.Add(itemKey, subItem);
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// The path is the FileName value in obj.Data. When a file exists there, its bytes are read
		/// from disk and a failed read gives null; otherwise the bytes come from the object's
		/// in-memory Buffer property. Null is returned when neither source gives bytes, and the
		/// caller then leaves the object out.
		/// </summary>
		private CCollection GetMemFileForObject(CObject obj, int nPage) {
			byte[] pBuffer = null;

			string path = CString.GetKeyValue(obj.Data, CC.FileName);
			if (CIO.FileExists(path)) {
				if (!CIO.LoadDataBuffer(path, out pBuffer)) {
					return null;
				}
			}
			else { // load from memory
				if (obj.MemPropertyExists(CC.Buffer)) {
					pBuffer = (byte[])obj.GetMemProperty(CC.Buffer);
				}
			}
			if (pBuffer == null) {
				return null;
			}

			return GetMemFile(obj.Name, obj.Type, path, pBuffer, nPage);
		}

		/// <summary>
		/// The six fields are joined with no separator between the tags. string.Concat turns each
		/// stored value into text, and the Buffer bytes are base64-encoded so they can sit inside a
		/// text tag.
		/// </summary>
		private string StringifyMemFile(CCollection item) {
			string str = "";

			string bufferText = CBuffer.BytesToBase64String((byte[])item.Item("Buffer"));
			str = str +
				CString.XmlMakeTag("Name", string.Concat(item.Item("Name"))) +
				CString.XmlMakeTag("Type", string.Concat(item.Item("Type"))) +
				CString.XmlMakeTag("FileName", string.Concat(item.Item("FileName"))) +
				CString.XmlMakeTag("FileSize", string.Concat(item.Item("FileSize"))) +
				CString.XmlMakeTag("Page", string.Concat(item.Item("Page"))) +
				CString.XmlMakeTag("Buffer", bufferText)
				;

			return str;
		}

		// buffer contains file.
		private CCollection GetMemFile(
			string name,
			int type,
			string filename,
			byte[] pBuffer,
			int page) {

			long filesize;

			// FileSize is the length of the bytes actually gathered, for example 1024 for a
			// 1024-byte buffer, whether they came from disk or from memory.
			filesize = pBuffer.Length;
			// StringifyMemFile reads these keys; Type, FileSize and Page are stored as numbers
			// here but come back as strings on import.
			CCollection item = new CCollection();
			item.Add("Name", name);
			item.Add("Type", type);
			item.Add("FileName", filename);
			item.Add("FileSize", filesize);
			item.Add("Page", page);
			item.Add("Buffer", pBuffer);

			return item;
		}


	}
}
