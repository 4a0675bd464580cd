/*
 * Turns a server reply collection into a uniform status record, trims a path to its bare file
 * name, counts the objects on every page of a document, bundles a design export, and
 * Base64-encodes text. The methods are static and independent of one another. Only the object
 * counter touches shared state: it moves the document's current page and then puts it back.
 */
using System;
using System.Windows.Forms;
using Generic.Util;
using SelvaNex.AceView;
using Doc_Export = App.Doc.Export;


namespace App.Util
{
    public class Utility
    {
        public static CCollection ParseResult(CCollection result)
        {
            // An empty reply yields a collection holding only ok set to false, so callers cannot
            // expect the other keys in that case.
            if (CString.IsEmpty(result))
            {
                var v = new CCollection();
                v.Add("ok", false);

                return v;
            }

            var validSession = true;
            var integrity = true;
            // Prefixing with an empty string turns a missing item into text, so a null and an
            // empty data entry both fall back to the data element inside the result XML.
            var data = "" + result.Item("data");
            if (data == "")
            {
                var encoded = "" + result.Item("result");
                data = CString.XmlGet(encoded, "data");

            }

            var decoded = "" + result.Item("result");
            var ok = CString.XmlGet(decoded, "ok");
            var ok_bool = CString.ToBool(ok);

            CCollection ver = new CCollection();

            // validSession and integrity are always true here, and ok comes solely from the ok
            // element of the result XML.
            ver.Add("ok", ok_bool);
            ver.Add("validSession", validSession);
            ver.Add("integrity", integrity);
            ver.Add("data", data);
            ver.Add("result", decoded); 

            return ver;
        }

        public static string GetName(string path)
        {
            var name = path.Replace("/", "\\");
            if (CString.Contains(name, "\\"))
            {
                name = CString.RevGetPartAfter(name, "\\");
            }
            if (CString.Contains(path, "."))
            {
                name = CString.RevGetPartBefore(name, ".");
            }

            return name;
        }

        public static string GetResultValue(CCollection ccResult, string key)
        {
            var decoded = "" + ccResult.Item("result");
            return CString.XmlGet(decoded, key);
        }

        public static bool IsDocEmpty(Document vdoc)
        {
            return _GetDocFieldCount(vdoc) == 0;
        }

        private static int _GetDocFieldCount(Document vdoc) 
        {
            var startPage = vdoc.PageIndex;
            var pageCount = vdoc.PageCount;
            var fieldCount = 0;
            // Counts are read page by page by switching the current page, so pages holding 2, 0
            // and 3 objects give 5. The start page is restored afterwards so the caller's view is
            // unchanged.
            for (var index = 0; index < pageCount; index++)
            {
                vdoc.PageIndex = index;
                fieldCount += vdoc.GetObjectCount();
            }

            vdoc.PageIndex = startPage;
            return fieldCount;
        }


        public static CCollection GetDesignDoc(Document vdoc)
        {
            var doc = Doc_Export.exportDoc(vdoc);

            var sdoc = Doc_Export.exportStringDoc(doc);	// doc exportado

            var fresult = new CCollection();
            fresult.Add("doc", doc);
            fresult.Add("sdoc", sdoc);
            return fresult;

        }

        public static string btoa(string toEncode) {
        // Code page 28591 is ISO-8859-1, one byte per character, so é becomes the byte 0xE9 and
        // encodes to 6Q==.
        byte[] toEncodeAsBytes  = System.Text.Encoding.GetEncoding(28591).GetBytes(toEncode);
        string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
        return returnValue;
        }

    }

}
