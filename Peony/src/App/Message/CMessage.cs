/*
 * Lets listeners subscribe to Message; FireMessage passes an id and payload, and does nothing
 * without subscribers.
 */
namespace App.Message {
	public class CMessage {
		public delegate void MessageEvent(string id, object o);

		public event MessageEvent Message;
		
		public CMessage() {
		}

		public void FireMessage(string id, object o) {
			if (Message != null) Message(id, o);
		}
	}
}
