using System;

namespace GalneVia.OM
{
	/// <summary>
	/// Summary description for COMObject.
	/// </summary>
	class COMObject
	{ 
		// object name
		public string name;

		// object type
		public string objType;

		// section list
		public CMap pSectionList;

		// constructor
		public COMObject()
		{
			name="";
			objType="";
			pSectionList=new CMap();
		}

		public COMObject Clone()
		{
			COMObject newObj=new COMObject();
			newObj.name=name;
			newObj.objType=objType;
			int n=pSectionList.Count();
			CSection sec;
			CSection newSec;
			for(int i=0;i<n;++i)
			{
				sec=(CSection)pSectionList.Item(i);
				if (sec!=null)
				{
					newSec=sec.Clone();
					newObj.pSectionList.Add(newSec.name, newSec);
				}
			}
			return newObj;
		}
	}	// end of class
}//end of namespace
