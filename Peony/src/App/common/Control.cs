/*
 * Shared constants and helpers for the storage commands. They build folder and file paths under
 * the user's Documents and application-data folders, creating any missing directories on the way,
 * and wrap replies in the <ok>/<data> format that db.Control answers with. GetTablePath turns a
 * Base64 id into a file name whose extension depends on the table type.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

using Generic.Util;
using Generic.Util.Text;
using App.Util;

namespace App.common
{
    public class Control
    {
        /// <summary>
        /// db.Control reads these: the password constants are compared as text or parsed as
        /// numbers, and TRIAL_COUNT_BASE is subtracted from the stored counter.
        /// </summary>
        public const string TRIAL_VERSION_PASSWORD = "3079875413";
        public const string TRIAL_VERSION_OFFSET = "1583746596";
        public const string FULL_VERSION_PASSWORD = "1968873649";
        public const bool FINAL_PRODUCT = false;
        public const Int64 TRIAL_COUNT_BASE = 6385729939;

        /// <summary>
        /// Relative folders joined with backslashes: DbPath sits under Documents and holds the
        /// stored designs, forms and sheets, and MetaPath sits under application data and holds the
        /// ini file.
        /// </summary>
        const string DbPath = @"SelvaNex\FarFast\Base";
        const string MetaPath = @"SelvaNex\FarFast";


        public const string ExtSheet = "csv";
        public const string ExtForm = "pdf";
        public const string ExtDesign = "fff";
        public const string ExtDesignPreprinted = "ppf";

        public const string CRLF = "\r\n";

        /// <summary>
        /// Empty table ids put every table type directly in the DbPath folder, because
        /// _GetTargetPath skips joining an empty sub path.
        /// </summary>
        public const string DbDesign = @"";
        public const string DbSheet = @"";
        public const string DbForm = @"";

        public const string TableFillerIndex = "FillerIndex";

        public const string AppIniFile = "peonyhost.ini";


        const string RESULT_ERROR = "<ok>0</ok><data>%data%</data>";
        const string RESULT_OK = "<ok>1</ok><data>%data%</data>";


        const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";



        /// <summary>
        /// GetTablePath uses this to pick the extension; Design and DesignPreprinted share a folder
        /// and differ only by extension (fff versus ppf).
        /// </summary>
        public enum DbType
        {
            Design = 1,
            Form = 2,
            Sheet = 3,
            DesignPreprinted = 4
        }


        public static string GetTablePath(DbType type, string id)
        {
            // The id is the Base64 form of the file's base name. For example, an id that decodes
            // to "Invoice" with DbType.Sheet gives <Documents>\<DbPath>\Invoice.csv.
            string content = CBuffer.Base64StringToUTF8String(id);

            string tableId = "";
            string ext = "";

            // A type outside the four cases leaves ext empty, so the file name ends in a bare dot.
            switch (type)
            {
                case DbType.Design:
                    tableId = DbDesign;
                    ext = ExtDesign;
                    break;

                case DbType.DesignPreprinted:
                    tableId = DbDesign;
                    ext = ExtDesignPreprinted;
                    break;

                case DbType.Form:
                    tableId = DbForm;
                    ext = ExtForm;
                    break;

                case DbType.Sheet:
                    tableId = DbSheet;
                    ext = ExtSheet;
                    break;
            }

            string basePath = GetDbPath(tableId);

            string subPath = content + "." + ext;
            string path = Path(basePath, subPath);

            return path;
        }

        /// <summary>
        /// Joins two parts with a backslash through CString.Join. Inside this class the name Path
        /// means this method, not System.IO.Path.
        /// </summary>
        public static string Path(string path1, string subPath)
        {
            string path = CString.Join(path1, subPath, "\\");

            return path;
        }

        /// <summary>
        /// KnownFolders creates Documents if it is absent; _GetTargetPath then creates the DbPath
        /// folder and sub path.
        /// </summary>
        public static string GetDbPath(string subPath = "")
        {
            string baseSubPath = DbPath;

            string basePath = KnownFolders.GetPath(KnownFolder.Documents);

            return _GetTargetPath(basePath, baseSubPath, subPath);
        }

        public static string GetMetaPath(string subPath = "")
        {
            string baseSubPath = MetaPath;

            return _GetPath(baseSubPath, subPath);
        }

        static string _GetPath(string baseSubPath, string subPath = "")
        {
            string basePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return _GetTargetPath(basePath, baseSubPath, subPath);
        }

        static string _GetTargetPath(string basePath, string baseSubPath, string subPath = "")
        {
            string path = CString.Join(basePath, baseSubPath, "\\");
            // An empty subPath returns the base folder itself, which GetDbPath("") and
            // GetMetaPath("") use.
            if (subPath != "")
            {
                path = CString.Join(path, subPath, "\\");
            }

            if (!CIO.DirExists(path))
            {
                CIO.MakeFullDir(path);
            }

            return path;
        }

        public static string GetAccessResult(bool allowed)
        {
            string result = allowed ? "1" : "0";

            return CString.XmlMakeTag("access", result);
        }


        /// <summary>
        /// For example, GetResult(true, "&lt;value&gt;5&lt;/value&gt;") gives
        /// &lt;ok&gt;1&lt;/ok&gt;&lt;data&gt;&lt;value&gt;5&lt;/value&gt;&lt;/data&gt;, while
        /// GetResult(false) gives &lt;ok&gt;0&lt;/ok&gt; with an empty data element.
        /// </summary>
        public static string GetResult(bool ok, string data = "")
        {
            string resultTemplate = ok ? RESULT_OK : RESULT_ERROR;
            return _GetResult(resultTemplate, data);
        }

        static string _GetResult(string template, string data = "")
        {
            string rlt = template;

            rlt = CString.ReplacePlace(rlt, "data", data);
            return rlt;
        }

        public static string NowDateTime()
        {
            DateTime now = DateTime.Now;

            string s = now.ToString(DATETIME_FORMAT);

            return s;
        }

        /// <summary>
        /// Milliseconds of local time since DateTime.MinValue as a double; NowMilliseconds2 gives
        /// the same span as a whole-number long.
        /// </summary>
        public static double NowMilliseconds()
        {
            double t = (DateTime.Now - DateTime.MinValue).TotalMilliseconds;
            return t;
        }

        public static long NowMilliseconds2()
        {
            return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        }

        // name ex)  alphabet.txt
        //           alphabet (1).txt
        public static string GetAvailableName(string folder, string name)
        {
            string path = Path(folder, name);
            bool ok = CIO.FileExists(path);
            if (!ok)
            {
                return path;
            }

            // The name is split at a dot into a base and an extension, and the counter starts at 1
            // and rises until no such file exists. If alphabet.txt and alphabet (1).txt are both
            // present, the loop tries 1, then 2, and returns the path of alphabet (2).txt.
            string baseName = CString.RevGetPartBefore(name, ".");
            string ext = CString.RevGetPartAfter(name, ".");

            string frm = baseName + " (%index%)." + ext;
            int i = 1;
            string newName = CString.ReplacePlace(
                frm, "index", "" + i);
            path = Path(folder, newName);
            while (CIO.FileExists(path))
            {
                i++;
                newName = CString.ReplacePlace(
                    frm, "index", "" + i);
                path = Path(folder, newName);
            }

            return path;
        }

        public static string GetCompanyId(CCollection param = null)
        {
            return "1";
        }
    }
}
