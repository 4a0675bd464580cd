using System;

using SelvaNex.AceView;
using GalneVia.OM;

namespace GalneVia.Doc {
	internal class CPages {
		private CObjectMaster m_omPageList = null;

		public CPages() {
			m_omPageList = new CObjectMaster();
		}

		public CPages Clone() {
			CPages copy = new CPages();
			copy.m_omPageList = m_omPageList.Clone();

			return copy;
		}

		public CObjectMaster omPageList {
			get { return m_omPageList; }
		}

		public int GetPageCount() {
			return m_omPageList.Count();
		}

		////////////////////////////////////////////////////////////
		// SetPage()
		// Purpose:
		//		Set the page data for existing page.
		// Arguments:
		//		pageIndex: 0-based index
		public void SetPage(
			int pageIndex,
			CPage page
			) {

			string pageName;
			pageName = m_omPageList.GetObjectName(pageIndex);

			m_omPageList.SetKeywordValue(
				pageName,
				CC.SEC_DATA,
				CC.KEY_OBJECT,
				page
				);
			return;
		}

		////////////////////////////////////////////////////////////
		// AddPage()
		// Purpose:
		//		Prepare and add a new page data.
		// Arguments:
		//		name:		name of the page
		//		page:		object for the page
		public void AddPage(
			string	name, 
			CPage page
			) {

			m_omPageList.AddObject(name, "");
			m_omPageList.AddKeyword(
				name,
				CC.SEC_DATA,
				CC.KEY_OBJECT,
				page
				);
			return;
		}

		public void RemovePage(
			int index
			) {

			if (index < 0 || index >= GetPageCount()) {
				return;
			}

			m_omPageList.RemoveObject(index);
		}

		public void Clear() {
			m_omPageList.RemoveAllObjects();
		}


		////////////////////////////////////////////////////////////
		// GetPage()
		// Purpose:
		//		Determine the page data given index.
		// Arguments:
		//		0-based index
		// Returns:
		//		null if the index is out of range
		public CPage GetPage(int pageIndex) {

			if (pageIndex < 0 || pageIndex >= GetPageCount()) {
				return null;
			}

			string pageName;

			pageName = m_omPageList.GetObjectName(pageIndex);

			return (CPage)m_omPageList.GetKeywordValue(
				pageName,
				CC.SEC_DATA,
				CC.KEY_OBJECT
				);
		}

		public int GetPageIndexFromName(string name) {
			int count = GetPageCount();
			if (count == 0) {
				return -1;
			}

			int i;
			for (i =0; i < count; i++ ) {
				string pageName = (string)GetPageProperty(i, CC.PageName);
				if (pageName.CompareTo(name) == 0) {
					return i;
				}
			}
			return -1;
		}

		public object GetPageProperty(
			int	index,
			string key
			) {
			return GetPage(index).GetProperty(key);
		}

		public void SetPageProperty(
			int	index,
			string key,
			object val
			) {
			GetPage(index).SetProperty(key, val);
		}

	}
}
