/*
 * Turns a command and its parameter collection into a packet for the native messaging host. The
 * "data" entry is pulled out as content, and every other entry becomes a markup tag inside
 * "param". For addFiller, the content is split into the text before "<design>", the design element
 * and the pdf element.
 */
using Generic.Util;

namespace App.Storage {
	public class localnative {
		public static CCollection post(string cmd, CCollection param) {
		    string content = ""; // data
			if (param.Exists("data")) {
				content = "" + param.Item("data");
				// Removing "data" changes the caller's collection, and it also keeps data out of
				// the param tags.
				param.Remove("data");
			}

			string p = "";
			int nc = param.Count;
			for (int i=0; i<nc; i++) {
                string key = param.Key(i);
				string s = "" + param.Item(key);
				p = p + CString.XmlMakeTag(key, s);
			}

			CCollection packet = new CCollection();

			if (cmd == "addFiller") {
				string data = CString.GetPartBefore(content, "<design>");
				string design = CString.XmlGet(content, "design");
				string pdf = CString.XmlGet(content, "pdf");

				packet.Add("cmd", cmd);
				if (p != "") {
					packet.Add("param", p);
				}
				packet.Add("data", data);
				packet.Add("design", design);
				packet.Add("pdf", pdf);
				packet.Add("dummy", "dummy1");
			}
			else {
				packet.Add("cmd", cmd);
				if (p != "") {
					packet.Add("param", p);
				}
				if (content != "") {
					packet.Add("data", content);
				}
			}

			CCollection res = NativeMessagingHost.Program.postMessage(packet);

			return res;
		}
	}
}
