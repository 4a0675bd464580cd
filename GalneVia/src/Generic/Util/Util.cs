/*
 * Helper classes for a Windows Forms program: application environment access, 2D geometry on
 * coordinate arrays, an ordered key/value collection, lenient string-to-number conversion, file
 * and directory I/O, a plain object list, and string tokenizing. Most string splitting rests on
 * CString.ParseString1, which cuts a string at the first occurrence of a token. The list,
 * key/value and XML-tag helpers, and CIO's directory walking, all build on that cut. CCad parses
 * numbers through CConv, and CIO returns file lines in the Collection list. Many conversion and
 * I/O methods catch exceptions and return 0, an empty string, null or false instead of throwing,
 * so callers must check those results rather than rely on exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;

namespace Generic.Util
{
    class CApp
    {
        /// <summary>
        /// Returns the current application domain's base directory, the folder the runtime probes
        /// for assemblies.
        /// </summary>
        internal static string Path
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// Width in pixels of the primary screen only; other monitors are not considered.
        /// </summary>
        internal static int ScreenWidth
        {
            get
            {
                return Screen.PrimaryScreen.Bounds.Width;
            }
        }

        /// <summary>
        /// Shows a modal message box, so the calling thread blocks until the user dismisses it.
        /// </summary>
        internal static void MsgBox(string text, string caption)
        {
            MessageBox.Show(text, caption);
        }

    }

    class CCad
    {

        #region

        /// <summary>
        /// Each entry goes through CConv.StringToDouble, so unparsable entries become 0 instead of
        /// failing the whole array; parsing follows the current culture. For example, {"1.5", "x"}
        /// gives {1.5, 0} where '.' is the decimal separator. An empty input array returns null,
        /// not an empty array.
        /// </summary>
        internal double[] StringArrayToDoubleArray(string[] strArray)
        {
            int n = strArray.Length;
            if(n == 0) return null;
            double[] dblArray = new double[n];
            for(int i=0;i<n;i++) {
                dblArray[i] = CConv.StringToDouble(strArray[i], 0);
            }
            return dblArray;
        }

        /// <summary>
        /// Same as the double version but narrowed to float; bad entries become 0F and an empty
        /// input returns null.
        /// </summary>
        internal float[] StringArrayToFloatArray(string[] strArray)
        {
            int n = strArray.Length;
            if(n == 0) return null;
            float[] floatArray = new float[n];
            for(int i=0;i<n;i++) {
                floatArray[i] = CConv.StringToFloat(strArray[i], 0F);
            }
            return floatArray;
        }

        /// <summary>
        /// Convert.ToInt32 on a string accepts only whole numbers, so "2.5" fails and becomes 0,
        /// while "-7" gives -7; an empty input returns null.
        /// </summary>
        internal int[] StringArrayToIntArray(string[] strArray)
        {
            int n = strArray.Length;
            if(n == 0) return null;

            int[] intArray = new int[n];
            for(int i=0;i<n;i++) {
                intArray[i] = CConv.StringToInteger(strArray[i], 0);
            }
            return intArray;
        }

        /// <summary>
        /// Scans the first npoints entries of parallel x and y arrays and returns {xmin, ymin,
        /// xmax, ymax}. The extremes are seeded from index 0, so both arrays need at least one
        /// element even when npoints is 0. Example: xp {3,1,4}, yp {2,7,0} gives {1,0,4,7}.
        /// </summary>
        internal double[] GetBoundingRect(double[] xp, double[] yp, int npoints)
        {
            double xmin = xp[0];
            double ymin = yp[0];
            double xmax = xp[0];
            double ymax = yp[0];

            for(int i=0;i<npoints;i++) {
                if(xp[i] < xmin) xmin = xp[i];
                if(yp[i] < ymin) ymin = yp[i];
                if(xp[i] > xmax) xmax = xp[i];
                if(yp[i] > ymax) ymax = yp[i];
            }
            return (new double[] {xmin, ymin, xmax, ymax});
        }

        /// <summary>
        /// Bounding box of an interleaved array x0,y0,x1,y1,...; fewer than three values returns
        /// null, so a single point has no box. Because n = Length/2 rounds down, an odd trailing
        /// value is ignored: {0,5, 2,-1, 9} gives n = 2 and {0,-1,2,5}.
        /// </summary>
        internal double[] GetBoundingRect(double[] p)
        {
            if(p.Length < 3) return null;
            int n = p.Length / 2;
            if(2 * n > p.Length) return null;

            if(n == 0) return null;
            double xmin = p[0];
            double ymin = p[1];
            double xmax = p[0];
            double ymax = p[1];

            for(int i=0;i<n;i++) {
                double x = p[2 * i];
                double y = p[2 * i + 1];
                if(x < xmin) xmin = x;
                if(y < ymin) ymin = y;
                if(x > xmax) xmax = x;
                if(y > ymax) ymax = y;
            }
            return (new double[] {xmin, ymin, xmax, ymax});
        }

        /// <summary>
        /// Transforms each interleaved point in place through TransformPoint and returns the same
        /// array, so the caller's array is changed. A null input or fewer than two values returns
        /// null, and an odd trailing value is left untouched.
        /// </summary>
        internal double[] TransformPolygonArrayToArray(
            double[] p, double currentX, double currentY,
            double objectScaleX, double objectScaleY, double objectRotation,
            double objectTranslationX, double objectTranslationY, string token)
        {
            if(p == null) return null;
            int n = p.Length/2;
            if(n == 0) return null;

            for(int i=0;i<n;i++) {
                double[] tr = TransformPoint(
                    p[2*i], p[2*i+1],
                    currentX, currentY,
                    objectScaleX, objectScaleY, objectRotation,
                    objectTranslationX, objectTranslationY);
                p[2*i] = tr[0];
                p[2*i+1] = tr[1];
            }

            return p;
        }

        /// <summary>
        /// Scales the point about the origin, rotates it by objectRotation degrees about (currentX,
        /// currentY) when the rotation is nonzero, then adds the translation. Angles use y pointing
        /// down, as on screen, so positive degrees turn counterclockwise on screen. Example: (2,0),
        /// scale 1, centre (0,0), 90 degrees, translation (10,10) gives about (10,8).
        /// </summary>
        internal double[] TransformPoint(
            double x1, double y1,
            double currentX, double currentY,
            double objectScaleX, double objectScaleY, double objectRotation,
            double objectTranslationX, double objectTranslationY)
        {
            double x, y, theta;

            double kx = objectScaleX*x1;
            double ky = objectScaleY*y1;
            // The rotation centre matters only on this path; with zero rotation, currentX and
            // currentY are ignored.
            if(objectRotation != 0) {
                // Apply rotation if exists.
                x = kx - currentX;
                y = ky - currentY;
                double sx = x, sy = y;
                if(sx < 0) sx = -sx;
                if(sy < 0) sy = -sy;
                double r = Math.Sqrt(x*x+y*y);
                // A horizontal offset under 1e-6 counts as vertical, because Atan(sy/sx) would
                // divide by a near-zero value; y > 0 (downward on screen) maps to -90 degrees.
                if(sx < 0.000001) {
                    if(y > 0) theta = -Math.PI/2;
                    else theta = Math.PI/2;
                }
                else {
                    // Atan gives the reference angle in [0, pi/2] from absolute values, and the
                    // quadrant tests below turn it into the angle of (x, -y), the y-up angle.
                    theta = Math.Atan(sy/sx);
                    if(x >= 0 && y <=0) {
                        // Quaderant 4. No need to do anything.
                    }
                    else if(x <= 0 && y <= 0) {
                        // Quaderant 3.
                        theta = Math.PI - theta;
                    }
                    else if(x <= 0 && y >= 0) {
                        // Quaderant 2.
                        theta = Math.PI + theta;
                    }
                    else if(x >= 0 && y >= 0) {
                        // Quaderant 1.
                        theta = -theta;
                    }
                }
                // The rotation is converted from degrees to radians and added to the point's
                // current angle.
                theta = theta + Math.PI*objectRotation/180;
                double rx = r*Math.Cos(theta);
                // Sine is negated to convert back to downward y. For a relative point (1,0)
                // rotated 90 degrees: theta = pi/2, rx is about 0, ry = -1.
                double ry = -r*Math.Sin(theta);
                // Then add objectTranslation.
                x = objectTranslationX + currentX + rx;
                y = objectTranslationY + currentY + ry;
            }
            else {
                // Without rotation the result is just the scaled point plus the translation.
                x = objectTranslationX + kx;
                y = objectTranslationY + ky;
            }
            return new double[] {x, y};
        }

        /// <summary>
        /// Direction from (x1,y1) to (x2,y2) in degrees, using the same y-down convention as
        /// TransformPoint. Results lie in [-90, 270]. For example, (0,0) to (1,-1) gives 45, (0,0)
        /// to (-1,1) gives 225, and identical points give 90.
        /// </summary>
        internal double GetLineAngle(double x1, double y1, 
            double x2, double y2)
        {
            double theta = 0;

            double x, y;
            x = x2 - x1;
            y = y2 - y1;
            double sx = x, sy = y;
            if(sx < 0) sx = -sx;
            if(sy < 0) sy = -sy;
            if(sx < 0.000001) {
                if(y > 0) theta = -Math.PI/2;
                else theta = Math.PI/2;
            }
            else {
                theta = Math.Atan(sy/sx);
                if(x >= 0 && y <=0) {
                    // Quaderant 4. No need to do anything.
                }
                else if(x <= 0 && y <= 0) {
                    // Quaderant 3.
                    theta = Math.PI - theta;
                }
                else if(x <= 0 && y >= 0) {
                    // Quaderant 2.
                    theta = Math.PI + theta;
                }
                else if(x >= 0 && y >= 0) {
                    // Quaderant 1.
                    theta = -theta;
                }
            }

            theta = 180*theta/Math.PI;
            return theta;
        }

        /// <summary>
        /// All four edges are inclusive, and (x1,y1) must be the minimum corner; with x1 &gt; x2 or
        /// y1 &gt; y2 no point can match.
        /// </summary>
        internal bool IsPointInsideRect(double x, double y,
            double x1, double y1, double x2, double y2)
        {
            if(x >= x1 && x <= x2 && y >= y1 && y <= y2) return true;
            else return false;
        }

        #endregion

    }

    /// <summary>
    /// Ordered collection with unique string keys. m_keys holds the insertion order and supports
    /// index access, while m_values maps each key to its value; every mutator changes both so that
    /// each key in one appears in the other.
    /// </summary>
    public class CCollection
    {
        /// <summary>
        /// Key-to-value lookup; string keys compare with ordinal, case-sensitive equality.
        /// </summary>
        private Hashtable m_values;
        /// <summary>
        /// Key order; index i of this list is the position reported by Item(int), Key(int) and
        /// SetItem(int).
        /// </summary>
        private System.Collections.Specialized.StringCollection m_keys;
        public CCollection()
        {
            m_values = new Hashtable();
            m_keys = new System.Collections.Specialized.StringCollection();
        }
        /// <summary>
        /// Returns obj cast to string, or obj unchanged when the cast throws.
        /// </summary>
        private object ToString(object obj)
        {
            try {
                return (string)obj;
            }
            catch(Exception e) {
                string s = e.Message;
                return obj;
            }
        }
        public void Clear()
        {
            m_keys.Clear();
            this.m_values.Clear();
        }
        /// <summary>
        /// The key is read before removal so the matching hashtable entry can also be removed; an
        /// out-of-range index throws inside the try and is swallowed, leaving the collection
        /// unchanged.
        /// </summary>
        public void Remove(int index)
        {
            try {
                string key = m_keys[index];
                this.m_keys.RemoveAt(index);
                this.m_values.Remove(key);
            }
            catch { }
        }

        /// <summary>
        /// StringCollection.Remove drops the first matching key; an absent key changes nothing.
        /// </summary>
        public void Remove(string key)
        {
            try {
                m_keys.Remove(key);
                this.m_values.Remove(key);
            }
            catch { }
        }

        /// <summary>
        /// A duplicate key is silently ignored and the first value stays; use SetItem to replace a
        /// value.
        /// </summary>
        public void Add(string key, object objValue)
        {
            if(this.Exists(key)) return;
            this.m_keys.Add(key);
            
            m_values.Add(key, objValue);
        }
        /// <summary>
        /// Generates a numeric key starting from the current count and increments it until it is
        /// unused. With keys "0" and "2" the count is 2, "2" is taken, and so the new key is "3".
        /// </summary>
        public void Push(object objValue)
        {
            int i = this.m_keys.Count;
            while(this.Exists("" + i)) i++;
            this.Add("" + i, objValue);
        }
        /// <summary>
        /// The index must already exist, so nothing can be inserted at position Count or into an
        /// empty collection; existing keys from that index onward shift up by one.
        /// </summary>
        public void Insert(string key, object objValue, int index)
        {
            if(!this.Exists(index) || this.Exists(key)) return;
            this.m_keys.Insert(index, key);
            m_values.Add(key, objValue);
        }


        public int Count
        {
            get
            {
                return this.m_keys.Count;
            }
        }
        /// <summary>
        /// The Hashtable indexer returns null for a missing key, so null means either missing or
        /// stored as null; check Exists to tell them apart.
        /// </summary>
        public object Item(string key)
        {
            if(key == null) return null;
            try {
                return this.m_values[key];
            }
            catch {
                return null;
            }
        }
        public object Item(int index)
        {
            // Out-of-range indexes return null instead of throwing.
            if(!Exists(index)) return null;
            try {
                string key = m_keys[index];
                return this.m_values[key];
            }
            catch {
                return null;
            }
        }

        public bool Exists(string key)
        {
            if(key == null) return false;
            return this.m_values.Contains(key);
        }

        public bool Exists(int index)
        {
            if(index >= 0 && index < m_keys.Count) return true;
            return false;
        }

        public string Key(int index)
        {
            // An out-of-range index gives an empty string, which is also a possible real key.
            if(!Exists(index)) return "";
            try {
                return this.m_keys[index];
            }
            catch {
                return "";
            }
        }

        /// <summary>
        /// Only replaces existing entries; an unknown key is not added.
        /// </summary>
        public void SetItem(string key, object objValue)
        {
            if(this.Exists(key)) this.m_values[key] = objValue;
        }
        public void SetItem(int index, object objValue)
        {
            if(this.Exists(index)) {
                string key = this.m_keys[index];
                this.m_values[key] = objValue;
            }
        }

        /// <summary>
        /// Produces "key=value;key=value" in key order, for example "a=1;b=2". Nothing is escaped,
        /// so keys or values containing ';' or '=' cannot be split back unambiguously, and a null
        /// value appears as empty text.
        /// </summary>
        public string GetDump()
        {
            string dataSep = ";";
            string itemSep = "=";
            CCollection cc = this;
            int nSize = cc.Count;
            string data = "";
            for(int i=0;i<nSize;i++) {
                data += cc.Key(i) + itemSep + cc.Item(i);
                if(i != nSize-1) data += dataSep;
            }
            return data;
        }
    }

    /// <summary>
    /// Parses with the current culture and returns the default only when Convert throws; a null
    /// string makes Convert return 0 (or false) rather than the default.
    /// </summary>
    class CConv
    {
        internal static float StringToFloat(string strValue, float defaultVal)
        {
            try {
                return (float)Convert.ToDouble(strValue);
            }
            catch(Exception e) {
                string s = e.Message;
                return defaultVal;
            }
        }
        internal static double StringToDouble(string strValue, double defaultVal)
        {
            try {
                return Convert.ToDouble(strValue);
            }
            catch(Exception e) {
                string s = e.Message;
                return defaultVal;
            }
        }
        internal static int StringToInteger(string strValue, int defaultVal)
        {
            try {
                return Convert.ToInt32(strValue);
            }
            catch(Exception e) {
                string s = e.Message;
                return defaultVal;
            }
        }
        /// <summary>
        /// "1" is accepted as true, but "0" makes Convert.ToBoolean throw, so it yields defaultVal,
        /// not false; "True" and "false" are matched case-insensitively.
        /// </summary>
        internal static bool StringToBoolean(string strValue, bool defaultVal)
        {
            try {
                if(strValue == "1") return true;
                return Convert.ToBoolean(strValue);
            }
            catch(Exception e) {
                string s = e.Message;
                return defaultVal;
            }
        }
    }

    class CIO
    {
        /// <summary>
        /// Backslash separator used to split and rebuild directory paths; forward slashes are not
        /// split by MakeFullDir or RemoveFullDir.
        /// </summary>
        private const string SEP_Dir = "\\";

        #region Raw file functions.

        /// <summary>
        /// Returns false when the file is absent; errors from File.Delete propagate.
        /// </summary>
        internal static bool DeleteFile(string filename)
        {
            if(System.IO.File.Exists(filename)) {
                System.IO.File.Delete(filename);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the file with one line per item, written as UTF-8 text; a null item becomes an
        /// empty line. Exceptions propagate, so the true result is returned only on success.
        /// </summary>
        internal static bool WriteCollection(string filename, Collection c)
        {
            if(System.IO.File.Exists(filename)) System.IO.File.Delete(filename);
            System.IO.StreamWriter st = System.IO.File.CreateText(filename);
            int n = c.Count;
            for(int i=0;i<n;i++) {
                st.WriteLine(c.Item(i));
            }
            st.Close();
            return true;
        }

        /// <summary>
        /// Appends lines to v without clearing it; Peek returning -1 marks the end of the text.
        /// </summary>
        static bool ReadToCollection(string filename, Collection v)
        {
            if(!System.IO.File.Exists(filename)) return false;
            System.IO.StreamReader st = System.IO.File.OpenText(filename);
            while(st.Peek() != -1) {
                string strLine = st.ReadLine();
                v.Add(strLine);
            }
            st.Close();
            return true;
        }

        /// <summary>
        /// A missing file yields an empty collection, which looks the same as an empty file.
        /// </summary>
        internal static Collection LoadDataToCollection(string filename)
        {
            Collection v = new Collection();
            ReadToCollection(filename, v);
            return v;
        }

        /// <summary>
        /// Replaces the file with data exactly as given, with no trailing newline added.
        /// </summary>
        internal static bool WriteData(string filename, string data)
        {
            if(System.IO.File.Exists(filename)) System.IO.File.Delete(filename);
            System.IO.StreamWriter st = System.IO.File.CreateText(filename);
            st.Write(data);
            st.Close();
            return true;
        }

        /// <summary>
        /// AppendText creates the file if it does not exist.
        /// </summary>
        internal static void AppendData(string filename, string data)
        {
            System.IO.StreamWriter st = System.IO.File.AppendText(filename);
            st.Write(data);
            st.Flush();
            st.Close();
        }

        internal static bool FileExists(string filename)
        {
            return System.IO.File.Exists(filename);
        }

        internal static string LoadData(string filename)
        {
            // Only paths containing a slash or backslash are read, so a bare "data.txt" returns ""
            // even when that file exists in the working directory.
            if(!IsFilePath(filename)) return "";
            System.IO.Stream st = GetFileStream(filename);
            if(st == null) return "";
            return GetStringFromStream(st);
        }

        /// <summary>
        /// Returns "" both for a missing file and for any read error.
        /// </summary>
        public static string LoadText(string filename)
        {
            if(!System.IO.File.Exists(filename)) return "";
            try {
                System.IO.StreamReader st = System.IO.File.OpenText(filename);
                string data = st.ReadToEnd();
                st.Close();
                return data;
            }
            catch(Exception e) {
                string s = e.Message;
                return "";
            }
        }

        #endregion

        /// <summary>
        /// Reads the whole file into outBuffer; on a missing file or any error it returns false,
        /// with outBuffer left null when the read never completed.
        /// </summary>
        internal static bool LoadDataBuffer(string filename, out byte[] outBuffer)
        {
            outBuffer = null;
            if(!System.IO.File.Exists(filename)) return false;
            try {
                FileStream sourcefs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(sourcefs);
                outBuffer = br.ReadBytes((int)sourcefs.Length);
                br.Close();
                sourcefs.Close();
                if(outBuffer != null) return true;
                return false;
            }
            catch(Exception e) {
                string s = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Deletes any existing file first and writes the raw bytes; any failure, including during
        /// the delete, returns false.
        /// </summary>
        internal static bool WriteDataBuffer(string filename, byte[] buffer)
        {
            try {
                if(System.IO.File.Exists(filename)) System.IO.File.Delete(filename);
                FileStream sourcefs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                BinaryWriter br = new BinaryWriter(sourcefs);
                br.Write(buffer);
                br.Close();
                sourcefs.Close();
                return true;
            }
            catch(Exception e) {
                string s = e.Message;
                return false;
            }
        }

        internal static bool DirExists(string dirname)
        {
            return System.IO.Directory.Exists(dirname);
        }
        /// <summary>
        /// Success is judged by checking for the directory again after creating it; errors from
        /// CreateDirectory propagate.
        /// </summary>
        internal static bool MakeDir(string dirname)
        {
            if(System.IO.Directory.Exists(dirname)) return true;
            System.IO.Directory.CreateDirectory(dirname);
            return System.IO.Directory.Exists(dirname);
        }
        /// <summary>
        /// A directory that is already absent counts as success; the non-recursive Delete throws an
        /// IOException when the directory is not empty.
        /// </summary>
        internal static bool RemoveDir(string dirname)
        {
            if(!System.IO.Directory.Exists(dirname)) return true;
            System.IO.Directory.Delete(dirname);
            return !System.IO.Directory.Exists(dirname);
        }

        /// <summary>
        /// Splits on backslashes and rebuilds the path piece by piece, creating each prefix from
        /// the second piece on so a drive part like "C:" is never created. "C:\a\b" creates "C:\a"
        /// and then "C:\a\b"; it stops with false at the first level that cannot be confirmed.
        /// </summary>
        internal static bool MakeFullDir(string dirname)
        {
            Collection c = CString.StringToStringCollection(dirname, SEP_Dir);
            string subDirName = "";
            for(int i=0,n=c.Count;i<n;i++) {
                subDirName += c.Item(i);
                if(i>0 && !MakeDir(subDirName)) return false;
                if(i != n-1) subDirName += SEP_Dir;
            }
            return System.IO.Directory.Exists(dirname);
        }

        internal static bool RemoveFullDir(string dirname)
        {
            if(!System.IO.Directory.Exists(dirname)) return true;
            int nItems = CString.GetTokenCount(dirname, SEP_Dir);
            // A path with two or fewer backslashes is refused, so "C:\a\b" returns false while
            // "C:\a\b\c" is deleted recursively with all its contents.
            if(nItems <= 1+1) return false;
            System.IO.Directory.Delete(dirname, true);
            return !System.IO.Directory.Exists(dirname);
        }

        #region Text

        /// <summary>
        /// The delete runs outside the try, so its errors propagate; errors while writing return
        /// false.
        /// </summary>
        internal static bool WriteText(string filename, System.Collections.Specialized.StringCollection v)
        {
            if(System.IO.File.Exists(filename)) System.IO.File.Delete(filename);
            try {
                System.IO.StreamWriter st = System.IO.File.CreateText(filename);
                int n = v.Count;
                for(int i=0;i<n;i++) {
                    st.WriteLine(v[i]);
                }
                st.Close();
                return true;
            }
            catch(Exception e) {
                string s = e.Message;
                return false;
            }
        }
        /// <summary>
        /// Unlike WriteData, WriteLine adds a line terminator after data.
        /// </summary>
        internal static bool WriteText(string filename, string data)
        {
            if(System.IO.File.Exists(filename)) System.IO.File.Delete(filename);
            try {
                System.IO.StreamWriter st = System.IO.File.CreateText(filename);
                st.WriteLine(data);
                st.Close();
                return true;
            }
            catch(Exception e) {
                string s = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Appends lines to v without clearing it; returns false only for a missing file.
        /// </summary>
        internal static bool ReadText(string filename, System.Collections.Specialized.StringCollection v)
        {
            if(!System.IO.File.Exists(filename)) return false;
            System.IO.StreamReader st = System.IO.File.OpenText(filename);
            while(st.Peek() != -1) {
                string strLine = st.ReadLine();
                v.Add(strLine);
            }
            st.Close();
            return true;
        }
        #endregion


        /// <summary>
        /// Looks the name up among the manifest resources of the assembly defining the given type;
        /// resource names are case-sensitive, and an unknown name returns null.
        /// </summary>
        internal static System.IO.Stream GetResourceStream(System.Type resourceObjectType, string resourcePath)
        {
            try {
                Assembly target = resourceObjectType.Assembly;
                return target.GetManifestResourceStream(resourcePath);
            }
            catch (Exception e) {
                string s = e.Message;
                return null;
            }
        }
        /// <summary>
        /// Opens the file read-only; the caller owns the returned stream and must close it.
        /// </summary>
        internal static System.IO.Stream GetFileStream(string filename)
        {
            if(!FileExists(filename)) return null;
            try {
                return new System.IO.FileStream(filename,
                    System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            catch (Exception e) {
                string s = e.Message;
                return null;
            }
        }
        /// <summary>
        /// Closing the reader also closes the stream, so the stream cannot be reused afterward.
        /// </summary>
        internal static string GetStringFromStream(System.IO.Stream stream)
        {
            if(stream == null) return "";
            try {
                System.IO.StreamReader st = new System.IO.StreamReader(stream);
                string data = st.ReadToEnd();
                st.Close();
                return data;
            }
            catch (Exception e) {
                string s = e.Message;
                return "";
            }
        }

        /// <summary>
        /// Any slash in the path selects a file and anything else selects a resource name:
        /// "conf\a.xml" is read from disk, while "App.a.xml" is read from the assembly.
        /// </summary>
        internal static System.IO.Stream GetStreamFromResourceOrFile(System.Type resourceObjectType, string path)
        {
            if(IsFilePath(path)) return GetFileStream(path);
            return GetResourceStream(resourceObjectType, path);
        }

        internal static string GetTextFromResourceOrFile(System.Type resourceObjectType, string path)
        {
            System.IO.Stream st = GetStreamFromResourceOrFile(resourceObjectType, path);
            if(st == null) return "";
            return GetStringFromStream(st);
        }

        /// <summary>
        /// A null path throws, because IndexOf is called on it.
        /// </summary>
        internal static bool IsFilePath(string path)
        {
            if(path.IndexOf("\\") >= 0) return true;
            if(path.IndexOf("/") >= 0) return true;
            return false;
        }
    }

    /// <summary>
    /// Ordered list of objects that allows duplicates and nulls; unlike CCollection, an
    /// out-of-range Item index throws.
    /// </summary>
    class Collection
    {
        private ArrayList m_col;

        public Collection()
        {
            m_col = new ArrayList();
        }

        public void Add(object val)
        {
            m_col.Add(val);
        }

        public void Clear()
        {
            m_col.Clear();
        }

        public int Count
        {
            get { return m_col.Count; }
        }

        public object Item(int index)
        {
            return m_col[index];
        }

        /// <summary>
        /// Copies the argument, not this instance, into a new list; the items themselves are
        /// shared, not duplicated.
        /// </summary>
        public Collection Clone(Collection c)
        {
            Collection cc = new Collection();
            int n = c.Count;
            for(int i=0;i<n;i++) {
                cc.Add(c.Item(i));
            }
            return cc;
        }
    }

    class CString
    {
        private const int VAL_Zero = 0;
        /// <summary>
        /// Lower-case literals that ToBool compares against after lower-casing its input.
        /// </summary>
        private const string VAL_true = "true";
        private const string VAL_false = "false";

        #region XML functions

        /// <summary>
        /// Returns the text between the first "&lt;tag&gt;" and the next "&lt;/tag&gt;"; tags with
        /// attributes do not match. XmlGet("&lt;a&gt;1&lt;/a&gt;&lt;b&gt;2&lt;/b&gt;", "b") gives
        /// "2".
        /// </summary>
        public static string XmlGet(string data, string tag)
        {
            string tagB = "<" + tag + ">";
            string tagE = "</" + tag + ">";
            return CString.GetPartBetween(data, tagB, tagE);
        }
        /// <summary>
        /// Replaces everything from the first opening tag through the first closing tag, or appends
        /// a new element when the opening tag is absent: XmlSet("&lt;a&gt;1&lt;/a&gt;", "b", "2")
        /// gives "&lt;a&gt;1&lt;/a&gt;&lt;b&gt;2&lt;/b&gt;", and XmlSet("&lt;a&gt;1&lt;/a&gt;",
        /// "a", "9") gives "&lt;a&gt;9&lt;/a&gt;".
        /// </summary>
        public static string XmlSet(string data, string tag, string v)
        {
            string tagB = "<" + tag + ">";
            string tagE = "</" + tag + ">";
            if(!CString.Contains(data, tagB)) {	// Not there.
                return data + tagB + v + tagE;
            }
            string part1 = CString.GetPartBefore(data, tagB);
            string part2 = CString.GetPartAfter(data, tagE);
            return part1 + tagB + v + tagE + part2;
        }
        public static string XmlMakeTag(string tag, string data)
        {
            string tagB = "<" + tag + ">";
            string tagE = "</" + tag + ">";
            return tagB + data + tagE;
        }
        /// <summary>
        /// Only the opening tag is checked.
        /// </summary>
        public static bool XmlContains(string data, string tag)
        {
            string tagB = "<" + tag + ">";
            return CString.Contains(data, tagB);
        }

        #endregion

        public static bool Contains(string data, string token)
        {
            return (data.IndexOf(token) >= 0);
        }

        /// <summary>
        /// Replaces every occurrence using ordinal matching; an empty oldValue makes
        /// StringBuilder.Replace throw.
        /// </summary>
        public static string ReplaceString(string data, string oldValue, string newValue)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(data);
            sb.Replace(oldValue, newValue);
            return sb.ToString();
        }


        /// <summary>
        /// Core splitter: cuts at the first occurrence of token and drops the token. When the token
        /// is missing, the whole string goes to the second part. ("a=b=c", "=") gives {"a", "b=c"},
        /// and ("abc", "=") gives {"", "abc"}.
        /// </summary>
        private static string[] ParseString1(string s, string token)
        {
            string firstPart = "";
            string lastPart = s;
            int index = s.IndexOf(token);
            if(index >= 0) {
                if(index > 0) firstPart = s.Substring(0, index);
                lastPart = s.Substring(index+token.Length);
            }
            return new string[] {firstPart, lastPart};
        }
        public static string ParseString1(string str, string token, out string remain)
        {
            string[] items = ParseString1(str, token);
            remain = items[1];
            return items[0];
        }

        /// <summary>
        /// Skips past the first token1, then returns the text up to the next token2 plus whatever
        /// follows it. ("x[1]y", "[", "]") gives {"1", "y"}. If token1 is missing, the search for
        /// token2 starts at the beginning.
        /// </summary>
        public static string[] ParseString(string s, string token1, string token2)
        {
            string afterToken1, between, rest;
            string[] parts;

            parts = ParseString1(s, token1);
            afterToken1 = parts[1];
            parts = ParseString1(afterToken1, token2);
            between = parts[0];
            rest = parts[1];
            return new string[] {between, rest};

        }
        public static string ParseString(string str, string token1, string token2, out string remain)
        {
            string[] items = ParseString(str, token1, token2);
            remain = items[1];
            return items[0];
        }


        /// <summary>
        /// Two successive first-occurrence cuts: ("a:b;c", ":", ";") gives "a", "b" and "c".
        /// </summary>
        public static string ParseStringToThreeParts(string data, string token1, string token2,
            out string strOut2, out string strOut3)
        {
            string remain1;
            string strOut1 = CString.ParseString1(data, token1, out remain1);
            strOut2 = CString.ParseString1(remain1, token2, out strOut3);
            return strOut1;
        }
        


        public static Collection StringToStringCollection(string data, string token)
        {
            string remain, rest, item;
            Collection m = new Collection();
            // Appending the token makes the last piece end with a separator, so the loop emits it.
            // "a,b" gives "a","b"; "" gives one empty item; "a,,b" keeps the empty middle item.
            remain = data + token;
            int index;
            while( (index = remain.IndexOf(token)) >= 0) {
                item = CString.ParseString1(remain, token, out rest);
                remain = rest;
                m.Add(item);
            }
            return m;
        }

        public static string Trim(string data)
        {
            return data.Trim();
        }

        /// <summary>
        /// Each piece is trimmed and used as both key and value; duplicates keep the first, so " a,
        /// b ,a" gives keys "a" and "b".
        /// </summary>
        public static CCollection StringToKeyCollection(string data, string token)
        {
            string remain, rest, item;
            CCollection m = new CCollection();
            remain = data + token;
            int index;
            while( (index = remain.IndexOf(token)) >= 0) {
                item = CString.ParseString1(remain, token, out rest);
                remain = rest;
                item = CString.Trim(item);
                m.Add(item, item);
            }
            return m;
        }

        /// <summary>
        /// Joins items with the token between them and none at the end; a null list gives "".
        /// </summary>
        public static string CollectionToString(Collection cIn, string token)
        {
            if(cIn == null) return "";
            int n = cIn.Count;
            string data = "";
            for(int i=0;i<n;i++) {
                data += cIn.Item(i);
                if(i != n-1) data += token;
            }
            return data;
        }

        /// <summary>
        /// Zero-based: ("a;b;c", ";", 1) gives "b"; an out-of-range index gives "".
        /// </summary>
        public static string GetStringItem(string sIn, string token, int index)
        {
            string item = "";
            System.Collections.Specialized.StringCollection sc = CString.StringToList(sIn, token);
            int n = sc.Count;
            if(n > 0 && index >= 0 && index <= n-1) {
                item = sc[index];
            }
            return item;
        }

        /// <summary>
        /// Matches trimmed pieces exactly, so (" a , b", ",", "b") is true.
        /// </summary>
        public static bool StringItemExists(string sIn, string token, string key)
        {
            CCollection cc = CString.StringToKeyCollection(sIn, token);
            return cc.Exists(key);
        }

        /// <summary>
        /// Reads a value from "key=value;key=value" text.
        /// </summary>
        public static string GetKeyValue(string attrib, string key)
        {
            return GetAttribValue(attrib, key, "=", ";");
        }


        /// <summary>
        /// Finds prop as a whole item name followed by token1 and returns its value up to the next
        /// token2, with surrounding double quotes removed. "FileSize=10; Size=\"4\"" with prop
        /// "Size" gives "4": the first match inside FileSize is rejected because ";File" does not
        /// end with ';', and the second match is accepted.
        /// </summary>
        public static string GetAttribValue(string attrib, string prop, string token1, string token2)
        {
            string val = "";
            if(attrib.Length == 0) return val;

            // Wrapping the text in token2 gives the first and last items a separator on each side,
            // so they pass the same check as the others.
            string s1 = token2 + attrib + token2;
            if(s1.IndexOf(prop) < 0) return val;
            while(s1.IndexOf(prop) >= 0) {
                // the text before prop ends an item, so "Size" is not the tail of "FileSize"
                string before = CString.ParseString1(s1, prop)[0].Trim();
                s1 = CString.ParseString1(s1, prop)[1];
                s1 = s1.Trim();
                // A match is rejected when the preceding text does not end an item or the trimmed
                // following text does not start with token1; the loop then moves on to the next
                // occurrence, with s1 already cut past this one.
                if(!before.EndsWith(token2) || s1.Length <= token1.Length || s1.Substring(0, token1.Length).CompareTo(token1) != 0) {
                    if(s1.IndexOf(prop) < 0) return val;
                    else continue;
                }
                break;
            }

            // The value runs from token1 up to the next token2, or to the end of the text.
            val = (CString.ParseString(s1, token1, token2))[0];
            // When the value contains a quote, only the text between the first pair of quotes is
            // kept.
            if(val.IndexOf("\"") >= 0) {
                val = CString.ParseString(val, "\"", "\"")[0];
            }
            return val.Trim();
        }

        /// <summary>
        /// Counts non-overlapping occurrences from left to right: ("a;b;;c", ";") gives 3.
        /// </summary>
        public static int GetTokenCount(string data, string token)
        {
            string s = data;
            int n = 0;
            while(s.IndexOf(token) >= 0) {
                n++;
                s = CString.ParseString1(s, token)[1];
            }
            return n;
        }

        /// <summary>
        /// The count of separators plus one fixes the array size; the pieces match those of
        /// StringToStringCollection.
        /// </summary>
        public static string[] StringToStringArray(string data, string token)
        {
            string s1 = data + token;
            int count = CString.GetTokenCount(s1, token);
            string[] sArray = new string[count];
            int index = 0;
            while((s1.IndexOf(token) >= 0) && index < count) {
                string[] parts = CString.ParseString1(s1, token);
                s1 = parts[1];
                sArray[index] = parts[0];
                index++;
            }
            return sArray;
        }


        private static int Len(string data)
        {
            return data.Length;
        }

        /// <summary>
        /// Empty data returns "" for any count; otherwise a count beyond the length throws.
        /// </summary>
        public static string Left(string data, int count)
        {
            if(data.Length == 0) return "";
            return data.Substring(0, count);
        }

        /// <summary>
        /// A count larger than the length returns the whole string.
        /// </summary>
        public static string Right(string data, int count)
        {
            int offset = data.Length - count;
            if(offset < 0) return data;
            return data.Substring(offset, count);
        }


        /// <summary>
        /// Splits at the last occurrence: ("a.b.c", ".") gives "a.b" with "c" in strOut2. idx2 is
        /// the length left after the token. When the token is absent, the whole data is returned
        /// and strOut2 is "".
        /// </summary>
        public static string SingleRevSplit(string data, string token, out string strOut2)
        {
            string strOut1 = "";
            int idx = data.LastIndexOf(token);
            if(idx >= 0) {
                int idx1 = idx;
                int idx2 = data.Length - token.Length - idx1;
                strOut1 = CString.Left(data, idx1);
                strOut2 = CString.Right(data, idx2);
            }
            else {
                strOut1 = data;
                strOut2 = "";
            }
            return strOut1;
        }


        /// <summary>
        /// Text after the last token, such as the extension in "f.tar.gz" with "." giving "gz"; ""
        /// when the token is absent.
        /// </summary>
        public static string RevGetPartAfter(string data, string token)
        {
            string out1;
            SingleRevSplit(data, token, out out1);
            return out1;
        }

        /// <summary>
        /// Text before the last token; the whole data when the token is absent.
        /// </summary>
        public static string RevGetPartBefore(string data, string token)
        {
            string out1;
            return SingleRevSplit(data, token, out out1);
        }

        public static bool Contain(string data, string token)
        {
            return (data.IndexOf(token) >= 0);
        }

        /// <summary>
        /// Tests and strips a trimmed copy but returns the original input when no quotes are found.
        /// "  'ab' " gives "ab", while " ab " stays " ab "; a single quote character alone is
        /// returned unchanged.
        /// </summary>
        public static string RemoveQuote(string strIn, string charToken)
        {
            string str = CString.Trim(strIn);
            if(CString.Len(str) < 2) return strIn;
            if(CString.Left(str, 1) == charToken && CString.Right(str, 1) == charToken) {
                str = CString.Right(str, CString.Len(str)-1);
                str = CString.Left(str, CString.Len(str)-1);
                return str;
            }
            return strIn;
        }

        public static string RemoveSQ(string data)
        {
            return CString.RemoveQuote(data, "'");
        }
        public static string RemoveDQ(string data)
        {
            return CString.RemoveQuote(data, "\"");
        }

        /// <summary>
        /// True only when the token is found at index 0; the search is culture-sensitive.
        /// </summary>
        public static bool StartWith(string data, string token)
        {
            return (data.IndexOf(token) == 0);
        }

        /// <summary>
        /// Compares the last occurrence's position with the end of the string.
        /// </summary>
        public static bool EndWith(string data, string token)
        {
            long n = data.LastIndexOf(token);
            if(n < 0) return false;
            return (n == data.Length - token.Length);
        }

        public static string GetPartBefore(string data, string token)
        {
            string remain;
            return CString.ParseString1(data, token, out remain);
        }
        public static string GetPartBetween(string data, string token1, string token2)
        {
            string remain;
            return CString.ParseString(data, token1, token2, out remain);
        }

        /// <summary>
        /// Unlike ParseString1, a missing token gives "" instead of the whole string.
        /// </summary>
        public static string GetPartAfter(string data, string token)
        {
            string s = data;
            if(CString.Contain(s, token)) CString.ParseString1(s, token, out s);
            else s = "";
            return s;
        }

        /// <summary>
        /// A count of zero or less returns "".
        /// </summary>
        public static string RepeatString(string data, int count)
        {
            int i;
            string s = "";
            for(i=0;i<count;i++) {
                s += data;
            }
            return s;
        }

        /// <summary>
        /// Removes a single leading copy of the token.
        /// </summary>
        public static string ChopLeft(string data, string edge_token)
        {
            if(CString.StartWith(data, edge_token)) return CString.Right(data, data.Length - edge_token.Length);
            return data;
        }
        /// <summary>
        /// Removes the first length characters only when something would remain: ("abc", 1) gives
        /// "bc", but ("abc", 3) returns "abc" unchanged.
        /// </summary>
        public static string ChopLeft(string data, int length)
        {
            int n = data.Length - length;
            if(n > 0) return CString.Right(data, n);
            return data;
        }
        public static string ChopRight(string data, string edge_token)
        {
            if(CString.EndWith(data, edge_token)) return CString.Left(data, data.Length - edge_token.Length);
            return data;
        }

        /// <summary>
        /// Removes the last length characters only when something would remain; otherwise the data
        /// is returned as is.
        /// </summary>
        public static string ChopRight(string data, int length)
        {
            int n = CString.Len(data) - length;
            if(n > 0) return CString.Left(data, n);
            return data;
        }
        public static string MustStartWith(string data, string token)
        {
            if(!CString.StartWith(data, token)) return token + data;
            return data;
        }
        public static string MustEndWith(string data, string token)
        {
            if(!CString.EndWith(data, token)) return data + token;
            return data;
        }
        /// <summary>
        /// Only one copy is removed, so ("//a", "/") gives "/a".
        /// </summary>
        public static string MustNotStartWith(string data, string token)
        {
            if(!CString.StartWith(data, token)) return data;
            return CString.ChopLeft(data, token);
        }

        /// <summary>
        /// token1 separates items and token2 separates each key from its value; both are trimmed.
        /// "a=1; b=2" with ";" and "=" gives a to "1" and b to "2". An item without token2 becomes
        /// key "" with the whole item as value, and duplicate keys keep the first.
        /// </summary>
        public static CCollection StringToCCollection(string attrib, string token1, string token2)
        {
            string item;
            int i, nsize;
            Collection c;
            string key;
            string value;
            CCollection cc = new CCollection();
            c = CString.StringToStringCollection(attrib, token1);
            nsize = c.Count;
            for(i = 0; i < nsize; i++) {
                item = CString.ToStr(c.Item(i));
                key = CString.Trim(CString.ParseString1(item, token2, out item));
                value = CString.Trim(item);
                cc.Add(key, value);
            }
            return cc;
        }

        public static bool IsSQ(string data)
        {
            if(CString.Len(data) < 2) return false;
            return (CString.Left(data, 1) == "'" && CString.Right(data, 1) == "'");
        }
        public static string SQ(string data)
        {
            // Text already wrapped in single quotes is returned unchanged, so quoting twice adds
            // nothing; DQ below always wraps.
            if(IsSQ(data)) return data;
            return "'" + data + "'";
        }
        public static string DQ(string data)
        {
            return "\"" + data + "\"";
        }


        public static string ToStr(object obj)
        {
            if(obj == null) return "";
            return obj.ToString();
        }
        /// <summary>
        /// Values of known primitive types are round-tripped through their string form and
        /// re-parsed, and other types are returned as they are. Single values come back boxed as
        /// double because the one-argument ToFloat returns double.
        /// </summary>
        public static object ToConvert(object val)
        {
            if(val == null) return null;
            string s = CString.ToStr(val);
            string typeName = val.GetType().Name;
            if(typeName == "Int32") return CString.ToInteger(s);
            if(typeName == "Int64") return CString.ToLong(s);
            if(typeName == "Boolean") return CString.ToBoolean(s);
            if(typeName == "Double") return CString.ToDouble(s);
            if(typeName == "Single") return CString.ToFloat(s);
            if(typeName == "String") return s;
            return val;
        }
        public static int BoolToInteger(bool bValue)
        {
            if(bValue) return 1;
            return 0;
        }
        public static object CondValue(bool bCond, object val1, object val2)
        {
            if(bCond) return val1;
            return val2;
        }
        /// <summary>
        /// Null, "", "0", "1" and any casing of true or false are handled directly; other strings
        /// such as "yes" reach Convert.ToBoolean and throw, because no default is applied here.
        /// </summary>
        public static bool ToBool(string data)
        {
            if(data == null) return false;
            if(data == "") return false;
            if(data == "0") return false;
            if(data == "1") return true;
            data = data.ToLower();
            if(data == VAL_true) return true;
            if(data == VAL_false) return false;
            return Convert.ToBoolean(data);
        }
        /// <summary>
        /// Convert rounds to the nearest integer with ties to even, so 2.5 gives 2 and 3.5 gives 4;
        /// out-of-range values throw OverflowException.
        /// </summary>
        public static long RoundToLong(double val)
        {
            return Convert.ToInt64(val);
        }
        public static long ToLong(string strValue)
        {
            return ToLong(strValue, 0);
        }
        public static long ToLong(string strValue, long defaultVal)
        {
            try {
                return Convert.ToInt64(strValue);
            }
            catch(Exception e) {
                string s = e.Message;
                return defaultVal;
            }
        }
        /// <summary>
        /// Same rounding as RoundToLong: 2.5 gives 2; values outside the int range throw.
        /// </summary>
        public static int RoundToInteger(double val)
        {
            return Convert.ToInt32(val);
        }
        public static int ToInteger(object val)
        {
            return ToInteger(val, 0);
        }
        /// <summary>
        /// The value is converted through its string form, so a boxed 3.0 gives 3 but 3.5 fails;
        /// null becomes "", which fails too, and both return defaultVal.
        /// </summary>
        public static int ToInteger(object objVal, int defaultVal)
        {
            try {
                string strVal = CString.ToStr(objVal);
                return Convert.ToInt32(strVal);
            }
            catch(Exception e) {
                string s = e.Message;
                return defaultVal;
            }
        }

        /// <summary>
        /// Parses at float precision, then widens the result to double.
        /// </summary>
        public static double ToFloat(string strValue)
        {
            return CString.ToFloat(strValue, 0f);
        }

        public static float ToFloat(string strValue, float defaultVal)
        {
            try {
                return (float)Convert.ToDouble(strValue);
            }
            catch(Exception e) {
                string s = e.Message;
                return defaultVal;
            }
        }
        public static double ToDouble(string strValue)
        {
            return CString.ToDouble(strValue, 0d);
        }
        public static double ToDouble(string strValue, double defaultVal)
        {
            try {
                return Convert.ToDouble(strValue);
            }
            catch(Exception e) {
                string s = e.Message;
                return defaultVal;
            }
        }
        public static bool ToBoolean(object val)
        {
            return ToBoolean(val, false);
        }
        /// <summary>
        /// "1" is true, but "0" makes Convert throw, so it returns defaultVal rather than false.
        /// </summary>
        public static bool ToBoolean(object val, bool defaultVal)
        {
            string strVal = CString.ToStr(val);
            try {
                if(strVal == "1") return true;
                return Convert.ToBoolean(strVal);
            }
            catch(Exception e) {
                string s = e.Message;
                return defaultVal;
            }
        }

        /// <summary>
        /// Generalizes CCollection.GetDump with caller-chosen separators and no escaping.
        /// </summary>
        public static string CCollectionToString(CCollection ccIn, string itemSep, string valueSep)
        {
            if(ccIn == null) return "";
            int n = ccIn.Count;
            string data = "";
            for(int i=0;i<n;i++) {
                data += ccIn.Key(i) + valueSep + ccIn.Item(i);
                if(i != n-1) data += itemSep;
            }
            return data;
        }

        /// <summary>
        /// Matches enum names case-sensitively and also accepts numeric strings; any failure,
        /// including an enum whose underlying type is not int, returns -1, which cannot be told
        /// apart from a member whose value is -1.
        /// </summary>
        public static int GetEnumValue(Type enumType, string strValueName)
        {
            try {
                return (int)Enum.Parse(enumType, strValueName);
            }
            catch { return -1;}
        }

        /// <summary>
        /// Only strings in Int32 integer form count: "42" is true, while "1.5" and "3000000000" are
        /// false.
        /// </summary>
        public static bool IsNumeric(object obj)
        {
            string s = CString.ToStr(obj);
            try {
                Convert.ToInt32(s);
                return true;

            }
            catch(Exception e) {
                    string ss = e.Message;
                    return false;
            }
        }

        #region Private functions

        static System.Collections.Specialized.StringCollection StringToList(string sIn, string token)
        {
        string  remain;
        string[] parts;
        System.Collections.Specialized.StringCollection sc = new System.Collections.Specialized.StringCollection();

            // The appended token guarantees that the last piece is emitted, as in
            // StringToStringCollection.
            remain = sIn + token;
            while(remain.IndexOf(token) >= 0) {
                parts = CString.ParseString1(remain, token);
                sc.Add(parts[0]);
                remain = parts[1];
            }
            return sc;
        }

        static string ListToString(System.Collections.Specialized.StringCollection cIn, string token)
        {
            string data = "";
            int n = cIn.Count;
            for(int i=0;i<n;i++) {
                data += cIn[i];
                if(i != n-1) data += token;
            }
            return data;
        }

        /// <summary>
        /// Appends trimmed names to list1 and values to list2 at matching positions without
        /// clearing them first; an item without token2 adds an empty name and the whole item as its
        /// value.
        /// </summary>
        public static void GetAttribList(string attrib, string token1, string token2,
            System.Collections.Specialized.StringCollection list1,
            System.Collections.Specialized.StringCollection list2)
        {
            string[] parts;
            System.Collections.Specialized.StringCollection sc = StringToList(attrib, token1);
            int n = sc.Count;
            for(int i=0;i<n;i++) {
                parts = ParseString1(sc[i], token2);
                if(parts.Length == 0) continue;
                list1.Add(parts[0].Trim());
                list2.Add(parts[1].Trim());
            }
        }

        #endregion

    }
}
