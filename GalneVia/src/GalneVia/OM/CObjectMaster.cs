/*
 * Stores a three-level, ordered tree: named objects, each holding named sections, each holding
 * keyword=value pairs, all kept in CMap instances that keep insertion order and look up by key.
 * Public methods address a value by object name, section name and keyword (or index). Each of them
 * walks down through GetSectionList, GetSection and GetItemList, which return null at the first
 * missing level, so callers fall back to false, null, 0, -1 or an empty string. Clone, Transfer
 * and CloneSection copy trees between masters, and GetScript turns the whole tree into text that
 * SaveObjects writes to a file.
 */
using System;
using System.IO;
using System.Collections.Specialized;


namespace GalneVia.OM
{
	/// <summary>
	/// Summary description for CObjectMaster.
	/// </summary>
    class CObjectMaster
    {
        // map of objects
        CMap m_objList;

        public CObjectMaster()
        {
            m_objList = new CMap();
        }

        // RemoveAllObjects
        public void RemoveAllObjects()
        {
            m_objList.RemoveAll();
        }

        // RemoveObject
        public bool RemoveObject(string key)
        {
            // CMap.Remove ignores a missing key, so the result is true whether or not anything was
            // removed.
            m_objList.Remove(key);
            return true;
        }

        public bool RemoveObject(int index)
        {
            // The index is zero-based; an out-of-range index leaves the list unchanged and still
            // reports true.
            m_objList.Remove(index);
            return true;
        }

        public bool RemoveSection(string name, string section)
        {
            CMap pSectionList;
            pSectionList = GetSectionList(name);
            // False only when the object is missing; a missing section is ignored and still gives
            // true.
            if (pSectionList == null) return false;

            pSectionList.Remove(section);
            return true;
        }

        public bool RemoveKeyword(string name, string section, string keyword)
        {
            CMap pItemList;
            pItemList = GetItemList(name, section);
            if (pItemList == null) return false;

            pItemList.Remove(keyword);
            return true;
        }

        public int Count()
        {
            return GetObjectCount();
        }

        //get object count
        public int GetObjectCount()
        {
            return m_objList.Count();
        }

        // GetObjectIndex, counterpart of SetObjectIndex
        public int GetObjectIndex(string name)
        {
            // Returns -1 when the name is not present; it is found by a linear scan of the key
            // list.
            return m_objList.GetItemIndex(name);
        }

        // get object with name
        public COMObject GetObject(string key)
        {
            return (COMObject)m_objList.Item(key);
        }

        // get object with index
        public COMObject GetObject(int index)
        {
            return (COMObject)m_objList.Item(index);
        }

        // is object present
        public bool IsObjectPresent(string key)
        {
            return m_objList.IsItemPresent(key);
        }

        //the key is P1 S1 K1
        //each object has a sub map of sections
        // each section has a sub map of keywords
        // P1 {S1 {K1=V1...}...}
        // the sections have an order
        // the keywords also have an order.

        // Add Object
        // AddObject 
        public bool AddObject(string objName, string objType)
        {
            string name;
            // Surrounding spaces are removed, so " P1 " and "P1" name the same object; a name that
            // is empty after trimming is refused.
            name = objName.Trim();
            if (name.Length == 0) return false;

            if (IsObjectPresent(name)) return false;

            COMObject obj = new COMObject();
            obj.name = name;
            obj.objType = objType;

            m_objList.Add(name, obj);
            return true;
        }

        public bool AddObject(COMObject obj, string name)
        {
            // Unlike the string overload, the name is not trimmed, and the passed object itself is
            // stored, not a copy, after its name field is overwritten.
            if (IsObjectPresent(name))
                return false;
            obj.name = name;
            m_objList.Add(name, obj);
            return true;
        }

        public COMObject CloneObject(string key)
        {
            // return a copy of the master object
            // should make a copy
            // return the obj
            COMObject obj;
            obj = GetObject(key);
            if (obj == null)
                return null;
            // Deep copy through COMObject.Clone, so editing the result's sections and keyword
            // lists does not change the stored object.
            return obj.Clone();
        }

        // the COM object mayer has a hierarchical structure
        // P1 {S1 {K1=V1 K2=V2...}S2 {}...}

        // GetKeywordIndex
        public int GetKeywordIndex(string name, string section, string keyword)
        {
            // Returns -1 when the object, the section or the keyword is missing.
            CMap pItemList;
            pItemList = GetItemList(name, section);
            if (pItemList == null) return -1;
            return pItemList.GetItemIndex(keyword); //starts from 0
        }

        // GetKeywordValue
        public object GetObjectKeywordValue(string name, string section, string keyword)
        {
            return GetKeywordValue(name, section, keyword);
        }

        // Value of a keyword	
        public object GetKeywordValue(string name, string section, string keyword)
        {
            CMap pItemList;
            pItemList = GetItemList(name, section);
            if (pItemList == null) return null;
            // Returns null for a missing level or keyword, and also when the stored value itself
            // is null.
            return pItemList.Item(keyword);
        }

        // GetKeywordValue
        public object GetKeywordValue(string name, string section, int index)
        {
            CMap pItemList;
            pItemList = GetItemList(name, section);
            if (pItemList == null) return null;
            // An out-of-range index returns null, because CMap.Item checks bounds.
            return pItemList.Item(index);
        }


        // GetObjectName
        public string GetObjectName(int index)
        {
            return m_objList.Key(index);
        }

        public int GetKeywordCount(string name, string section)
        {
            CMap pItemList;
            pItemList = GetItemList(name, section);
            if (pItemList == null) return 0;
            return pItemList.Count();
        }

        // GetKeywordName
        public string GetKeywordName(string name, string section, int index)
        {
            CMap pItemList;
            pItemList = GetItemList(name, section);
            if (pItemList == null) return "";
            // Returns an empty string both for a missing object or section and for an index out of
            // range.
            return pItemList.Key(index);
        }

        // GetSectionCount
        public int GetSectionCount(string name)
        {
            CMap pSectionList;
            pSectionList = GetSectionList(name);
            if (pSectionList == null) return 0;
            return pSectionList.Count();
        }

        // GetSectionName
        public string GetSectionName(string name, int index)
        {
            CMap pSectionList;
            pSectionList = GetSectionList(name);
            if (pSectionList == null) return "";
            return pSectionList.Key(index);
        }

        // object type (display name, class, or CEM model name
        public string GetObjectType(string name)
        {
            COMObject obj;
            obj = GetObject(name);
            if (obj == null) return "";
            return obj.objType;
        }

        // InsertKeyword
        public bool InsertKeyword(string name, string section, string keyword, object val, int index)
        {
            CMap pItemList;
            pItemList = GetItemList(name, section);
            // Unlike SetKeywordValue, a missing section is not created here and the result is
            // false. True is returned even when CMap.Insert skips the keyword because it already
            // exists or the index is beyond the count; an index equal to the count appends.
            if (pItemList == null) return false;
            pItemList.Insert(keyword, val, index);
            return true;
        }

        // keyword exsit
        public bool IsKeywordPresent(string name, string section, string keyword)
        {
            CMap pItemList;
            pItemList = GetItemList(name, section);
            if (pItemList == null) return false;
            return pItemList.IsItemPresent(keyword);
        }

        // section exist
        public bool IsSectionPresent(string name, string section)
        {
            CMap pSectionList;
            pSectionList = GetSectionList(name);
            if (pSectionList == null) return false;
            return pSectionList.IsItemPresent(section);
        }

        // InsertObject
        public void InsertObject(string name, COMObject obj, int index)
        {
            m_objList.Insert(name, obj, index);
        }

        // Set Object Index
        public void SetObjectIndex(string name, int index)
        {
            COMObject obj;
            // Moves an object by cloning it, removing it and inserting the clone, so the index
            // counts positions after the removal: with A,B,C, SetObjectIndex("A", 2) gives B,C,A.
            // References held to the old object no longer point into the master.
            obj = CloneObject(name);

            RemoveObject(name);
            InsertObject(name, obj, index);
        }

        // SetObjectKeywordValue
        public bool SetObjectKeywordValue(string name, string section, string keyword, object val)
        {
            return SetKeywordValue(name, section, keyword, val);
        }

        // set/add/insert keyword with value
        public bool SetKeywordValue(string name, string section, string keyword, object val)
        {
            CMap pSectionList;
            pSectionList = GetSectionList(name);
            // Returns false only when the object is missing; a missing section is created holding
            // just this keyword.
            if (pSectionList == null) return false;
            CSection st;
            if (!pSectionList.IsItemPresent(section))
            {
                st = new CSection();
                st.name = section;
                st.pItemList.Add(keyword, val);
                pSectionList.Add(section, st);
                return true;
            }

            st = (CSection)pSectionList.Item(section);
            // SetItem replaces an existing value in place, keeping its position, or appends the
            // keyword at the end.
            st.pItemList.SetItem(keyword, val);
            return true;
        }

        // add keyword
        public bool AddKeyword(string name, string section, string keyword, object val)
        {
            CMap pSectionList;
            pSectionList = GetSectionList(name);
            if (pSectionList == null) return false;
            CSection st;
            if (!pSectionList.IsItemPresent(section))
            {
                st = new CSection();
                st.name = section;
                st.pItemList.Add(keyword, val);
                pSectionList.Add(section, st);
                return true;
            }

            st = (CSection)pSectionList.Item(section);
            // CMap.Add ignores a keyword that already exists, so, unlike SetKeywordValue, the
            // earlier value is kept: adding K1=2 over K1=1 leaves 1.
            st.pItemList.Add(keyword, val);
            return true;
        }

        // SetObjectName
        public void SetObjectName(string name, string newName)
        {
            // Ignored when name is missing or newName is already used; the object keeps its
            // position.
            m_objList.SetKey(name, newName);
        }

        public CObjectMaster Clone()
        {
            CObjectMaster om = new CObjectMaster();
            COMObject obj;
            // Each object is deep-copied through COMObject.Clone and added under its name field.
            // CMap.Clone clones nested CObjectMaster values recursively and carries values of
            // unrecognised types over as the same reference.
            for (int i = 0; i < Count(); ++i)
            {
                obj = GetObject(i);
                if (obj != null)
                    om.AddObject(obj.Clone(), obj.name);
            }
            return om;
        }
        public bool Transfer(CObjectMaster om)
        {
            // Existing objects are discarded first, so afterwards this master holds copies of
            // exactly om's objects, in om's order.
            RemoveAllObjects();
            COMObject obj;
            for (int i = 0; i < om.Count(); ++i)
            {
                obj = om.GetObject(i);
                if (obj != null)
                    AddObject(obj.Clone(), obj.name);
            }
            return true;
        }

        public bool CloneSection(CObjectMaster om,
            string name, string section, string name2, string section2)
        {
            // The target object is created with the source object's type when it is absent; if the
            // source object is missing, GetObjectType yields an empty type.
            if (!IsObjectPresent(name2))
            {
                AddObject(name2, om.GetObjectType(name));

            }
            string key;
            object val;
            // Keywords are appended in source order through AddKeyword, so target keywords that
            // already exist keep their own values and a missing target section is created. A
            // missing source section gives a count of 0, so nothing is copied, and true is still
            // returned.
            int n = om.GetKeywordCount(name, section);
            for (int i = 0; i < n; ++i)
            {
                key = om.GetKeywordName(name, section, i);
                val = om.GetKeywordValue(name, section, key);
                AddKeyword(name2, section2, key, val);
            }
            return true;
        }



        // returns the whole script describing all object(s) stored in the om.  
        // The script is paradigm object notation consisting of objects separated by blank lines
        // and attributes separted by semicolons.

        public string GetScript()
        {
            // type: object displayName
            string script = "";
            // For object P1 of type T, with section S1 holding K1=V1 and a null K2, the text is
            // Object "P1", then <type>T<type>, then <section>S1<section>K1=V1;K2=, then EndObject
            // followed by a blank line, each on its own CRLF-ended line.
            int nObjectCount = Count();
            for (int i = 0; i < nObjectCount; i++)
            {
                string strObjectKey = GetObjectName(i);

                // Begin of the object
                script += "Object \"" + strObjectKey + "\"" + "\r\n";

                // object type, display name
                script += "<type>" + GetObjectType(strObjectKey) + "<type>" + "\r\n";

                int nSectionCount = GetSectionCount(strObjectKey);
                for (int j = 0; j < nSectionCount; ++j)
                {
                    string strSectionKey = GetSectionName(strObjectKey, j);
                    script += "<section>" + strSectionKey + "<section>";
                    // A section with no keywords writes only its marker and no line break, so the
                    // next section marker or EndObject follows on the same line.
                    int n = GetKeywordCount(strObjectKey, strSectionKey);

                    // Keywords
                    for (int m = 0; m < n; ++m)
                    {
                        string strKeyWordKey = GetKeywordName(strObjectKey, strSectionKey, m);
                        object val = GetKeywordValue(strObjectKey, strSectionKey, strKeyWordKey);
                        if (val != null)
                        {
                            // ToString returns strings as they are and converts other values with
                            // their own ToString; for example, an int 5 writes K=5.
                            script += strKeyWordKey + "=" + ToString(val);
                        }
                        else
                        {
                            script += strKeyWordKey + "=";
                        }
                        // Semicolons go between keywords and a CRLF follows the last one, so each
                        // section with keywords fills one line.
                        if (m != (n - 1))
                        {
                            script += ";"; // semi colon ';'  separate keywords
                        }
                        else
                        {
                            script += "\r\n";
                        }
                    } // end loop to process each Keyword
                } // end loop to process sections
                // end of the object
                script += "EndObject " + "\r\n\r\n";
            }
            return script;
        }

        public void SaveObjects(string filename)
        {
            // An existing file is deleted first; WriteLine adds one more CRLF after the script's
            // own closing blank line.
            if (File.Exists(filename)) 
            {
                File.Delete(filename);
            }
            StreamWriter sw = File.CreateText(filename);

            sw.WriteLine(GetScript());
            sw.Close();
        }

        // get the whole object list
        private CMap GetObjectList()
        {
            return m_objList;
        }

        // get section list		
        private CMap GetSectionList(string name)
        {
            COMObject obj;
            // Every lookup helper below starts here and yields null when the object name is not
            // present.
            obj = GetObject(name);
            if (obj == null) return null;
            return obj.pSectionList;
        }

        // get section
        private CSection GetSection(string name, string section)
        {
            CMap pSectionList;
            pSectionList = GetSectionList(name);
            if (pSectionList == null) return null;
            return (CSection)pSectionList.Item(section);
        }

        private CSection GetSection(string name, int index)
        {
            CMap pSectionList;
            pSectionList = GetSectionList(name);
            if (pSectionList == null) return null;
            return (CSection)pSectionList.Item(index);
        }

        // get keyword list
        private CMap GetItemList(string name, string section)
        {
            CSection section1;
            section1 = GetSection(name, section);
            if (section1 == null) return null;

            return section1.pItemList;
        }

        // get keyword name list
        void GetKeywordNameList(string name, string section, StringCollection list)
        {
            CMap pItemList;
            pItemList = GetItemList(name, section);
            if (pItemList == null)
                return;
            list = pItemList.GetKeyList();
        }

        // get section name list
        void GetSectionNameList(string name, StringCollection list)
        {
            CMap pSectionList;
            pSectionList = GetSectionList(name);
            if (pSectionList == null)
                return;
            list = pSectionList.GetKeyList();
        }

        /// <summary>
        /// A direct cast succeeds for strings; any other type throws InvalidCastException, which is
        /// caught and replaced by the value's own ToString text.
        /// </summary>
        private string ToString(object obj)
        {
            try
            {
                return (string)obj;
            }
            catch (Exception e)
            {
                string error = e.Message;
                return obj.ToString();
            }
        }

    } //end of class
} //end of namespace
