/*
 * Handles filler designs stored as files under the database path. _GetDesignFiles lists the design
 * files and, when the folder holds none, first copies a sample design, form and sheet from the
 * Base folder in the application directory. GetFillerbook turns that list into XML entries whose
 * id is the base64 of the name before the extension, the same id form that AddFiller and
 * GetDesignCsv derive from a name. UpdateFiller, RemoveFiller and GetDesignCsv find each filler's
 * design, sheet and form files through common.Control.GetTablePath by type and id. AddFiller only
 * builds a record string and writes nothing.
 */
using System;
using System.Linq;
using System.IO;

using Generic.Util;
using Generic.Util.Text;

namespace App.db
{
    public class FillerbookControl
    {
        /// <summary>
        /// Returns false with a null list if the folder cannot be listed; seeding only happens when
        /// the first listing succeeds but finds no design files.
        /// </summary>
        static bool _GetDesignFiles(out Collection outList)
        {
            outList = null;

            string filePath = common.Control.GetDbPath("");

            Collection list;
            string fileExt = "*." + common.Control.ExtDesign;
            bool ok = CIO.GetFilesInFolder(filePath, fileExt, out list);
            if (!ok)
            {
                return false;
            }

            if (list.Count == 0)
            {
                // copy from sample
                string extDesign = common.Control.ExtDesign;

                // The sources are Base\Sample.<ext> under the application base directory, and each
                // copy lands as Sample.<ext> directly in the database folder.
                string subSampleFile = "Base" + "\\" + "Sample" + "." + extDesign;
                string subDestFile = "Sample" + "." + extDesign;

                string subSampleFormFile = "Base" + "\\" + "Sample" + "." + common.Control.ExtForm;
                string subDestFormFile = "Sample" + "." + common.Control.ExtForm;

                string subSampleCsvFile = "Base" + "\\" + "Sample" + "." + common.Control.ExtSheet;
                string subDestCsvFile = "Sample" + "." + common.Control.ExtSheet;

                string samplePath = common.Control.Path(AppDomain.CurrentDomain.BaseDirectory, subSampleFile);
                string destPath = common.Control.Path(filePath, subDestFile);
                ok = CIO.CopyFile(samplePath, destPath);

                samplePath = common.Control.Path(AppDomain.CurrentDomain.BaseDirectory, subSampleFormFile);
                destPath = common.Control.Path(filePath, subDestFormFile);
                ok = CIO.CopyFile(samplePath, destPath);

                samplePath = common.Control.Path(AppDomain.CurrentDomain.BaseDirectory, subSampleCsvFile);
                destPath = common.Control.Path(filePath, subDestCsvFile);
                ok = CIO.CopyFile(samplePath, destPath);
            }

            // The folder is listed again so the freshly copied sample design appears in the
            // returned list.
            ok = CIO.GetFilesInFolder(filePath, fileExt, out list);
            if (!ok)
            {
                return false;
            }

            outList = list;

            return ok;
        }

        public static string GetFillerbook(string data)
        {
            Collection list;
            bool ok = _GetDesignFiles(out list);

            if (!ok)
            {
                return common.Control.GetResult(false, CString.XmlMakeTag("error", "queryError"));
            }

            CCollection docSet = new CCollection();

            string name;
            string fillerName;
            string fillerId;
            string item0;

            int count = list.Count;

            string item = "";
            for (int i = 0; i < count; i++)
            {
                name = CString.ToStr(list.Item(i));

                // The display name is the file name with its extension cut at "." by
                // RevGetPartBefore, and its UTF-8 base64 form becomes the id that other calls use
                // to find the filler's files.
                fillerName = CString.RevGetPartBefore(name, ".");
                fillerId = CBuffer.UTF8ToBase64(fillerName);
                item0 = "";
                item0 += CString.XmlMakeTag("id", fillerId);
                item0 += CString.XmlMakeTag("name", fillerName);
                item0 += CString.XmlMakeTag("design", "");	// filler design doc will be fetched by getDesign()

                // Each entry tag takes its loop index, as in filler_0, filler_1 and so on, which
                // keeps the tags distinct inside the content element.
                name = "filler_" + i;
                item += CString.XmlMakeTag(name, item0);
            }

            string strXmlData = CString.XmlMakeTag("content", item);

            return common.Control.GetResult(true, strXmlData);
        }

        public static string UpdateFiller(string data)
        {
            CCollection companyInfo = null;
            string companyId = common.Control.GetCompanyId(companyInfo);

            string workbookId = CString.XmlGet(data, "workbookId");
            string fillerId = CString.XmlGet(data, "fillerId");
            string content = CString.XmlGet(data, "content");

            // Content with no '<' is taken to be base64 and decoded to UTF-8 text; content that
            // already looks like XML is used as is.
            if (!CString.Contains(content, @"<"))
            {
                content = CBuffer.Base64StringToUTF8String(content);
            }

            bool ok;
            string path = common.Control.GetTablePath(common.Control.DbType.Design, fillerId);

            // An empty load counts as a missing design, and the call fails before anything is
            // written.
            string idx = CIO.LoadData(path);
            ok = idx != "" ? true : false;
            if (!ok) { return common.Control.GetResult(false); }

            // Only the Design element is replaced, so the rest of the stored document is kept when
            // it is written back.
            idx = CString.XmlSet(idx, "Design", content);
            ok = CIO.WriteData(path, idx);
            if (!ok) { return common.Control.GetResult(false); }

            // remove saved data
            string pth = common.Control.GetTablePath(common.Control.DbType.Sheet, fillerId);
            // The deletion result is not checked, and the call returns success once the design
            // write has succeeded.
            ok = CIO.DeleteFile(pth);

            string item = CString.XmlMakeTag("fillerId", fillerId);

            return common.Control.GetResult(true);
        }

        /// <summary>
        /// Nothing is saved here: the caller gets the record XML, the name, and an id computed the
        /// same way GetFillerbook computes it, from the base64 of the name.
        /// </summary>
        public static bool AddFiller(string data, string design, out string outId, out string outRecordData, out string outFillerName)
        {
            outId = "";
            outRecordData = "";

            string companyId = common.Control.GetCompanyId();

            string workbookId = CString.XmlGet(data, "workbookId");
            string recordName = CString.XmlGet(data, "name");

            string designDoc = design;

            // As in UpdateFiller, a design without '<' is decoded from base64 before it is stored
            // in the record.
            if (!CString.Contains(designDoc, @"<"))
            {
                designDoc = CBuffer.Base64StringToUTF8String(designDoc);
            }

            string column_types = CString.XmlGet(designDoc, "column_types");
            string doc_csv = CString.XmlGet(designDoc, "csv");

            string recordData = _GetFillerRecord(companyId, workbookId, recordName, designDoc);

            outRecordData = recordData;
            outFillerName = recordName;
            outId = CBuffer.UTF8ToBase64(recordName);

            return true;
        }

        public static bool SaveDataHeader(string sDataPath, string csv)
        {
            return _SaveDataHeader(sDataPath, csv);
        }

        public static bool GetDesignCsv(string sFillerName, out string outCsv)
        {
            outCsv = "";

            string fillerId = CBuffer.UTF8ToBase64(sFillerName);

            string path = common.Control.GetTablePath(common.Control.DbType.Design, fillerId);

            string idx = CIO.LoadData(path);
            bool ok = idx != "" ? true : false;
            if (!ok) { return false; }

            // The CSV is nested two levels deep: first the "ppf" element is read from the stored
            // file, then the "csv" element inside it. An empty file makes the method return false.
            string designDoc = CString.XmlGet(idx, "ppf");
            string csv = CString.XmlGet(designDoc, "csv");

            outCsv = csv;

            return true;
        }

        static bool _SaveDataHeader(string path, string csv)
        {
            // Only the first parsed row is kept, joined with commas and followed by
            // common.Control.CRLF. For example, a CSV of "Name,Qty" followed by "Pen,3" writes
            // just the header line Name,Qty.
            CArray exportedTableGrid = CCsv.Parse(csv);
            CArray exportedTableHeader = (CArray)exportedTableGrid.Get(0);

            string content = exportedTableHeader.Stringify(",");
            content += common.Control.CRLF;

            bool ok = CIO.WriteData(path, content);
            if (!ok) { return false; }

            return ok;
        }

        private static string _GetFillerRecord(
            string sCompanyId, string sWorkbookId, string sName, string sContent)
        {
            // The same timestamp fills both the creation and update fields, so a new record starts
            // with them equal. ChildCount and Status both start at 0.
            string startTime = common.Control.NowDateTime();

            int childCount = 0;
            CCollection fillerRec = new CCollection();
            // The company and workbook ids are converted to numbers with ToLong before being
            // stored, while Name and Design stay strings.
            fillerRec.Add("CompanyId", CString.ToLong(sCompanyId));
            fillerRec.Add("WorkbookId", CString.ToLong(sWorkbookId));
            fillerRec.Add("Name", sName);
            fillerRec.Add("Design", sContent);
            fillerRec.Add("ChildCount", childCount);
            fillerRec.Add("CreationDateTime", startTime);
            fillerRec.Add("UpdateDateTime", startTime);
            fillerRec.Add("Status", CString.ToInt("0"));
            fillerRec.Add("Info", "");

            string recordData = api.util.XMLUtil.Stringify(fillerRec);
            return recordData;
        }


        public static string RemoveFiller(string data)
        {
            CCollection rData = null;
            string companyId = common.Control.GetCompanyId(rData);

            string filePath = common.Control.GetDbPath("");

            string workbookId = CString.XmlGet(data, "workbookId");
            string fillerId = CString.XmlGet(data, "fillerId");

            bool ok;

            string path = common.Control.GetTablePath(common.Control.DbType.Sheet, fillerId);
            // This result is overwritten on the next line, so a failure to delete the sheet data
            // does not affect the outcome.
            ok = CIO.DeleteFile(path);

            path = common.Control.GetTablePath(common.Control.DbType.Design, fillerId);
            ok = CIO.DeleteFile(path);

            path = common.Control.GetTablePath(common.Control.DbType.Form, fillerId);
            // The delete call comes before "&& ok", so the form file is removed even when the
            // design delete failed; the result is true only if both the design and form deletions
            // succeed.
            ok = CIO.DeleteFile(path) && ok;

            if (!ok)
            {
                return common.Control.GetResult(false, CString.XmlMakeTag("error", "deleteError"));
            }

            return common.Control.GetResult(true);
        }
    }
}
