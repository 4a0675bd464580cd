/*
 * Storage commands, each taking an XML-like request string and answering in the <ok>/<data> format
 * of common.Control.GetResult. Request fields are read with CString.XmlGet, and files are found
 * under the paths that common.Control builds. An ini file in the meta folder holds the flags
 * behind the trial counter and the credential check. Init copies that ini from the program folder
 * on first run, and _GetIni and _SetIni read and rewrite it whole. Designs, forms (PDF) and sheets
 * (CSV) are found by a Base64 id that names the file, and generated PDFs go to Downloads under a
 * free name.
 */
using System;
using System.Linq;
using System.IO;

using Generic.Util;
using Generic.Util.Text;

using App.Util;

namespace App.db
{
    public class Control
    {
        /// <summary>
        /// Each call raises Flag5 by one and saves it before answering. The reply is the new count
        /// minus TRIAL_COUNT_BASE, so a stored value of the base plus 4 yields
        /// &lt;value&gt;5&lt;/value&gt;. An ini with no content makes the call fail with no data.
        /// </summary>
        public static string Count()
        {
            // get count
            string iniKey = "Flag5";

            string iniValue;
            bool ok = _GetIni(iniKey, out iniValue);
            if (!ok) { return common.Control.GetResult(ok); }

            long count = CString.ToLong(iniValue) + 1;
            string cnt = count + "";
            ok = _SetIni(iniKey, cnt);
            if (!ok) { return common.Control.GetResult(ok); }

            // calc real count
            long realCount = count - common.Control.TRIAL_COUNT_BASE;
            string data = CString.XmlMakeTag("value", realCount + "");

            return common.Control.GetResult(ok, data);
        }

        public static string Cred(string content)
        {
            string sn = CString.XmlGet(content, "serialNumber");
            string pwd = CString.XmlGet(content, "password");
            bool ok = db.Control._Cred(sn, pwd);
            return common.Control.GetResult(ok);
        }

        /// <summary>
        /// Accepts only when the trimmed password equals TRIAL_VERSION_PASSWORD and the trimmed
        /// serial both starts with "9" and contains "88". On success it stores the offset sum in
        /// Flag8, which _CheckCredDo later compares against. It also returns false when the ini
        /// cannot be written.
        /// </summary>
        static bool _Cred(string sSerialNum, string sPassword)
        {
            string t0 = CString.Trim(sSerialNum);
            string t1 = CString.Trim(sPassword);

            bool ok = ((t1 == common.Control.TRIAL_VERSION_PASSWORD) && (CString.Left(t0, 1) == "9") && CString.Contains(t0, "88"));
            if (!ok)
            {
                return false;
            }

            // serialNumber and password checked valid

            string t = _GetOffsetPassword();

            ok = _SetIni("Flag8", t);
            return ok;
        }

        /// <summary>
        /// Parses both trial constants as numbers, adds them and returns the sum as text, so Flag8
        /// holds this sum rather than the password that was typed.
        /// </summary>
        static string _GetOffsetPassword()
        {
            long iCretPwd0 = CString.ToLong(common.Control.TRIAL_VERSION_PASSWORD);
            long iCretPwd1 = CString.ToLong(common.Control.TRIAL_VERSION_OFFSET);
            long iCretPwd = iCretPwd0 + iCretPwd1;
            string t = iCretPwd + "";

            return t;
        }

        /// <summary>
        /// The reply is always ok, and the credential state travels inside &lt;cred&gt; as 1 or 0.
        /// </summary>
        public static string CheckCred()
        {
            string resType = _CheckCredDo() ? "1" : "0";
            string data = CString.XmlMakeTag("cred", resType);

            return common.Control.GetResult(true, data);
        }

        /// <summary>
        /// When FINAL_PRODUCT is true, every check is skipped. Otherwise Flag8 must hold either the
        /// trial offset sum or FULL_VERSION_PASSWORD, and an ini with no content counts as not
        /// credentialed.
        /// </summary>
        static bool _CheckCredDo()
        {
            bool ok = common.Control.FINAL_PRODUCT;
            if (ok)
            {
                return true;
            }

            // not final

            string iniValue;
            ok = _GetIni("Flag8", out iniValue);
            if (!ok)
            {
                return false;
            }

            string t = _GetOffsetPassword();
            string kFullCredPassword = common.Control.FULL_VERSION_PASSWORD;
            ok = ((iniValue == t) || (iniValue == kFullCredPassword));

            return ok;
        }

        /// <summary>
        /// On first run this copies the template ini from the program folder into the meta folder.
        /// The credential also counts as present when the template's own Flag8 holds the full
        /// password, but that value is not written to the user's copy. The reply carries the user's
        /// whole ini text under &lt;ini&gt;.
        /// </summary>
        public static string Init()
        {
            string sIniPath = _GetIniPath();

            string base_ini_path = common.Control.Path(AppDomain.CurrentDomain.BaseDirectory, common.Control.AppIniFile);
            if (!CIO.FileExists(sIniPath))
            {
                bool ok0 = CIO.CopyFile(base_ini_path, sIniPath);
            }
            bool ok = _CheckCredDo();

            // Read from the program-folder template, not from the user's copy.
            string content = CIO.LoadData(base_ini_path);
            if (!ok)
            {
                string cred_key = "Flag8";
                string cred_content = CString.XmlGet(content, cred_key);

                if ((cred_content == common.Control.FULL_VERSION_PASSWORD))
                {
                    ok = true;
                }
            }

            string resType = ok ? "1" : "0";
            string strXmlData =
                CString.XmlMakeTag("cred", resType) +
                CString.XmlMakeTag("ini", CIO.LoadData(sIniPath));

            return common.Control.GetResult(true, strXmlData);
        }

        public static string SetIni(string content)
        {
            string key = CString.XmlGet(content, "key");
            string value = CString.XmlGet(content, "value");
            bool ok = _SetIni(key, value);
            return common.Control.GetResult(ok);
        }

        /// <summary>
        /// ok shows only whether the ini had content, not whether the key was found.
        /// </summary>
        public static string GetIni(string content)
        {
            string key = CString.XmlGet(content, "key");

            string iniValue;
            bool ok = _GetIni(key, out iniValue);

            string data = CString.XmlMakeTag("value", iniValue);
            return common.Control.GetResult(ok, data);
        }

        /// <summary>
        /// Loads the whole ini, sets the key with CString.XmlSet and writes the whole text back. An
        /// empty load ends with false before anything is written.
        /// </summary>
        static bool _SetIni(string key, string v)
        {
            string sPath = _GetIniPath();

            string idx = CIO.LoadData(sPath);
            bool ok = idx != "" ? true : false;
            if (!ok) { return false; }

            idx = CString.XmlSet(idx, key, v);
            ok = CIO.WriteData(sPath, idx);
            if (!ok) { return false; }

            return ok;
        }

        /// <summary>
        /// outValue stays empty when this fails, and true means only that the file had content.
        /// </summary>
        static bool _GetIni(string key, out string outValue)
        {
            outValue = "";
            string sPath = _GetIniPath();

            string idx = CIO.LoadData(sPath);
            bool ok = idx != "" ? true : false;
            if (!ok) { return false; }

            outValue = CString.XmlGet(idx, key);

            return true;
        }

        /// <summary>
        /// The ini lives in the meta (application-data) folder under AppIniFile, and GetMetaPath
        /// creates that folder if it is absent.
        /// </summary>
        static string _GetIniPath()
        {
            string base_path = common.Control.GetMetaPath("");
            string sPath = common.Control.Path(base_path, common.Control.AppIniFile);
            return sPath;
        }

        /// <summary>
        /// Answers ok without checking that the sheet file exists. Process.Start throws if
        /// excel.exe cannot be started, and nothing here catches that.
        /// </summary>
        public static string DownloadCsv(string content)
        {
            string fillerId = CString.XmlGet(content, "sheetId");
            string name = CString.XmlGet(content, "name");

            string path = common.Control.GetTablePath(common.Control.DbType.Sheet, fillerId);

            Tool.OpenInExcel(path);

            return common.Control.GetResult(true);
        }

        /// <summary>
        /// Generates the filled PDF in Downloads, then either opens it or selects it in Explorer,
        /// depending on actionOpenFile. downloadSession always goes back empty.
        /// </summary>
        public static string DownloadPdfForm(string content)
        {
            string outPath;

            bool ok = _GeneratePdfForm(content, out outPath);
            if (!ok)
            {
                return common.Control.GetResult(false);
            }

            bool actionOpenFile = CString.ToBool(CString.XmlGet(content, "actionOpenFile"));
            if (actionOpenFile)
            {
                Tool.OpenFile(outPath);
            }
            else
            {
                Tool.OpenInFolder(outPath);
            }

            string session = "";

            string item1 = CString.XmlMakeTag("downloadSession", session);

            string rlt = common.Control.GetResult(true, item1);

            return rlt;
        }

        /// <summary>
        /// If the request has no &lt;designDoc&gt;, the stored design's Design element is appended,
        /// so the generator always gets one. The blank form PDF is read from the Form table by
        /// sheetId, filled by api.pdfform.Control.GeneratePdfForm and written to Downloads as
        /// name.pdf, or as the next free "name (n).pdf". Any failed step returns false and leaves
        /// outPath empty.
        /// </summary>
        static bool _GeneratePdfForm(string content, out string outPath)
        {
            outPath = "";

            string id = CString.XmlGet(content, "sheetId");
            string name = CString.XmlGet(content, "name");

            bool ok;
            if (!CString.Contains(content, "<designDoc>"))
            {
                string designPath = common.Control.GetTablePath(common.Control.DbType.Design, id);

                string designDoc = CIO.LoadData(designPath);
                string designContent = CString.XmlGet(designDoc, "Design");
                content += CString.XmlMakeTag("designDoc", designContent);
            }

            string path = common.Control.GetTablePath(common.Control.DbType.Form, id);
            byte[] fillerbook;
            ok = CIO.LoadDataBuffer(path, out fillerbook);
            if (!ok)
            {
                return false;
            }

            byte[] outBuffer;
            ok = api.pdfform.Control.GeneratePdfForm(content, fillerbook, out outBuffer);
            if (!ok)
            {
                return false;
            }

            KnownFolder folder = KnownFolder.Downloads;
            string baseFolder = KnownFolders.GetPath(folder);
            string fileName = name + ".pdf";
            path = common.Control.GetAvailableName(baseFolder, fileName);

            ok = CIO.WriteDataBuffer(path, outBuffer);
            if (!ok)
            {
                return false;
            }

            outPath = path;
            return true;
        }

        /// <summary>
        /// fillerId names the sheet here; the CSV bytes are decoded as UTF-8 and returned inside
        /// &lt;csv&gt;.
        /// </summary>
        public static string GetFormData(string content)
        {
            string fillerId = CString.XmlGet(content, "fillerId");

            string path = common.Control.GetTablePath(common.Control.DbType.Sheet, fillerId);

            byte[] outBuffer = null;

            bool ok = CIO.LoadDataBuffer(path, out outBuffer);
            if (!ok)
            {
                return common.Control.GetResult(false);
            }

            string result = CBuffer.BytesToUTF8String(outBuffer);

            string strXmlData = CString.XmlMakeTag("csv", result);

            return common.Control.GetResult(true, strXmlData);
        }

        /// <summary>
        /// The data folder path goes back as the bare content of &lt;data&gt;, with no tag of its
        /// own.
        /// </summary>
        public static string GetBasePath()
        {
            string path = common.Control.GetDbPath("");

            return common.Control.GetResult(true, path);
        }

        /// <summary>
        /// Reads &lt;ppf&gt;&lt;Design&gt; from the stored design file, so it expects the wrapping
        /// that AddFiller writes. It returns that design as a single filler_0 entry, together with
        /// the id and the id's decoded name.
        /// </summary>
        public static string GetDesign(string content)
        {
            string fillerId = CString.XmlGet(content, "fillerId");

            string path = common.Control.GetTablePath(common.Control.DbType.Design, fillerId);

            string doc = CIO.LoadData(path);
            bool ok = doc != "" ? true : false;
            if (!ok)
            {
                return common.Control.GetResult(false);
            }

            string ppfDoc = CString.XmlGet(doc, "ppf");
            string designContent = CString.XmlGet(ppfDoc, "Design");

            string id = fillerId;
            string title = CBuffer.Base64StringToUTF8String(id);

            string item0 = "";
            item0 += CString.XmlMakeTag("id", id);
            item0 += CString.XmlMakeTag("name", title);
            item0 += CString.XmlMakeTag("design", designContent);

            string name = "filler_" + 0;
            string item1 = CString.XmlMakeTag(name, item0);

            string strXmlData = CString.XmlMakeTag("content", item1);

            return common.Control.GetResult(true, strXmlData);
        }

        /// <summary>
        /// The PDF bytes go back Base64-encoded as the bare data.
        /// </summary>
        public static string GetPdf(string content)
        {
            byte[] buffer;
            bool ok = _GetPdfBuffer(content, out buffer);
            if (!ok)
            {
                return common.Control.GetResult(false);
            }

            string data = CBuffer.BytesToBase64String(buffer);

            return common.Control.GetResult(true, data);
        }

        public static bool GetPdfBuffer(string content, out byte[] outBuffer)
        {
            return _GetPdfBuffer(content, out outBuffer);
        }
        /// <summary>
        /// outBuffer receives whatever LoadDataBuffer produced, so check the returned flag before
        /// using it.
        /// </summary>
        static bool _GetPdfBuffer(string content, out byte[] outBuffer)
        {
            outBuffer = null;

            string fillerId = CString.XmlGet(content, "fillerId");

            string path = common.Control.GetTablePath(common.Control.DbType.Form, fillerId);

            byte[] buffer;
            bool ok = CIO.LoadDataBuffer(path, out buffer);

            outBuffer = buffer;
            return ok;
        }

        /// <summary>
        /// Only builds the path; the file may not exist.
        /// </summary>
        public static string GetPdfPath(string content)
        {
            string fillerId = CString.XmlGet(content, "fillerId");

            string path = common.Control.GetTablePath(common.Control.DbType.Form, fillerId);

            return common.Control.GetResult(true, path);
        }

        /// <summary>
        /// Appends field data to the sheet's CSV. When the file does not exist yet, a header built
        /// from the design named by the decoded sheetId is written first; if that header cannot be
        /// made, the data is appended without one.
        /// </summary>
        public static string SaveDataFiller(string data)
        {
            string sheetId = CString.XmlGet(data, "sheetId");
            string strFieldData = CString.XmlGet(data, "csv");

            string dataTitle = CBuffer.Base64StringToUTF8String(sheetId);

            string path = common.Control.GetTablePath(common.Control.DbType.Sheet, sheetId);

            if (!CIO.FileExists(path))
            {
                string csv;
                bool ok0 = FillerbookControl.GetDesignCsv(dataTitle, out csv);
                if (ok0)
                {
                    FillerbookControl.SaveDataHeader(path, csv);
                }
            }

            bool ok = CIO.AppendData(path, strFieldData);

            return common.Control.GetResult(ok);
        }

        /// <summary>
        /// Returns the whole sheet file as the data, and ok is set whatever was read.
        /// </summary>
        public static string QueryDataFiller(string data)
        {
            string workbookId = CString.XmlGet(data, "workbookId");
            string sheetId = CString.XmlGet(data, "sheetId");
            string topCount = CString.XmlGet(data, "topCount");
            string recordBase = CString.XmlGet(data, "recordBase");
            string fields = CString.XmlGet(data, "fields");
            string asc = CString.XmlGet(data, "asc");

            string path = common.Control.GetTablePath(common.Control.DbType.Sheet, sheetId);

            // data download
            string cont = CIO.LoadData(path);

            return common.Control.GetResult(true, cont);
        }

        public static string GetFillerbook(string data)
        {
            return FillerbookControl.GetFillerbook(data);
        }

        /// <summary>
        /// FillerbookControl.AddFiller makes the record and its id, and the record is wrapped in
        /// &lt;ppf&gt;. A preprinted design is saved whole as the DesignPreprinted file, then saved
        /// again without &lt;images&gt; as the Design file; other forms get only the Design file.
        /// The optional pdf is either a &lt;path&gt; to a file to copy in or Base64 bytes, and it
        /// is stored as the Form file. A failed write answers &lt;error&gt;saveError&lt;/error&gt;,
        /// and files written before it stay in place.
        /// </summary>
        public static string AddFiller(string data, string design, string pdf)
        {
            string fillerId;
            string recordData;
            string fillerName;
            bool ok = FillerbookControl.AddFiller(data, design, out fillerId, out recordData, out fillerName);

            if (!ok)
            {
                return common.Control.GetResult(false, CString.XmlMakeTag("error", "saveError"));
            }

            string designPath;
            string content = CString.XmlMakeTag("ppf", recordData);

            string formType = CString.XmlGet(recordData, "formType");
            if (formType == "preprinted")
            {
                designPath = common.Control.GetTablePath(common.Control.DbType.DesignPreprinted, fillerId);
                ok = CIO.WriteData(designPath, content);
                if (!ok)
                {
                    return common.Control.GetResult(false, CString.XmlMakeTag("error", "saveError"));
                }

                content = CString.XmlRemove(content, "images");
            }

            designPath = common.Control.GetTablePath(common.Control.DbType.Design, fillerId);
            ok = CIO.WriteData(designPath, content);
            if (!ok)
            {
                return common.Control.GetResult(false, CString.XmlMakeTag("error", "saveError"));
            }

            // Without a pdf the filler is still created, but it has no Form file for GetPdf to
            // read.
            if (pdf == "")
            {
                string data0 = CString.XmlMakeTag("fillerId", fillerId);
                return common.Control.GetResult(true, data0);
            }

            designPath = common.Control.GetTablePath(common.Control.DbType.Form, fillerId);

            byte[] buffer = null;

            if (CString.Contains(pdf, "<path>"))
            {
                string path = CString.XmlGet(pdf, "path");
                ok = CIO.LoadDataBuffer(path, out buffer);
                if (!ok)
                {
                    return common.Control.GetResult(false, CString.XmlMakeTag("error", "saveError"));
                }
            }
            else
            {
                buffer = CBuffer.Base64StringToBytes(pdf);
            }

            ok = CIO.WriteDataBuffer(designPath, buffer);
            if (!ok)
            {
                return common.Control.GetResult(false, CString.XmlMakeTag("error", "saveError"));
            }

            string resultData = CString.XmlMakeTag("fillerId", fillerId);
            return common.Control.GetResult(true, resultData);
        }

        /// <summary>
        /// Passed to FillerbookControl, which builds the whole reply.
        /// </summary>
        public static string UpdateFiller(string data)
        {
            return FillerbookControl.UpdateFiller(data);
        }

        public static string RemoveFiller(string data)
        {
            return FillerbookControl.RemoveFiller(data);
        }

    }
}
