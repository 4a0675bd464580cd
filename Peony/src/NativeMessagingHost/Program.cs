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
            string strJson, strCsv;
            bool blnRun = App.CommandProcess.Process(cmd, msg, out strJson, out strCsv);
            
            CCollection result = new CCollection();
            result.Add("cmd", cmd);
            result.Add("result", strJson);
            result.Add("data", strCsv);

            return result;
        }
    }
}
