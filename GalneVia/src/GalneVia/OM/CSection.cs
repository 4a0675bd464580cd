using System;

namespace GalneVia.OM
{ 
	/// <summary>
	/// Summary description for CSection.
	/// </summary>
	class CSection
	{
		public string	name;
		public CMap		pItemList;	// keywords and values

		// constructor
		public CSection()
		{
			name="";
			pItemList = new CMap();
		}

		public CSection Clone()
		{
			CSection newSection=new CSection();
			newSection.name=name;
			try
			{
				newSection.pItemList=pItemList.Clone();
			}
			catch(Exception e)
			{
				string error=e.Message;
			}
			return newSection;
		}
	}//end of class
}//end of namespace
