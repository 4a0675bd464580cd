using System.Windows.Forms;

using Generic.Util;

namespace GalneVia.View
{
	/// <summary>
	/// Summary description for View.
	/// </summary>
	internal class CAppView
	{
		// Constructor
		public CAppView()
		{
			m_clsMessage = new CMessage();
		}
		
		// Get
		public CMessage GetMessageClass()
		{
			return m_clsMessage;
		}

		private CMessage m_clsMessage;
	}
}
