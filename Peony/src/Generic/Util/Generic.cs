/*
 * Static helpers in four classes. CIO reads, writes, copies and deletes files and folders, and
 * opens embedded resources. CJson turns a flat key–value CCollection into braced text and scans
 * such text back into one. Collection wraps an ArrayList, and CString does the string slicing,
 * splitting, converting, quoting and tag editing. CIO and CJson rely on CString's first-match
 * token helpers (GetPartBefore, GetPartAfter, Contains, StartWith), so every parse here moves left
 * to right on the first occurrence of each delimiter. Most CIO methods report failure as false, ""
 * or null and discard the exception message. No state is shared between calls.
 */
using System;
using System.IO;
using System.Collections;
namespace Generic.Util {
    using Generic.Util;
	public class CIO {
		/// <summary>
		/// Backslash separator: _ToPrettyDir converts to it, MakeFullDir splits on it and
		/// RemoveFullDir counts it.
		/// </summary>
		private const string SEP_Dir = "\\";
		/// <summary>
		/// Only file names, not full paths, are collected, and only from the folder itself, not its
		/// subfolders. Nothing here catches errors from DirectoryInfo.GetFiles, so they reach the
		/// caller; when the method does return, the result is always true.
		/// </summary>
		public static bool GetFilesInFolder(string folder, string filter, out Collection outCol) {
			Collection c = new Collection();
			DirectoryInfo d = new DirectoryInfo(folder);
			FileInfo[] infos = d.GetFiles(filter);
			foreach(FileInfo f1 in infos) {
				c.Add(f1.Name);
			}
			outCol = c;
			return true;
		}
		/// <summary>
		/// False covers both a missing file and a failed delete, so the result alone can't tell
		/// "nothing to delete" from failure.
		/// </summary>
		public static bool DeleteFile(string filename) {
			if (File.Exists(filename)) {
				try {
					File.Delete(filename);
					return true;
				} catch(Exception e) {
				    string sErr = e.Message;
					return false;
				}
			} else
				return false;
		}

		public static bool CopyFile(string srcfile, string destfile) {
			if (File.Exists(srcfile)) {
				// File.Copy with the overwrite flag replaces the target only once the source is
				// open, so a failed copy keeps the target and returns false. A copy onto the source
				// itself, which would empty it, returns false too.
				try {
					if (Path.GetFullPath(srcfile) == Path.GetFullPath(destfile))
						return false;
					File.Copy(srcfile, destfile, true);
					return true;
				} catch(Exception e) {
				    string sErr = e.Message;
					return false;
				}
			} else
				return false;
		}

		/// <summary>
		/// Each item is written with WriteLine(object), one per line with a line break after each.
		/// Nothing is caught, so I/O errors reach the caller.
		/// </summary>
		public static bool WriteCollection(string filename, Collection c) {
			if (File.Exists(filename)) {
				File.Delete(filename);
			}
			StreamWriter w = File.CreateText(filename);
			for (int i = 0; i < c.Count; ++i)
			{
				w.WriteLine(c.Item(i));
			}
			w.Close();
			return true;
		}
		/// <summary>
		/// Lines are appended to v without clearing it first; false is returned only when the file
		/// is missing.
		/// </summary>
		static private bool ReadToCollection(string filename, Collection v) {
			if (!(File.Exists(filename)))
				return false;
			StreamReader r = File.OpenText(filename);
			while (!(r.Peek() == -1)) {
				v.Add(r.ReadLine());
			}
			r.Close();
			return true;
		}

		/// <summary>
		/// A missing file and an empty file both give an empty Collection.
		/// </summary>
		public static Collection LoadDataToCollection(string filename) {
			Collection c = new Collection();
			ReadToCollection(filename, c);
			return c;
		}

		/// <summary>
		/// Writes data exactly as given, with no line break added, unlike WriteText(string,
		/// string).
		/// </summary>
		public static bool WriteData(string filename, string data) {
			try {
				if (File.Exists(filename)) {
					File.Delete(filename);
				}
				StreamWriter w = File.CreateText(filename);
				w.Write(data);
				w.Close();
				return true;
			} catch(Exception e) {
					string sErr = e.Message;
				return false;
			}
		}

		/// <summary>
		/// File.AppendText creates the file when it is missing; errors are swallowed and reported as
		/// false.
		/// </summary>
		public static bool AppendData(string filename, string data) {
			try {
				using (StreamWriter w = File.AppendText(filename)) {
					w.Write(data);
					w.Flush();
				}
				return true;
			} catch(Exception e) {
						string sErr = e.Message;
				return false;
			}
		}

		public static bool FileExists(string filename) {
			try {
				bool bo = File.Exists(filename);
				return bo;
			} catch(Exception e) {
						string sErr = e.Message;
				return true;
			}
		}
		/// <summary>
		/// Length is in bytes; for a missing file, FileInfo.Length throws FileNotFoundException.
		/// </summary>
		public static long FileSize(string filename) {
			FileInfo fileInfo = new FileInfo(filename);
			return fileInfo.Length;
		}
		static public string LoadData(string filename) {
			// Only paths that IsFilePath accepts (containing a backslash or "//") are read; a bare
			// name such as "a.txt" gives "" even when the file exists.
			if (!(IsFilePath(filename)))
				return "";
			Stream stream = GetFileStream(filename);
			if (stream == null)
				return "";
			return GetStringFromStream(stream);
		}
 
		/// <summary>
		/// Unlike LoadData, there is no path-shape check here, so a bare relative name is read from
		/// the current directory.
		/// </summary>
		static public string LoadText(string filename) {
			if (!(File.Exists(filename)))
				return "";
			try {
				StreamReader r = File.OpenText(filename);
				string s = r.ReadToEnd();
				r.Close();
				return s;
			} catch(Exception e) {
						string sErr = e.Message;
				return "";
			}
		}

		/// <summary>
		/// Reads from the stream's current position in a single Read call sized by Length, so the
		/// stream must report a Length. Null is returned when Read delivers fewer bytes than
		/// Length. The stream is left open for the caller.
		/// </summary>
		static public byte[] GetStreamBuffer(Stream stream) {
			if (stream == null) {
				return null;
			}
			int len = (int) stream.Length;
			byte[] buffer = new byte[len];
			int read = stream.Read(buffer, 0, len);
			if (read == len) {
				return buffer;
			}
			return null;
		}

		static public bool LoadDataBuffer(string filename, out byte[] outBuffer) {
			// Set first so that outBuffer is defined on every false path.
			outBuffer = null;
			if (!(File.Exists(filename)))
				return false;
			try {
				FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
				BinaryReader br = new BinaryReader(fs);
				int len = (int) fs.Length;
				outBuffer = br.ReadBytes(len);
				br.Close();
				fs.Close();
				return outBuffer != null;
			} catch(Exception e) {
						string sErr = e.Message;
				return false;
			}
		}
 
		static public bool WriteDataBuffer(string filename, byte[] buffer) {
			try {
				if (File.Exists(filename)) {
					File.Delete(filename);
				}
 
				FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
				BinaryWriter bw = new BinaryWriter(fs);
				// BinaryWriter.Write(byte[]) writes only the raw bytes, with no length prefix, so
				// LoadDataBuffer reads back the same array; a null buffer throws and gives false.
				bw.Write(buffer);
				bw.Close();
				fs.Close();
 
				return true;
			} catch(Exception e) {
						string sErr = e.Message;
				return false;
			}
		}
		public static bool DirExists(string dirname) {
			return Directory.Exists(dirname);
		}
 
		/// <summary>
		/// Directory.CreateDirectory also creates missing parents. Errors are swallowed and the
		/// result comes from checking again, so true means the folder is now present.
		/// </summary>
		public static bool MakeDir(string dirname) {
			if (Directory.Exists(dirname))
				return true;
			try {
				Directory.CreateDirectory(dirname);
			} catch {
 
            }
			return Directory.Exists(dirname);
		}
		/// <summary>
		/// Directory.Delete without the recursive flag fails on a non-empty folder; that shows up
		/// as false because the folder still exists. A folder that is already missing counts as
		/// success.
		/// </summary>
		public static bool RemoveDir(string dirname) {
			if (!(Directory.Exists(dirname)))
				return true;
			try {
				Directory.Delete(dirname);
			} catch {
 
            }
			return !(Directory.Exists(dirname));
		}
		/// <summary>
		/// Turns forward slashes into backslashes, e.g. "C:/a/b" becomes "C:\a\b".
		/// </summary>
		private static string _ToPrettyDir(string dirname) {
			if(CString.Contains(dirname, "/")) {
				dirname = CString.Replace(dirname, "/", SEP_Dir);
			}
			return dirname;
		}
		/// <summary>
		/// Builds the path one part at a time. "C:\a\b" splits into "C:", "a", "b", and subDir
		/// grows to "C:" (i = 0, not created), then "C:\a" and "C:\a\b", each passed to MakeDir.
		/// The first failed MakeDir stops the walk with false.
		/// </summary>
		public static bool MakeFullDir(string dirname) {
			dirname = _ToPrettyDir(dirname);
			Collection parts = CString.StringToStringCollection(dirname, SEP_Dir);
			string subDir = "";
			for(int i=0, iLen = parts.Count; i < iLen; ++i) {
				subDir += parts.Item(i);
				if(i > 0) {
					if(!MakeDir(subDir)) {
						return false;
					}
				}
				if (i != iLen-1) {
					subDir += SEP_Dir;
				}
			}
			return Directory.Exists(dirname);
		}
		public static bool RemoveFullDir(string dirname) {
			dirname = _ToPrettyDir(dirname);
			// A missing folder counts as removed.
			if(!Directory.Exists(dirname)) {
				return true;
			}else if(CString.GetTokenCount(dirname, SEP_Dir) <= 2) {
				return false;
			} else {
				// Recursive delete; exceptions from Directory.Delete are not caught here.
				Directory.Delete(dirname, true);
 
				return !(Directory.Exists(dirname));
			}
		}
		static public bool WriteText(string filename, System.Collections.Specialized.StringCollection v) {
			if (File.Exists(filename))
				File.Delete(filename);
			try {
				StreamWriter w = File.CreateText(filename);
				for (int i = 0; i < v.Count; i++) {
					w.WriteLine(v[i]);
				}
				w.Close();
				return true;
			} catch(Exception e) {
						string sErr = e.Message;
				return false;
			}
		}

		/// <summary>
		/// WriteLine adds a line break after data, unlike WriteData.
		/// </summary>
		static public bool WriteText(string filename, string data) {
			if (File.Exists(filename))
				File.Delete(filename);
			try {
				StreamWriter w = File.CreateText(filename);
				w.WriteLine(data);
				w.Close();
				return true;
			} catch(Exception e) {
						string sErr = e.Message;
				return false;
			}
		}
		/// <summary>
		/// Lines are appended to v without clearing it; errors from opening the file are not
		/// caught.
		/// </summary>
		static public bool ReadText(string filename, System.Collections.Specialized.StringCollection v) {
			if (!(File.Exists(filename)))
				return false;
			StreamReader r = File.OpenText(filename);
			while (!(r.Peek() == -1)) {
				v.Add(r.ReadLine());
			}
			r.Close();
			return true;
		}
		static public bool ReadText(byte[] buffer, System.Collections.Specialized.StringCollection v) {
			MemoryStream ms = new MemoryStream(buffer);
			// Decodes the bytes as UTF-16 little-endian unless a byte order mark says otherwise.
			StreamReader r = new StreamReader(ms, System.Text.Encoding.Unicode);
			return ReadText(r, v);
		}
		static private bool ReadText(StreamReader r, System.Collections.Specialized.StringCollection v) {
			while (!(r.Peek() == -1)) {
				v.Add(r.ReadLine());
			}
			// Closing the reader also closes the stream under it.
			r.Close();
			return true;
		}
		/// <summary>
		/// Searches the assembly that defines resourceObjectType; resourcePath must be the full
		/// manifest resource name. GetManifestResourceStream returns null for an unknown name.
		/// </summary>
		static public Stream GetResourceStream(Type resourceObjectType, string resourcePath) {
			try {
                Stream returnStream = resourceObjectType.Assembly.GetManifestResourceStream(resourcePath);
				return returnStream;
			} catch(Exception e) {
						string sErr = e.Message;
				return null;
			}
		}

		/// <summary>
		/// The returned stream is opened read-only and stays open; the caller must close it.
		/// </summary>
		static public System.IO.Stream GetFileStream(string filename) {
			if (!(FileExists(filename)))
				return null;
			try {
				System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				return fs;
			} catch(Exception e) {
						string sErr = e.Message;
				return null;
			}
		}
		/// <summary>
		/// Reads from the stream's current position to the end with the StreamReader default
		/// encoding, then closes the reader and with it the stream, so the stream can't be reused
		/// afterwards.
		/// </summary>
		static public string GetStringFromStream(Stream stream) {
			if (stream == null)
				return "";
			try {
				StreamReader r = new StreamReader(stream);
				string s = r.ReadToEnd();
				r.Close();
				return s;
			} catch(Exception e) {
						string sErr = e.Message;
				return "";
			}
		}
		/// <summary>
		/// IsFilePath picks the source: "C:\data\a.txt" is opened as a file, while "App.Res.a.txt"
		/// is looked up as a manifest resource.
		/// </summary>
		static public Stream GetStreamFromResourceOrFile(Type resourceObjectType, string path) {
			if (IsFilePath(path)) {
				return GetFileStream(path);
			} else {
				return GetResourceStream(resourceObjectType, path);
			}

		}

		static public string GetTextFromResourceOrFile(Type resourceObjectType, string path) {
			Stream stream = CIO.GetStreamFromResourceOrFile(resourceObjectType, path);
			if (stream == null)
				return "";
			return GetStringFromStream(stream);
		}

		/// <summary>
		/// A path counts as a file path only when it contains a backslash or "//"; "a/b.txt" gives
		/// false. A null path throws.
		/// </summary>
		static public bool IsFilePath(string path) {
			if (path.IndexOf("\\") >= 0)
				return true;
			if (path.IndexOf("//") >= 0)
				return true;
			return false;
		}
	}
}
namespace Generic.Util {
	using Generic.Util;
/// <summary>
/// Scans by the first occurrence of each delimiter rather than by tracking nesting, so nested
/// arrays and objects come back as raw text values; only a quoted value skips its escaped quotes.
/// </summary>
public class CJson {
    private const string SEP_ITEM = ",";
    private const string SEP_EQ = ":";
    private const string DQ = "\"";
    private const string OBJ_START = "{";
    private const string OBJ_CLOSE = "}";
    private const string ARR_START = "[";
    private const string ARR_CLOSE = "]";
    /// <summary>
    /// Two-character escapes (backslash + backslash, backslash + quote, backslash + r, backslash +
    /// n) that _Stringify writes in place of the raw characters and ParseValue reads back.
    /// </summary>
    private const string BS = "\\";
    private const string BS_ENCODE = @"\\";
    private const string DQ_ENCODE = @"\""";
    private const string CR = "\r";
    private const string CR_ENCODE = @"\r";
    private const string LF = "\n";
    private const string LF_ENCODE = @"\n";

    /// <summary>
    /// StartWith means IndexOf == 0, so text with leading whitespace, or starting with neither "{"
    /// nor "[", gives an empty CCollection.
    /// </summary>
    static public CCollection Parse(string data) {
		if (CString.StartWith(data, OBJ_START)) {
			return ParseObject(data);
		} else if(CString.StartWith(data, ARR_START)) {
			return ParseArray(data);
		} else {
			CCollection objItems = new CCollection();
			return objItems;
		}
	}
	/// <summary>
	/// Each pass takes the text before the first colon as the key and strips its quotes. For
	/// {"a":1,"b":"x"}, the first key chunk is {"a", giving "a"; ParseValue returns "1" and leaves
	/// "b":"x"}; the next pass gives b = x and leaves "}", which has no colon, so the loop ends. An
	/// unquoted key becomes "" through GetPartBetween and is skipped.
	/// </summary>
	static private CCollection ParseObject(string data) {
		CCollection objItems = new CCollection();
		while(CString.Contains(data, SEP_EQ)) {
			string key = CString.GetPartBefore(data, SEP_EQ);
			data  = CString.GetPartAfter(data, SEP_EQ);
			data = CString.Trim(data);

			key = CString.GetPartBetween(key, DQ, DQ);
			string val = ParseValue(data, out data);
			if(key != "") {
				objItems.Add(key, val);
			}
		}
		return objItems;
	}
	/// <summary>
	/// Picks the value form from its first character and returns the rest through outData, with one
	/// following comma removed.
	/// </summary>
	static private string ParseValue(string data, out string outData) {
		string val = "";
		// Quoted value: the text up to the next double quote that no backslash escapes, with
		// the escapes _Stringify writes decoded.
		if(CString.StartWith(data, DQ)) {
			data = CString.GetPartAfter(data, DQ);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			int end = 0;
			for (; end < data.Length && data[end] != '"'; end++) {
				if (data[end] == '\\' && end + 1 < data.Length && "\\\"rn".IndexOf(data[end + 1]) >= 0) {
					end++;
					sb.Append(data[end] == 'r' ? '\r' : data[end] == 'n' ? '\n' : data[end]);
				} else {
					sb.Append(data[end]);
				}
			}
			val = sb.ToString();
			data = (end < data.Length) ? data.Substring(end + 1) : "";
			data = CString.Trim(data);
			if(CString.StartWith(data, SEP_ITEM)) {
				data = CString.GetPartAfter(data, SEP_ITEM);
			}
			outData = data;
		} else if(CString.StartWith(data, ARR_START)) {
			// Array or object value: kept as raw text up to the first closing bracket, so
			// "[1,2],"x":3" gives "[1,2]" and leaves "x":3.
			val = CString.GetPartBefore(data, ARR_CLOSE) + ARR_CLOSE;
			data = CString.GetPartAfter(data, ARR_CLOSE);
			data = CString.Trim(data);
			if(CString.StartWith(data, SEP_ITEM)) {
				data = CString.GetPartAfter(data, SEP_ITEM);
			}
			outData = data;
		} else if(CString.StartWith(data, OBJ_START)) {
			val = CString.GetPartBefore(data, OBJ_CLOSE) + OBJ_CLOSE;
			data = CString.GetPartAfter(data, OBJ_CLOSE);
			data = CString.Trim(data);
			if(CString.StartWith(data, SEP_ITEM)) {
				data = CString.GetPartAfter(data, SEP_ITEM);
			}
			outData = data;
		} else {
			// Bare value such as a number: the text up to the next comma.
			if(CString.Contains(data, SEP_ITEM)) {
				val = CString.GetPartBefore(data, SEP_ITEM);
				outData = CString.GetPartAfter(data, SEP_ITEM);
			} else {
				// Last bare value: "3}" gives "3"; outData becomes "", which ends the loop in
				// ParseObject.
				if(CString.Contains(data, OBJ_CLOSE)) {
					data = CString.GetPartBefore(data, OBJ_CLOSE);
				}
				val = data;
				outData = "";
			}
		}
		return val;
	}
	/// <summary>
	/// Takes the text between the first "[" and the first "]" and stores each {...} chunk as raw
	/// text under keys "0", "1", and so on. [{"a":1},{"b":2}] gives "0" = {"a":1} and "1" =
	/// {"b":2}. Items not in braces are not captured, so [1,2] gives an empty result.
	/// </summary>
	static private CCollection ParseArray(string data) {
		CCollection objItems = new CCollection();
		string temp = CString.GetPartBefore(data, ARR_CLOSE);
		temp = CString.GetPartAfter(temp, ARR_START);
		string chunk;
		string val;
		string key;
		int i = 0;
		while (CString.Contains(temp, OBJ_START)) {
			chunk = CString.GetPartBefore(temp, OBJ_CLOSE);
			temp = CString.GetPartAfter(temp, OBJ_CLOSE);
			chunk = CString.GetPartAfter(chunk, OBJ_START);
			val = OBJ_START + chunk + OBJ_CLOSE;
			key = CString.ToStr(i);
			objItems.Add(key, val);
			i++;
        }
        return objItems;
	}

	static public string Stringify(CCollection items, bool bArray = false) {
		if (bArray) {
			return _ArrayStringify(items);
		} else {
			return _Stringify(items);
		}
	}
	/// <summary>
	/// Each key is quoted. Each value goes through ToStr, has backslashes, quotes, CR and LF
	/// escaped, and is quoted unless IsNumeric accepts it. Key n with value 5 gives "n":5, and an
	/// empty value gives "n":"". An empty collection gives {}.
	/// </summary>
	static private string _Stringify(CCollection items) {
		int n = items.Count;
		string s = "";
		for (int i = 0; i < n; ++i) {
			string key = items.Key(i);
			string data = CString.ToStr(items.Item(key));
			if(CString.Contains(data,BS)) {
				data = CString.Replace(data, BS, BS_ENCODE);
			}
			if(CString.Contains(data,DQ)) {
				data = CString.Replace(data, DQ, DQ_ENCODE);
			}
			if(CString.Contains(data,CR)) {
				data = CString.Replace(data, CR, CR_ENCODE);
			}
			if(CString.Contains(data,LF)) {
				data = CString.Replace(data, LF, LF_ENCODE);
			}
			key = DQ+key+DQ;
			if(!(CString.IsNumeric(data))) {
				data = DQ+data+DQ;
			}
			if(s != "") s += SEP_ITEM;
			s += key + SEP_EQ + data;
		}

		string t = OBJ_START+s+OBJ_CLOSE;
		return t;
	}
	/// <summary>
	/// Items are joined with commas and no quoting, so each must already be object text, such as
	/// _Stringify output, for ParseArray to read the result back. {"a":1} and {"b":2} give
	/// [{"a":1},{"b":2}].
	/// </summary>
	static private string _ArrayStringify(CCollection items) {
		int n = items.Count;
		string s = "";
		for (int i = 0; i < n; ++i) {
			string item = CString.ToStr(items.Item(i));
			if(s != "") s += SEP_ITEM;
			s = s + item;

		}
		string t = ARR_START+s+ARR_CLOSE;
		return t;
	}

}
}
namespace Generic.Util {
    using Generic.Util;
	/// <summary>
	/// Positions are 0-based in insertion order; duplicates and null are kept, as ArrayList allows.
	/// </summary>
	public class Collection {
		private System.Collections.ArrayList m_col;

		public Collection() {
			m_col = new System.Collections.ArrayList();
		}

		public void Add(object val) {
			m_col.Add(val);
		}

		public void Clear() {
			m_col.Clear();
		}

		public int Count {
			get {
 
                return m_col.Count;
			}
		}

		/// <summary>
		/// An index outside 0..Count-1 throws ArgumentOutOfRangeException from the ArrayList.
		/// </summary>
		public object Item(int index) {
			return m_col[index];
		}

		/// <summary>
		/// Copies the collection passed in, not the instance it is called on. The elements
		/// themselves are shared, not copied.
		/// </summary>
		public Collection Clone(Collection c) {
			Collection copy = new Collection();
			for (int i = 0; i < c.Count; ++i) {
				copy.Add(c.Item(i));
			}
			return copy;
		}
	}
}


namespace Generic.Util {
	/// <summary>
	/// Stateless string helpers. Search-based methods use the first occurrence of a token, and a
	/// missing token usually gives "" rather than an error; a null data string throws.
	/// </summary>
	public class CString {
		// ======================================
		// String functions: start here
		private const int VAL_Zero = 0;
		private const string VAL_true = "true";
		private const string VAL_false = "false";

		static public bool IsSQ(string data) {
			// Needs at least two characters, so a lone "'" gives false while "''" gives true.
			if(Len(data) < 2) return false;
			return ((Left(data, 1) == "'") && (Right(data, 1) == "'"));
		}
		/// <summary>
		/// Replaces every occurrence of s1 in s with s2
		/// </summary>
		/// <param name="s">The string.</param>
		/// <param name="s1">The text to find.</param>
		/// <param name="s2">The replacement text.</param>
		/// <returns></returns>
		public static string ReplaceString(string s, string s1, string s2) {
			// StringBuilder.Replace replaces every occurrence; an empty s1 throws
			// ArgumentException.
			System.Text.StringBuilder str = new System.Text.StringBuilder(s);
			str.Replace(s1, s2);
			return str.ToString();
		}
		/// <summary>
		/// Gets the value
		/// </summary>
		/// <param name="attrib"></param>
		/// <param name="prop">The prop.</param>
		/// <param name="token1">The token</param>
		/// <param name="token2">The token2.</param>
		/// <returns></returns>
		static public string GetAttribValue(string attrib, string prop, string token1, string token2) {
			// token1 separates the name from its value and token2 ends the value; GetKeyValue
			// passes its separators in that same order.
			return _GetAttribValue(attrib, prop, token1, token2);
		}
		static public int ToInteger(object val) {
			int defaultValue = VAL_Zero;
			return ToInteger(val, defaultValue);
		}
		static public int ToInteger(object objVal, int defaultVal) {

			try {
				// Goes through ToStr, so null becomes "" and falls to the default; "12" gives 12,
				// while "3.7" or "" gives defaultVal.
				int iValue = System.Convert.ToInt32(ToStr(objVal));
				return iValue;
			} catch(Exception e) {
						string sErr = e.Message;
				return defaultVal;
			}
		}

		static public object CondValue(bool bCond, object val1, object val2) {
			if (bCond)
				return val1;
			else
				return val2;
		}
		static public string[] StringToStringArray(string data, string token) {
			// Appending the token makes the last piece count: "a,b" becomes "a,b,", which has 2
			// tokens, giving ["a","b"]. Empty pieces are kept, so "a,,b" gives 3 items.
			string tempdata = data + token;
			int n = _GetTokenCount(tempdata, token);
			string[] cData = new string[n];

			string strOut;
			string[] carr;
			int i = 0;
			// The i < n bound keeps writes inside the array sized by the count.
			while ((tempdata.IndexOf(token) >= 0) && (i < n)) {
				carr = ParseString1(tempdata, token);
				tempdata = carr[1]; strOut = carr[0];

				cData[i] = strOut;
				++i;
			}
			return cData;
		}
		//RemoveSQ("'abcd'") => abcd
		static public string RemoveSQ(string data) {
			return RemoveQuote(data, "'");
		}
		
		//RemoveDQ("\"abcd\"") => abcd
		static public string RemoveDQ(string data) {
			return RemoveQuote(data, "\"");
		}
		//  RemoveQuote("'abcd'") => "abcd"
		//  RemoveQuote("\"abcd\"") => "abcd"
		//
		static public string RemoveQuote(string strIn, string charToken) {
			if (!(Contains(strIn, charToken)))
				return strIn;
			// Trimming applies only to the check and the result: "  'ab' " gives "ab", and only
			// one pair is removed, so "''ab''" gives "'ab'". On no match the original, untrimmed
			// string comes back.
			string data = Trim(strIn);
			if (Len(data) < 2) {
				return strIn;
			}
			if ((Left(data, 1) == charToken) && (Right(data, 1) == charToken)) {
				data = Right(data, Len(data) - 1);
				data = Left(data, Len(data) - 1);
				return data;
			} else {
				return strIn;
			}
		}

		static public string ToStr(object obj) {
			if (obj == null) {
				return "";
			} else {
				return obj.ToString();
			}
		}


		//SQ("abcd") => 'abcd'
		static public string SQ(string data) {
			// Text already in single quotes is returned unchanged, so SQ never doubles the quotes;
			// DQ always wraps.
			if (IsSQ(data))
				return data;
			return ("'" + data + "'");
		}

		//DQ("abcd") => "abcd"
		static public string DQ(string data) {
			return ("\"" + data + "\"");
		}

		// Returns the left characters of a string.
		static public string Left(string data, int count) {
			if (data.Length == 0)
				return "";
			// A count larger than the length throws from Substring; only the empty string is
			// handled.
			return data.Substring(0, count);
		}

		//Right("abcdf", 2) => "df"
		// Returns the right characters of a string.
		//
		static public string Right(string data, int count) {
			int iLen = data.Length - count;
			// A count larger than the length returns the whole string: Right("ab", 5) gives "ab".
			if (iLen < 0)
				return data;
			return data.Substring(iLen, count);
		}

		/// <summary>
		/// Like Split, but fills a Collection: "a;b" becomes "a;b;", giving "a" and "b".
		/// </summary>
		static public Collection StringToStringCollection(string data, string token) {
			string tempdata;
			Collection cData = new Collection();
			string temp1 = data + token;
			string sRet;
			while (temp1.IndexOf(token) >= 0) {
				sRet = ParseString1(temp1, token, out tempdata);
				temp1 = tempdata;

				cData.Add(sRet);
			}
			return cData;
		}
		/// <summary>
		/// Counts occurrences left to right without overlap: ("aaa", "aa") gives 1.
		/// </summary>
		static public int GetTokenCount(string data, string token) {
			return _GetTokenCount(data, token);
		}

		static public string XmlGet(string data, string tag) {
			string openTag = "<" + tag + ">";
			string closeTag = "</" + tag + ">";
				// Takes the text from the first open tag up to the next close tag; tags with
				// attributes don't match. If the open tag is absent, the search for the close tag
				// starts at the beginning of data.
				return GetPartBetween(data, openTag, closeTag);
		}

		/// <summary>
		/// Replaces the content of the first element, or appends a new element when the open tag is
		/// absent. ("&lt;a&gt;1&lt;/a&gt;&lt;b&gt;2&lt;/b&gt;", "a", "9") gives
		/// "&lt;a&gt;9&lt;/a&gt;&lt;b&gt;2&lt;/b&gt;". sAfter is found at the first close tag in
		/// data, and is "" when that tag is absent.
		/// </summary>
		static public string XmlSet(string data, string tag, string v) {
			string openTag = "<" + tag + ">";
			string closeTag = "</" + tag + ">";
			if (!(Contains(data, openTag))) {
				data = data + openTag + v + closeTag;
				return data;
			}
			string sBefore = GetPartBefore(data, openTag);
			string sAfter = GetPartAfter(data, closeTag);
			string sNew = sBefore + openTag + v + closeTag + sAfter;
			return sNew;
		}
		/// <summary>
		/// Drops the text from the first open tag through the first close tag.
		/// </summary>
		static public string XmlRemove(string data, string tag) {
			string openTag = "<" + tag + ">";
			string closeTag = "</" + tag + ">";
			if (!(Contains(data, openTag))) {
				return data;
			}
			string sBefore = GetPartBefore(data, openTag);
			string sAfter = GetPartAfter(data, closeTag);
			string sNew = sBefore + sAfter;
			return sNew;
		}
		static public bool XmlContains(string data, string tag) {
			string openTag = "<" + tag + ">";
			return (Contains(data, openTag));
		}

		//XmlMakeTag("name", "Fred") => "<name>Fred</name>"
		static public string XmlMakeTag(string tag, string data) {
			string openTag = "<" + tag + ">";
			string closeTag = "</" + tag + ">";
			return openTag + data + closeTag;
		}
        /// <summary>
        /// Puts one separator at the joint when each side carries at most one: Join("a\\", "\\b",
        /// "\\") gives "a\b". An empty path1 becomes the separator alone.
        /// </summary>
        static public string Join(string path1, string path2, string separator)
        {
            string token = separator;
            if (!(EndWith(path1, token)))
            {
                path1 += token;
            }
            if (StartWith(path2, token))
            {
                path2 = GetPartAfter(path2, token);
            }
            string path3 = path1 + path2;
            return path3;

        }

		//Replace("xxyyzz", "yy", "g") => "xxgzz"
		static public string Replace(string s, string s1, string s2) {
			System.Text.StringBuilder str = new System.Text.StringBuilder(s);
			str.Replace(s1, s2);
			return str.ToString();
		}

		//Place the %var% tokens with values.
		static public string ReplacePlace(string data, string k, string v) {
			return Replace(data, "%" + k + "%", v);
		}

		//  ParseString1(str, token, out remain) => the chunk before the token, while remain is set to the rest.
		static private string ParseString1(string str, string token, out string remain) {
			string[] arr;
			arr = ParseString1(str, token);
			remain = arr[1];
			return arr[0];
		}
		/// <summary>
		/// Splits at the first token: ("k=v=w", "=") gives ["k", "v=w"]. When the token is absent
		/// the result is ["", s], which is why GetPartBefore gives "" in that case.
		/// </summary>
		static private string[] ParseString1(string s, string token) {
			string str0, str1;
			str0 = "";
			str1 = s;
			int n = s.IndexOf(token);
			if (n >= 0) {
				if (n > 0)
					str0 = s.Substring(0, n);
				str1 = s.Substring(n + token.Length);
			}
			string[] arr = new string[2] { str0, str1 };
			return arr;
		}

		/// <summary>
		/// Skips past the first token1 (or starts at the beginning when it is absent), then splits
		/// at token2: ("x[a]y", "[", "]") gives ["a", "y"].
		/// </summary>
		static private string[] ParseString(string s, string token1, string token2) {
			string str1;
			string[] arr1 = ParseString1(s, token1);
			str1 = arr1[1];

			string[] arr2 =  ParseString1(str1, token2);
			return arr2;
		}

		static private string ParseString(string str, string token1, string token2, out string remain) {
			string[] arr;
			arr = ParseString(str, token1, token2);
			remain = arr[1];
			return arr[0];
		}

		static private int Len(string data) {
			return data.Length;
		}
		//Split("ab=cd;ef=gh;ij=kl;mn=op", ";");
		//Gives an array of 4 strings "ab=cd", "ef=gh"... etc.
		static public string[] Split(string data, string token) {
			// Appending the token lets the loop take the last piece; "a;;b" gives "a", "", "b".
			string tempdata = data + token;
			int n = _GetTokenCount (tempdata, token);
			string[] cData = new string[n];

			string strOut;
			string[] carr;
			int i = 0;
			while ((tempdata.IndexOf(token) >= 0) && (i < n)) {
				carr = ParseString1(tempdata, token);
				tempdata = carr[1]; 
				strOut = carr[0];

				cData[i] = strOut;
				++i;
			}
			return cData;
		}
		static private int _GetTokenCount(string data, string token) {
			string temp = data;
			string[] arr;
			int n = 0;
			while (temp.IndexOf(token) >= 0) {
				++n;
				arr = ParseString1(temp, token);
				temp = arr[1];
			}
			return n;
		}

		//Mid("", 0, 55) =>""
		//Mid("abcd", 0, 1) =>"a"
		//Mid("abcd", 1, 1) =>"b"
		//Mid("abcd", 1, 2) =>"bc"
		static public string Mid(string data, int index, int len) {
			int iLast = data.Length - 1;
			int iEnd = index + len;
			if (index < 0) {
				index = 0;
			}
			if (iEnd > iLast) {
				return data.Substring(index);
			}
			return data.Substring(index, Math.Max(0, iEnd - index));
		}

		// Returns the left characters of a string.
		static public string GetLeft(string data, int count) {
			if (data.Length == 0)
				return "";
			return data.Substring(0, count);
		}

		//GetRight("abcdf", 2) => "df"
		// Returns the right characters of a string.
		//
		static public string GetRight(string data, int count) {
			int iLen = data.Length - count;
			if (iLen < 0)
				return data;
			return data.Substring(iLen, count);
		}

		/// <summary>
		/// Splits at the last occurrence: ("a-b-c", "-") finds iPos 3, and iLen2 = 5 - 1 - 3 = 1,
		/// giving "a-b" and "c". When the token is absent the result is data and "".
		/// </summary>
		static private string SingleRevSplit(string data, string token, out string outOut2) {
			string strOut1 = "";
			string strOut2 = "";
			int iPos = data.LastIndexOf(token);
			if (iPos >= 0) {
				int iLen1 = iPos;
				int iLen2 = data.Length - token.Length - iLen1;
				strOut1 = GetLeft(data, iLen1);
				strOut2 = GetRight(data, iLen2);
			} else {
				strOut1 = data;
				strOut2 = "";
			}
			outOut2 = strOut2;
			return strOut1;
		}
		//RevGetPartAfter("abc1-abc2", "abc1-")=> "abc2"
		static public string RevGetPartAfter(string data, string token) {
			string strOut1, strOut2;
			strOut1 = SingleRevSplit(data, token, out strOut2);
			return strOut2;
		}
		//RevGetPartBefore("abc1-abc2", "-abc2")=> "abc1"
		static public string RevGetPartBefore(string data, string token) {
			string strOut1, strOut2;
			strOut1 = SingleRevSplit(data, token, out strOut2);
			return strOut1;
		}
		static public bool Contains(string data, string token) {
			// An empty token always matches, since IndexOf("") is 0.
			return data.IndexOf(token) >= 0;
		}
		static public bool StartWith(string data, string token) {
			return data.IndexOf(token) == 0;
		}
		static public bool EndWith(string data, string token) {
			// Only the last occurrence matters: ("a.txt", ".txt") finds 1, which equals 5 - 4, so
			// the result is true.
			long iPos = data.LastIndexOf(token);
			if (iPos < 0)
				return false;
			return iPos == (data.Length - token.Length);
		}
		static public string GetPartBefore(string data, string token) {
			string after;
			return ParseString1(data, token, out after);
		}

		static public string GetPartBetween(string data, string token1, string token2) {
			string before, after;
			before = ParseString(data, token1, token2, out after);
			return before;
		}

		/// <summary>
		/// Text after the first occurrence of the token, or "" when it is absent.
		/// </summary>
		static public string GetPartAfter(string data, string token) {
			string after;
			after = data;
			if (Contains(after, token))
				ParseString1(after, token, out after);
			else
				after = "";
			return after;
		}
		//Examples:
		//ChopLeft("abcde", 1)=>"bcde"
		//ChopLeft("abcde", 0)=>"abcde"
		//ChopLeft("abcde", 20)=>"abcde"
		//ChopRight("abcde", 2)=>"abc"
		//ChopRight("abcde", 20)=>"abcde"

		static public string ChopLeft(string data, int length) {
			// A length at or above data's length returns data unchanged: ChopLeft("abc", 3) gives
			// "abc".
			int iLen = data.Length - length;
			if (iLen > 0)
				return GetRight(data, iLen);
			return data;
		}
		static public string ChopRight(string data, int length) {
			int iLen = Len(data) - length;
			if (iLen > 0)
				return GetLeft(data, iLen);
			return data;
		}

		// ToString("") => ""
		// ToString("abc") => "abc"
		// ToString(null) => ""
		static public string ToString(object obj) {
			// Unlike ToStr, an exception thrown by the object's own ToString is caught and gives
			// "".
			if (obj == null) {
				return "";
			} else {
				try {
					string sData = obj.ToString();
					return sData;
				} catch(Exception e) {
						string sErr = e.Message;
					return "";
				}
			}
		}
		// Try to convert a string to a Long, return defaultVal if failure happens.
		//ToLong("20") => 20
 		//ToLong("xxx") => 0
		static public long ToLong(string strValue) {
			long defaultValue = 0;
			return ToLong(strValue, defaultValue);
		}

		//ToLong("20", 0) => 20
 		//ToLong("xxx", 0) => 0
		static private long ToLong(string strValue, long defaultVal) {
			try {
				long lValue = System.Convert.ToInt64(strValue);
				return lValue;
			} catch(Exception e) {
						string sErr = e.Message;
				return defaultVal;
			}
		}

		//ToInt(0) => 0
		//ToInt("") => 0
		//ToInt("0") => 0
		//ToInt(255) => 255
		//ToInt("255") => 255
		//ToInt("xxx") => 0
		//ToInt(3.7) => 0
		//ToInt("3.7") => 0   
		static public int ToInt(object val) {
			int defaultValue;

			defaultValue = 0;
			return ToInt(val, defaultValue);
		}

		//ToInt(0, 255) => 0
		//ToInt("", 255) => 255
		//ToInt("0", 255) => 0
		//ToInt(255, 255) => 255
		//ToInt("255", 255) => 255
		//ToInt("xxx", 255) => 255
		//ToInt(3.7, 255) => 255
		static private int ToInt(object objVal, int defaultVal) {
			// Goes through ToString, so the number 3.7 becomes "3.7", which Convert.ToInt32
			// rejects, giving the default.
			try {
				int iValue;
				string strData;

				strData = ToString(objVal);
				iValue = System.Convert.ToInt32(strData);
				return iValue;
			} catch(Exception e) {
						string sErr = e.Message;
				return defaultVal;
			}
		}
		//
		//  ToFloat("2.3") => 2.3
		//  ToFloat("-7") => -7
		//  ToFloat("xxx") => 0
		//
		static public double ToFloat(string strValue) {
			double defaultValue = 0;
			return ToFloat(strValue, (float)defaultValue);
		}
 
		private static float ToFloat(string strValue, float defaultVal) {
			try {
				float fValue = (float)System.Convert.ToDouble(strValue);
				return fValue;
			} catch(Exception e) {
						string sErr = e.Message;
				return defaultVal;
			}
		}
		//
		//  ToDouble("2.3") => 2.3
		//  ToDouble("-7") => -7
		//  ToDouble("xxx") => 0
		//
		static public double ToDouble(string strValue) {
			double defaultValue = 0d;
			return ToDouble(strValue, defaultValue);
		}

		private static double ToDouble(string strValue, double defaultVal) {
			try {
				double fValue = System.Convert.ToDouble(strValue);
				return fValue;
			} catch(Exception e) {
						string sErr = e.Message;
				return defaultVal;
			}
		}

		//   false for null, "", "0", "false"
		//   true for "1", "true"
		//  anything else is passed to Convert.ToBoolean
		static public bool ToBool(string data) {
			if (data == null)
				return false;
			else if (data == "")
				return false;
			else if (data == "0")
				return false;
			else if (data == "1")
				return true;

			// Compared after lowering the case, so "TRUE" gives true. Any other text goes to
			// Convert.ToBoolean, and its FormatException is not caught here.
			data = data.ToLower();
			if (data == VAL_true) 
				return true;
			else if (data == VAL_false) 
				return false;

			return System.Convert.ToBoolean(data);
		}

		static public int ToBoolInt(bool bValue){
			int i = bValue ? 1:0;
			return i;
		}

		static public bool IsNumeric(object obj) {
			string strVal = ToString(obj);
			try {
				// Text without a dot must fit an Int32: "3000000000" gives false, "1.5" gives true
				// and "" gives false. _Stringify uses this to decide whether to quote a value.
				if (Contains(strVal, ".")) {
					double f = System.Convert.ToDouble(strVal);
				} else {
					int i = System.Convert.ToInt32(strVal);
				}
				return true;
			} catch(Exception e) {
						string sErr = e.Message;
				return false;
			}
		}

		/// <summary>
		/// True for null, DBNull.Value and "" only; " " and 0 give false.
		/// </summary>
		static public bool IsEmpty(object obj) {
			if (obj == null) {
				return true;
			}else if (obj == DBNull.Value) {
				return true;
			}

			if (typeof(string) == obj.GetType()) {
				var s = String.Concat(obj);
				if (s == "") {
					return true;
				}
			}
			return false;
		}

		//IsString("abc") => TRUE
		//IsString(4) => FALSE
		//IsString(ObjectHandle) => FALSE
		//IsString(Date) => FALSE
		static public bool IsString(object obj) {
			if (obj == null) {
				return false;
			} else if (typeof(string) == obj.GetType()) {
				return true;
			} else
				return false;
		}

		//Trim(" ab ") =>"ab"
		static public string Trim(string data) {
			// A null string throws.
			return data.Trim();
		}

		/// <summary>
		/// Gets the key value.
		/// </summary>
		/// <param name="attrib">A string containing key value attributes</param>
		/// <param name="key">The key for the item you want.</param>
		/// <param name="sepItem">Separator for item</param>
		/// <param name="sepValue">Separator for key value</param>
		/// <returns></returns>
		static public string GetKeyValue(string attrib, string key, string sepItem=";", string sepValue="=") {
			// ("a=1;b=2", "b") gives "2".
			return _GetAttribValue(attrib, key, sepValue, sepItem);
		}
		/// <summary>
		/// Gets the value
		/// </summary>
		/// <param name="attrib"></param>
		/// <param name="prop">The prop.</param>
		/// <param name="token1">The token</param>
		/// <param name="token2">The token2.</param>
		/// <returns></returns>
		static private string _GetAttribValue(string attrib, string prop, string token1, string token2) {
			string s = "";
			if (attrib.Length == 0)
				return s;

			// Appending token2 makes the last value end with a separator, so its value can be cut
			// out; prepending it makes the first key follow one.
			string temp = token2 + attrib + token2;
			string sTemp = "";

			if (temp.IndexOf(prop) < 0)
				return s;

			string[] arr;
			// Each hit on prop counts only when the trimmed text before it ends with token2 and the
			// trimmed text after it starts with token1. For "a=b1;b=2" and prop "b", the hit inside
			// "b1" is followed by "1;...", and for "ab=1;b=2" the hit inside "ab" follows "a", so
			// the loop moves on to "b=2;" and breaks there.
			while (temp.IndexOf(prop) >= 0) {
				arr = ParseString1(temp, prop);
				string before = arr[0].TrimEnd();
				temp = arr[1];
				temp = temp.Trim();
				if (temp.Length > token1.Length && before.EndsWith(token2)) {
					sTemp = temp.Substring(0, token1.Length);
					if (sTemp.CompareTo(token1) == 0) {
						break;
					}
				}

				if (temp.IndexOf(prop) < 0)
					return s;
			}
			// The value runs from token1 to the next token2: "=2;" gives "2".
			arr = ParseString(temp, token1, token2);
			s = arr[0];

			// A value in double quotes is cut to the text between the first two quotes: name="x y"
			// gives x y.
			if (s.IndexOf("\"") >= 0) {
				arr = ParseString(s, "\"", "\"");
				s = arr[0];
			}
			return s.Trim(); 
		}
	}
}
