/*
 * Wraps the command data in a packet under the key "data", posts it through localnative under the
 * command name, and returns the result after Utility.ParseResult has parsed it.
 */
using App.Util;
using Generic.Util;

namespace App.Storage {
	public class Service {
		private static CCollection parseResult(string cmd, CCollection result) {
			return Utility.ParseResult(result);
		}

		private static CCollection _cmdNativeCall(string cmd, string cmdData) {
			CCollection packet = new CCollection();
			packet.Add("data", cmdData);

			CCollection result = localnative.post(cmd, packet);
			CCollection ret = parseResult(cmd, result);

			return ret;
		}

		public static CCollection cmdCall(string cmd, string cmdData) {
			return _cmdNativeCall(cmd, cmdData);
		}
	}
}
