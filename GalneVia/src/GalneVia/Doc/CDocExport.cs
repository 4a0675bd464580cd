/*
 * Serializes an in-memory document into script lines of the form doc.Name=value or
 * doc.Method(args), which CDocImport replays one line at a time. GetMemDocument empties the shared
 * output collection and writes the global attributes first. It then writes, for each page, a
 * separator, a PageIndex property, a SetPageAttrib call, one AddObject call per object and a
 * closing StorePage call. When a file path is given, image and file objects may also be copied
 * into a companion folder beside it, and their Data is redirected to the copy. The collection is
 * owned here, so callers read it and then call Clear, as CDocIO.SaveScript does.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Specialized;

using System.Drawing;

using GalneVia.Draw;
using GalneVia.Util;
using GalneVia.OM;

using SelvaNex.AceView;

using Generic.Util;

namespace GalneVia.Doc
{
    internal class CDocExport
    {
        /// <summary>
        /// Neither marker begins with doc., so CDocImport.RunScriptLine skips both lines when the
        /// script is reloaded.
        /// </summary>
        const string DOC_START_MARK = "'AC.1.2.04..";
        const string SECTION_SEP_MARK = "'-----------------------------------------------------";

        /// <summary>
        /// Each CObjectMaster stores keywords under these name, section and key strings.
        /// CDocMemImport uses the same SEC_AceData and KEY_AceObject pair to find objects again.
        /// </summary>
        const string NAM_AceObject = "namObject";
        const string SEC_AceProperty = "secProp";
        const string SEC_AceData = "secData";
        const string KEY_AceObject = "keyObject";
        const string KEY_AceFileName = "FileName";
        const string KEY_AceBuffer = "Buffer";
        const string KEY_AceImage = "Image";
        const string SSEP_Dir = "\\";
        const string SSEP_Value = "=";
        const string STR_Dot = ".";

        Document m_document;
        CDoc m_clsDoc;
        /// <summary>
        /// GetMemDocument returns this same live collection rather than a copy, so its contents
        /// last only until Clear is called.
        /// </summary>
        StringCollection m_colDocument = null;

        /// <summary>
        /// An empty value turns off SaveMemFile. SaveMemFile also empties it when the companion
        /// folder cannot be created, so later objects skip saving too.
        /// </summary>
        string m_strFile;
        /// <summary>
        /// Computed on the first image or file object of an export and reused for all later objects
        /// in that export.
        /// </summary>
        string m_strFolder;
        /// <summary>
        /// Holds the folder name alone, which is used to build the relative path written into
        /// object Data.
        /// </summary>
        string m_strChildFolder;

        /// <summary>
        /// Appended to every property and method line; because it is empty, lines carry no
        /// terminator.
        /// </summary>
        string LINEEND_SEP = "";

        public CDocExport(Document document, CDoc clsDoc)
        {
            m_document = document;
            m_clsDoc = clsDoc;
            m_colDocument = new StringCollection();
        }

        /// <summary>
        /// Folder state is reset on each call, so every export picks a fresh companion folder.
        /// Passing an empty file name writes no embedded files.
        /// </summary>
        public StringCollection GetMemDocument(string file)
        {
            m_strFile = file;
            m_strFolder = "";
            m_strChildFolder = "";

            Clear();
            DocumentToCollection();
            return m_colDocument;
        }

        public void Clear() { m_colDocument.Clear(); }

        // Private Members
        void DocumentToCollection()
        {
            DocumentGlobalAttribToCollection();

            int nPageCount = m_document.PageCount;

            for (int i = 0; i < nPageCount; i++)
            {
                CPage page = m_clsDoc.GetPage(i);
                CObjectMaster objList = page.omObjectList;

                string s = SECTION_SEP_MARK;
                AddToCollection(s);
                // PageIndex comes before the page's SetPageAttrib and AddObject lines, so on
                // reload the index is set before they run, and StorePage follows them.
                AddToCollection(ToPropertyString("PageIndex", "" + i));

                s = ToPageAttribString(page);
                AddToCollection(ToMethodString("SetPageAttrib", s));

                PageObjectsToCollection(objList, i);
                AddToCollection(ToMethodString("StorePage", ""));
            }
            // Closes the last page. With zero pages the output is just the global block and this
            // one line.
            AddToCollection(SECTION_SEP_MARK);
        }

        /// <summary>
        /// Joins the page's property keywords as key=val pairs separated by ';', skipping keys with
        /// empty names. The result is wrapped in double quotes so that it reaches SetPageAttrib as
        /// one quoted argument. Example: keys Color=red and Size=2 give "Color=red;Size=2".
        /// </summary>
        string ToPageAttribString(CPage page)
        {
            CObjectMaster objMaster = page.omPageAttrib;
            string key, val, s;

            int count = objMaster.GetKeywordCount(NAM_AceObject, SEC_AceProperty);

            s = "";
            for (int j = 0; j < count; j++)
            {
                key = objMaster.GetKeywordName(NAM_AceObject, SEC_AceProperty, j);
                if (key.Length > 0)
                {
                    val = (string)objMaster.GetKeywordValue(NAM_AceObject, SEC_AceProperty, j);
                    s = s + key + "=" + val;
                    if (j != count - 1) s += ";";
                }
            }

            s = "\"" + s + "\"";
            return s;
        }

        /// <summary>
        /// SaveMemFile may replace obj.Data, so it must run before ObjectToString reads Data. Text
        /// and table objects with empty Data are left out; every other type is written even when
        /// its Data is empty.
        /// </summary>
        void PageObjectsToCollection(CObjectMaster objectList, int nPage)
        {
            int count = objectList.Count();
            string objName, s;
            CObject obj;
            for (int j = 0; j < count; j++)
            {
                objName = objectList.GetObjectName(j);
                obj = (CObject)objectList.GetObjectKeywordValue(objName, SEC_AceData, KEY_AceObject);

                if (obj != null)
                {
                    if (obj.Type == CObject.IMAGE || obj.Type == CObject.FILE)
                    {
                        SaveMemFile(obj, nPage);
                    }

                    s = ObjectToString(obj);
                    if (obj.Data.Length > 0 || (obj.Type != CObject.TEXT && obj.Type != CObject.TABLE))
                        AddToCollection(ToMethodString("AddObject", s));
                }
            }
        }

        /// <summary>
        /// Builds the nine comma-separated AddObject arguments in the order RunMethod reads them
        /// back: quoted name, type, X, Y, W, H, quoted data, quoted format and quoted property
        /// list. Data, format and the property list each pass through CCD.ReplaceWithTokens before
        /// being quoted.
        /// </summary>
        string ObjectToString(CObject obj)
        {
            CObjectMaster attrib = obj.omAttrib;

            string key, val, s;
            int count = attrib.GetKeywordCount(NAM_AceObject, SEC_AceProperty);
            s = "";
            for (int j = 0; j < count; j++)
            {
                key = attrib.GetKeywordName(NAM_AceObject, SEC_AceProperty, j);

                if (key.Length > 0)
                {
                    // Concatenating with an empty string turns a null value into "" and any other
                    // value into its ToString text.
                    val = "" + attrib.GetKeywordValue(NAM_AceObject, SEC_AceProperty, j);
                    s = s + key + "=" + val;
                    if (j != count - 1) s += ";";
                }
            }
            // replace tokens
            string dataStr = CCD.ReplaceWithTokens(obj.Data);
            string formatStr = CCD.ReplaceWithTokens(obj.Format);
            s = CCD.ReplaceWithTokens(s);

            return
                "\"" + obj.Name + "\"," +
                "" + obj.Type + "," +
                "" + obj.X + "," +
                "" + obj.Y + "," +
                "" + obj.W + "," +
                "" + obj.H + "," +
                "\"" + dataStr + "\"," +
                "\"" + formatStr + "\"," +
                "\"" + s + "\"";
        }
        /// <summary>
        /// Example: key Unit with value 1 gives doc.Unit=1.
        /// </summary>
        string ToPropertyString(string key, string val)
        {
            return "doc." + key + "=" + val + LINEEND_SEP;
        }
        /// <summary>
        /// Example: StorePage with an empty argument gives doc.StorePage().
        /// </summary>
        string ToMethodString(string key, string arg)
        {
            return "doc." + key + "(" + arg + ")" + LINEEND_SEP;
        }

        void AddToCollection(string s) { m_colDocument.Add(s); }

        /// <summary>
        /// Writes the marker line, then one property line per document-wide setting. Tag and
        /// FontName pass through CString.DQ, and colors pass through CDrawProperty.ColorToString;
        /// GetPropertyParam and ToColor read these back. Every name written here has to match a
        /// keyword that RunProperty checks.
        /// </summary>
        void DocumentGlobalAttribToCollection()
        {
            AddToCollection(DOC_START_MARK + "--global doc attrib--");

            AddToCollection(ToPropertyString("Unit", m_document.Unit.ToString()));
            AddToCollection(ToPropertyString("Tag", CString.DQ(m_document.Tag)));
            AddToCollection(ToPropertyString("PixelMode", m_document.PixelMode.ToString()));
            AddToCollection(ToPropertyString("Orientation", m_document.Orientation.ToString()));
            AddToCollection(ToPropertyString("PageHeight", m_document.PageHeight.ToString()));
            AddToCollection(ToPropertyString("PageWidth", m_document.PageWidth.ToString()));

            AddToCollection(ToPropertyString("MarginLeft", m_document.MarginLeft.ToString()));
            AddToCollection(ToPropertyString("MarginRight", m_document.MarginRight.ToString()));
            AddToCollection(ToPropertyString("MarginTop", m_document.MarginTop.ToString()));
            AddToCollection(ToPropertyString("MarginBottom", m_document.MarginBottom.ToString()));

            AddToCollection(ToPropertyString("PenColor", GalneVia.Draw.CDrawProperty.ColorToString(m_document.PenColor)));
            AddToCollection(ToPropertyString("PenWidth", m_document.PenWidth.ToString()));
            AddToCollection(ToPropertyString("PenStyle", m_document.PenStyle.ToString()));
            AddToCollection(ToPropertyString("PenOn", m_document.PenOn.ToString()));

            AddToCollection(ToPropertyString("FillColor", GalneVia.Draw.CDrawProperty.ColorToString(m_document.FillColor)));
            AddToCollection(ToPropertyString("FillStyle", m_document.FillStyle.ToString()));
            AddToCollection(ToPropertyString("FillOn", m_document.FillOn.ToString()));

            AddToCollection(ToPropertyString("TextColor", GalneVia.Draw.CDrawProperty.ColorToString(m_document.TextColor)));
            AddToCollection(ToPropertyString("LineSpace", m_document.LineSpace.ToString()));

            AddToCollection(ToPropertyString("FontName", CString.DQ(m_document.FontName)));
            AddToCollection(ToPropertyString("FontSize", m_document.FontSize.ToString()));
            AddToCollection(ToPropertyString("FontBold", m_document.FontBold.ToString()));
            AddToCollection(ToPropertyString("FontItalic", m_document.FontItalic.ToString()));
            AddToCollection(ToPropertyString("FontStrikeout", m_document.FontStrikeout.ToString()));
            AddToCollection(ToPropertyString("FontUnderline", m_document.FontUnderline.ToString()));
        }

        /// <summary>
        /// Takes the original path from the FileName key in Data. If that path exists on disk,
        /// nothing is copied and Data stays unchanged. Otherwise the path is cut to its last
        /// segment and prefixed with the page number, so sub\pic.png on page 2 becomes 2_pic.png.
        /// </summary>
        void SaveMemFile(CObject obj, int nPage)
        {
            if (m_strFile == "") return;

            if (m_strFolder == "")
                m_strFolder = GetFolder(m_strFile, out m_strChildFolder);

            string strFilename = CString.GetKeyValue(obj.Data, KEY_AceFileName);

            if (CIO.FileExists(strFilename))
            {
                return;
            }

            if (CString.Contain(strFilename, SSEP_Dir))
                strFilename = CString.RevGetPartAfter(strFilename, SSEP_Dir);

            strFilename = nPage + "_" + strFilename;

            string strFNameRelative = m_strChildFolder + SSEP_Dir + strFilename;
            string strFNameAbsolute = m_strFolder + SSEP_Dir + strFilename;

            // An existing target file is never overwritten, but Data is still redirected to it
            // below.
            if (CIO.FileExists(strFNameAbsolute) == true)
            {
                // file overwrite not allowed
            }
            else
            {
                if (CIO.DirExists(m_strFolder) == false)
                {
                    // When the folder cannot be made, clearing m_strFile stops saving for the rest
                    // of this export, and this object's Data stays unchanged.
                    if (CIO.MakeDir(m_strFolder) == false)
                    {
                        m_strFile = "";
                        return;
                    }
                }

                // save file first
                byte[] pBuffer;
                // A raw Buffer memory property takes precedence. Otherwise an Image is saved with
                // Image.Save unless CImage reports it as a metafile; in that case nothing is
                // written, but Data is still rewritten.
                if (obj.MemPropertyExists(KEY_AceBuffer))
                {
                    pBuffer = (byte[])obj.GetMemProperty(KEY_AceBuffer);
                    if (pBuffer != null)
                        CIO.WriteDataBuffer(strFNameAbsolute, pBuffer);
                }
                else if (obj.MemPropertyExists(KEY_AceImage))
                {
                    CImage imageFormat = new CImage(null);
                    if (imageFormat.IsMetafile(obj) == false)
                    {
                        Image img = (System.Drawing.Image)obj.GetMemProperty(KEY_AceImage);
                        img.Save(strFNameAbsolute);
                    }
                }
            }
            // Data is replaced outright, so any other keys it held are dropped.
            obj.Data = KEY_AceFileName + SSEP_Value + strFNameRelative;
        }

        /// <summary>
        /// Turns slashes into backslashes, takes the file name's stem and appends _files to it.
        /// While a folder of that name exists, it tries _2, _3 and so on. Example: C:/d/doc.txt
        /// gives C:\d\doc_files, or C:\d\doc_files_2 if that folder exists. The folder is only
        /// named here; SaveMemFile creates it.
        /// </summary>
        string GetFolder(string file, out string outChildfolder)
        {
            string str, before, after;
            int index;

            str = file;
            str = CString.ReplaceString(str, "//", "\\");
            str = CString.ReplaceString(str, "/", "\\");

            before = CString.SingleRevSplit(str, "\\", out after);

            after = CString.RevGetPartBefore(after, STR_Dot);

            string folderpath, childfolder, suffix = "_files";
            string childStem = after + suffix;
            index = 1;
            childfolder = childStem;

            folderpath = before + SSEP_Dir;

            while (CIO.DirExists(folderpath + childfolder))
            {
                index++;
                childfolder = childStem + "_" + index;
            }

            outChildfolder = childfolder;

            return folderpath + childfolder;
        }
    }
}
