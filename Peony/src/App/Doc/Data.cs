/*
 * Holds the form's field values as a list of pages, each page an array of strings, all in static
 * fields. Setup must run first because every other member reads _dataPages. Values come in three
 * ways: ImportAllPages spreads one flat array across the pages in order, Import overwrites a
 * single page, and ImportDataDoc reads a CSV block per page from a markup document. Export goes
 * the other way and joins all pages into one flat record. _saveRecord is a flat snapshot used by
 * IsRecordDirty, and Setup resets it.
 */
using Generic.Util;
using Generic.Util.Text;
using api.util;

namespace App.Doc {
	public class Data {
		/// <summary>
		/// Flat snapshot last passed to SetSaveRecord; while null, IsRecordDirty reports true.
		/// </summary>
		private static CArray _saveRecord = null;
		/// <summary>
		/// One CArray of strings per page, in page order; null until Setup runs.
		/// </summary>
		private static CArray _dataPages = null;

		/// <summary>
		/// True when every entry is an empty string, so a zero-length record also counts as blank;
		/// each entry is cast to string.
		/// </summary>
		public static bool IsRecordBlank(CArray record) {
			int length = record.Length;
			for (int i=0; i<length; i++) {
				string s = (string)record[i];
				if (s != "") {
					return false;
				}
			}
			return true;
		}

        /// <summary>
        /// Compares position by position against the snapshot, so ["a","b"] against a saved
        /// ["a","c"] returns true at index 1; the loop runs over record's length, so the snapshot
        /// needs at least that many entries.
        /// </summary>
        public static bool IsRecordDirty(CArray record) {
			if (_saveRecord == null) {
				return true;
			}
			int length = record.Length;
			for (int i=0; i<length; i++) {
				string oldS = (string)_saveRecord[i];
				string newS = (string)record[i];
				if (newS != oldS) {
					return true;
				}
			}
			return false;
		}

		public static void SetSaveRecord(CArray record) {
			_saveRecord = record;
		}

        /// <summary>
        /// Sets every field of every page to "" but keeps each page's size.
        /// </summary>
        public static void Clear() {
            // Uses _dataPages.
            CArray dataPages = _dataPages;
            int n = dataPages.Length;
            for (int i=0; i<n; i++) {
                CArray page = (CArray)dataPages[i];
                _ClearPage(page);
            }
		}

        private static void _ClearPage(CArray page) {
            int length = page.Length;
            for (int i=0; i<length; i++) {
                page[i] = "";
            }
        }

		/// <summary>
		/// Builds a new flat record with page 0 first, so pages of 2 and 3 fields give 5 entries;
		/// this is the same layout ImportAllPages reads.
		/// </summary>
		public static CArray Export() {
            // Uses _dataPages.
            CArray dataPages = _dataPages;
			CArray record = new CArray();
            int n = dataPages.Length;
            for (int i=0; i<n; i++) {
                CArray page = (CArray)dataPages[i];
                _ExportPage(page, record);
            }
			return record;
		}

		public static CArray GetDataPages() {
			return _dataPages;
		}

        private static void _ExportPage(CArray page, CArray record) {
            int length = page.Length;
            for (int i=0; i<length; i++) {
                // Prefixing "" turns each value into a string, and a null value becomes "".
                string s = "" + page[i];
                record.Push(s);
            }
        }

		/// <summary>
		/// Sum of all page lengths, which equals the length of Export's record and the number of
		/// items ImportAllPages consumes.
		/// </summary>
		public static int GetTotalFieldCount() {
			// Uses _dataPages.
			CArray dataPages = _dataPages;
			int sum = 0;
            int n = dataPages.Length;
            for (int i=0; i<n; i++) {
                CArray page = (CArray)dataPages[i];
                sum = sum + page.Length;
            }
			return sum;
		}

		/// <summary>
		/// index is the running offset into items: with page sizes 2 and 3, page 0 takes
		/// items[0..1] and page 1 takes items[2..4], so items needs at least GetTotalFieldCount
		/// entries.
		/// </summary>
		public static void ImportAllPages(string[] items) {
			// Uses _dataPages.
            CArray dataPages = _dataPages;
			int index = 0;

            // iterate over all pages
            int n = dataPages.Length;
            for (int i=0; i<n; i++) {
                CArray page = (CArray)dataPages[i];
                _ClearPage(page);
                _ImportForPage(page, index, items);
                index = index + page.Length;
            }
		}

		private static void _ImportForPage(CArray page, int startIndex, string[] items) {
			// page should be blank before call this
            int length = page.Length;
            for (int i=0; i<length; i++) {
                page[i] = items[startIndex + i];
            }
		}

		/// <summary>
		/// Copies record into the page at pageIndex through array_transfer, keeping the page's
		/// length.
		/// </summary>
		public static void Import(int pageIndex, CArray record) {
            // Uses _dataPages.
            CArray dataPages = _dataPages;
			CArray page = (CArray)dataPages[pageIndex];
			array_transfer(page, record);
		}

		/// <summary>
		/// For page k, reads the element named "page_k" from dataDoc and parses it as CSV; when
		/// there are no rows the page stays cleared.
		/// </summary>
		public static void ImportDataDoc(string dataDoc) {
			// Uses _dataPages.
            CArray dataPages = _dataPages;
            int n = dataPages.Length;
            for (int pageIndex=0; pageIndex<n; pageIndex++) {
                CArray page = (CArray)dataPages[pageIndex];
                _ClearPage(page);

				string pageN = "page_" + pageIndex;
				string pageData = CString.XmlGet(dataDoc, pageN);
				CArray records = CCsv.Parse(pageData);

				if (records != null && records.Length > 0) {
					// page1 records has multiple records; use the first one
					CArray record = (CArray)records[0];
					_ImportDataDocForPage(page, record);
				}
            }
		}

        private static void _ImportDataDocForPage(CArray page, CArray items) {
            int length = page.Length;
            for (int i=0; i<length; i++) {
                // The first CSV row must have at least page.Length entries.
                page[i] = _RemoveDQ("" + items[i]); // DQ = double quote "..."
            }
        }

		/// <summary>
		/// Strips one leading and one trailing quote only when both are present: "\"abc\"" becomes
		/// abc, while "\"abc" is returned unchanged.
		/// </summary>
		private static string _RemoveDQ(string data) {
			if (CString.StartWith(data, "\"") && CString.EndWith(data, "\"")) {
				data = CString.ChopLeft(data, 1);
				data = CString.ChopRight(data, 1);
			}
			return data;
		}

		/// <summary>
		/// Each count is unboxed as an int and becomes a blank page, so [2,3] gives ["",""] and
		/// ["","",""]; it also drops the snapshot, so the next IsRecordDirty call returns true.
		/// </summary>
		public static void Setup(CArray pageFieldCounts) {
			_saveRecord = null;

			CArray dataPages = new CArray();
            int n = pageFieldCounts.Length;
            for (int i=0; i<n; i++) {
                int itemCount = (int)pageFieldCounts[i];
				CArray pageData = array_createBlank(itemCount);
				dataPages.Push(pageData);
            }
			_dataPages = dataPages;
		}

		/// <summary>
		/// Returns the page array itself, so callers such as Grid.Export that write into it change
		/// Data directly.
		/// </summary>
		public static CArray GetPageRecord(int pageIndex) {
			return (CArray)_dataPages[pageIndex];
		}

		/// <summary>
		/// Loops over the page's length and stores each record entry as a string.
		/// </summary>
		private static void array_transfer(CArray page, CArray record) {
			// records can be shorter than data
			int n = page.Length;
			for (int i=0; i<n; i++) {
				page[i] = "" + record[i];
			}
		}

		/// <summary>
		/// Returns itemCount empty strings; a count of zero or less gives an empty page.
		/// </summary>
		private static CArray array_createBlank(int itemCount) {
			CArray record = new CArray();
			for (int i = 0; i < itemCount; i++) {
			    record.Push("");
			}
			return record;
		} 
	}
}
