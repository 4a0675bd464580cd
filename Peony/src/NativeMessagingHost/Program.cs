/*
 * Handles one message by reading its "cmd" (a null item becomes "" through the concatenation) and
 * passing the command and the whole message to App.CommandProcess.Process. It returns a new
 * collection holding cmd, result and data.
 */
using System.Diagnostics;
using Generic.Util;

namespace NativeMessagingHost
{
    class Program
    {
        public static CCollection postMessage(CCollection msg) {
            return _Process(msg);
        }
        private static CCollection _Process(CCollection msg)
        {
            string cmd = "" + msg.Item("cmd");
            string strResult, strData;
            bool blnRun = App.CommandProcess.Process(cmd, msg, out strResult, out strData);
            
            CCollection result = new CCollection();
            result.Add("cmd", cmd);
            result.Add("result", strResult);
            result.Add("data", strData);

            return result;
        }
    }
}
