/*
 * Maps a command name to the code that produces its result string. The database-style commands
 * pass the request's "data" item, and for addFiller also its "design" and "pdf" items, to the
 * db.Control method of the same name and use its string as the result. The file, folder, registry
 * and shell commands are handled here, using the "path" value read from the "param" item, and wrap
 * their outcome with GetResult. Process reports through outResult and always returns true, even
 * for unknown commands, which leave outResult empty.
 */
using System;
using System.Linq;

using App.Util;

using Zentafen.AceReg;

using Generic.Util;

namespace App
{
    class CommandProcess
    {
        /// <summary>
        /// Both the ok flag and the optional data go to common.Control.GetResult, so every locally
        /// handled case formats its reply the same way; data defaults to empty for cases that only
        /// report success or failure.
        /// </summary>
        static string GetResult(bool ok, string data = "")
        {
            return common.Control.GetResult(ok, data);
        }

        public static bool Process(string cmd, CCollection items, out string outResult, out string outData)
        {
            // All three values are read before the switch, so every case shares the same param,
            // content and path, even cases that ignore them.
            string theParam = CString.ToStr(items.Item("param"));
            string theContent = CString.ToStr(items.Item("data"));
            string thePath = CString.XmlGet(theParam, "path");

            string result = "";
            string data = "";

            bool ok;
            byte[] buffer;

            AceReg reg = null;

            switch (cmd)
            {
                // Each of these cases hands theContent, or nothing, to db.Control and copies the
                // returned string into result unchanged.
                case "downloadPdfForm":
                    result = db.Control.DownloadPdfForm(theContent);
                    break;

                case "getPdfPath":
                    result = db.Control.GetPdfPath(theContent);
                    break;

                case "getDesign":
                    result = db.Control.GetDesign(theContent);
                    break;

                case "getBasePath":
                    result = db.Control.GetBasePath();
                    break;

                case "downloadCsv":
                    result = db.Control.DownloadCsv(theContent);
                    break;

                case "getFormData":
                    result = db.Control.GetFormData(theContent);
                    break;

                case "saveDataFiller":
                    result = db.Control.SaveDataFiller(theContent);
                    break;

                case "queryDataFiller":
                    result = db.Control.QueryDataFiller(theContent);
                    break;

                case "getFillerbook":
                    result = db.Control.GetFillerbook(theContent);
                    break;

                case "removeFiller":
                    result = db.Control.RemoveFiller(theContent);
                    break;

                case "updateFiller":
                    result = db.Control.UpdateFiller(theContent);
                    break;

                case "addFiller":
                    // Only addFiller reads the "design" and "pdf" items; they come straight from
                    // the collection, not from the param XML.
                    string theDesign = CString.ToStr(items.Item("design"));
                    string thePdf = CString.ToStr(items.Item("pdf"));
                    result = db.Control.AddFiller(theContent, theDesign, thePdf);
                    break;

                case "count":
                    result = db.Control.Count();
                    break;

                case "checkCred":
                    result = db.Control.CheckCred();
                    break;

                case "cred":
                    result = db.Control.Cred(theContent);
                    break;

                case "init":
                    result = db.Control.Init();
                    break;

                case "setIni":
                    result = db.Control.SetIni(theContent);
                    break;

                case "getIni":
                    result = db.Control.GetIni(theContent);
                    break;

                case "open":
                    // ok only records whether the file existed at check time; Explorer is started
                    // either way, and the reply carries just that flag.
                    ok = CIO.FileExists(thePath);
                    // Embedded double quotes are stripped so the path stays one quoted argument
                    // after "/select,". For example, a path of C:\a"b.pdf becomes /select,
                    // "C:\ab.pdf", which makes Explorer open the containing folder with the file
                    // highlighted.
                    string args = "/select, \"" + (thePath ?? "").Replace("\"", "") + "\"";
                    System.Diagnostics.Process.Start("explorer.exe", args);
                    result = GetResult(ok);
                    break;

                case "openFolder":
                    // As with open, the folder is opened whatever DirExists returned, and ok only
                    // reports whether it existed.
                    ok = CIO.DirExists(thePath);
                    Tool.OpenFolder(thePath);
                    result = GetResult(ok);
                    break;

                case "getFolderPath":
                    string name = CString.XmlGet(theParam, "name");

                    // Downloads is the default, so any name other than "Documents" resolves to
                    // Downloads. For example, "Music" or an empty name both give the Downloads
                    // path.
                    KnownFolder folder = KnownFolder.Downloads;
                    if (name == "Downloads")
                    {
                        folder = KnownFolder.Downloads;
                    }
                    else if (name == "Documents")
                    {
                        folder = KnownFolder.Documents;
                    }
                    // thePath is reused to hold the resolved folder, which goes back as result
                    // data with ok fixed at true.
                    thePath = KnownFolders.GetPath(folder);
                    result = GetResult(true, thePath);
                    break;

                case "getAppDataPath":
                    // The current user's application data folder from .NET is returned as data,
                    // and no existence check is made.
                    thePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    result = GetResult(true, thePath);
                    break;

                case "regGetValue":
                    reg = new AceReg();
                    // The registry key and value name both come from the param XML, and whatever
                    // getValue returns is sent back with ok set to true.
                    string theKey = CString.XmlGet(theParam, "key");
                    string theName = CString.XmlGet(theParam, "name");
                    string theValue = reg.getValue(theKey, theName);
                    result = GetResult(true, theValue);
                    break;

                case "dirExists":
                    // Any exception from the check becomes a failed result, so this case reports
                    // false instead of throwing out of Process.
                    try
                    {
                        ok = CIO.DirExists(thePath);
                        result = GetResult(ok);
                    }
                    catch (Exception e)
                    {
                        string message = e.Message;
                        result = GetResult(false);
                    }
                    break;

                case "dirCreate":
                    try
                    {
                        // MakeFullDir's return value decides ok, and an exception here also
                        // produces a plain failure with no message in the reply.
                        ok = CIO.MakeFullDir(thePath);
                        result = GetResult(ok);
                    }
                    catch (Exception e)
                    {
                        string message = e.Message;
                        result = GetResult(false);
                    }
                    break;

                case "dirRemove":
                    try
                    {
                        ok = CIO.RemoveDir(thePath);
                        result = GetResult(ok);
                    }
                    catch (Exception e)
                    {
                        string message = e.Message;
                        result = GetResult(false);
                    }
                    break;

                case "exists":
                    try
                    {
                        ok = CIO.FileExists(thePath);
                        result = GetResult(ok);
                    }
                    catch (Exception e)
                    {
                        string message = e.Message;
                        result = GetResult(false);
                    }
                    break;

                case "remove":
                    try
                    {
                        // A missing file and a thrown exception both end up as a false result, so
                        // the caller cannot tell which one happened.
                        ok = CIO.DeleteFile(thePath);
                        result = GetResult(ok);
                    }
                    catch (Exception e)
                    {
                        string message = e.Message;
                        result = GetResult(false);
                    }
                    break;

                case "save":
                    try
                    {
                        // The content is treated as base64 and decoded to bytes before writing. A
                        // decoding error or a write error falls into the catch and yields a failed
                        // result.
                        buffer = CBuffer.Base64StringToBytes(theContent);
                        ok = CIO.WriteDataBuffer(thePath, buffer);
                        result = GetResult(ok);
                    }
                    catch (Exception e)
                    {
                        string message = e.Message;
                        result = GetResult(false);
                    }
                    break;

                case "get":
                    break;
            }

            // outData is copied from data, which no case assigns, so every reply travels in
            // outResult.
            outResult = result;
            outData = data;

            return true;
        }

    }
}
