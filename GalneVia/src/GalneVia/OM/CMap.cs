using System;
using System.Collections;
using System.Collections.Specialized;


namespace GalneVia.OM
{
	/// <summary>
	/// CMap class definition
	/// </summary>
    class CMap
    {
        const string CObjectMaster_TypeName = "GalneVia.OM.CObjectMaster";
        const string CObject_TypeName = "SelvaNex.AceView.CObject";
        const string CPage_TypeName = "SelvaNex.AceView.CPage";

        // use named objects to create a map for canvas objects
        // can easily add, delete, and retrieve canvas objects

        // need two maps. Only one winows hash map is not good enough.
        // will have poor order control. ie, cannot easily control
        // the z-order of the canvas object, i.e. which one is on
        // front, which one is in back. Need to control the order
        // of canvas objects.

        // 1. Windows Hash Map
        // alow fast retrieval of object by name. It is used to store
        // the canvas objects
        private Hashtable m_map;

        // 2. Visual Table. This map shows the order of the objects in
        // the virtual table
        // First One ...........,.... Last One
        // 0 is the first one
        // count-1 is the last one

        // Each time an object is inserted, everything after is moved
        // up
        // 111111 -> 21111
        // -> 32111 -> 43211 -> 543211
        private ArrayList	m_vector;

        // index to object key map in vector m_vector
        // only this way can the string objects be found
        // using this at the same time, can eliminate the useless
        // vector which I made just order
        // namVirtualTable and index
        // namVirtualTable order objects and the key to objects is
        // the index, which easily cause mistake
        // the main namVirtualTable should be keyed by name however, also
        // should be able to find the index to certain named object
        // easily. Hence, namVirtualTable should be first dimed by m_keyList
        // and secondedly dimmed by a index n where m_keyList[n]=name
        // so, when searching for a name m_keyList[i] == name, get n=i
        // then visit all variables dimmed by n
        // there is a problem the size of m_keyList is the same as the size of namobjects.
        // The purpose of inserting into namVirtualTable is to reduce consuming of memory
        // and speed of namObjects when retrieving.
        private StringCollection m_keyList;

        // constructor
        public CMap()
        {
            m_map = new Hashtable();
            m_vector = new ArrayList();
            m_keyList = new StringCollection();
        }


        // avoid the reference refer to each other.
        public CMap Clone()
        {
            CMap newMap = new CMap();
            object t;
            string key;
            object st;
            string objName;
            int n = m_vector.Count;
            for (int i = 0; i < n; i++)
            {
                key = m_keyList[i];
                t = m_vector[i];
                objName = t.ToString();
                st = GetObject(t, objName);
                newMap.Add(key, st);
            }
            return newMap;
        }

        private object GetObject(object t, string objectName)
        {
            object obj = null;
            if (objectName == CObjectMaster_TypeName)
            {
                CObjectMaster om;
                om = (CObjectMaster)t;
                if (om != null)
                    obj = om.Clone();
            }
            else if (objectName == CObject_TypeName)
            {
                SelvaNex.AceView.CObject aceObj;
                aceObj = (SelvaNex.AceView.CObject)t;
                if (aceObj != null)
                    obj = aceObj.Clone();
            }
            else if (objectName == CPage_TypeName)
            {
                SelvaNex.AceView.CPage page;
                page = (SelvaNex.AceView.CPage)t;
                if (page != null)
                    obj = page.Clone();
            }
            else
            {
                obj = ToString(t);
            }
            return obj;
        }

        private object ToString(object obj)
        {
            try
            {
                return (string)obj;
            }
            catch (Exception e)
            {
                string error = e.Message;
                return obj;
            }
        }

        // methods
        public void Clear()
        {
            m_map.Clear();
            m_vector.Clear();
            m_keyList.Clear();
        }

        public void RemoveAll()
        {
            Clear();
        }

        // actually delete the object
        public void Remove(int index)
        {
            //0 based
            if (!IsItemPresent(index)) return;
            string key;

            key = m_keyList[index];

            m_map.Remove(key);
            m_keyList.RemoveAt(index);
            m_vector.RemoveAt(index);
        }

        public void Remove(string key)
        {
            int index;

            index = GetItemIndex(key);
            if (index < 0) return;

            m_map.Remove(key);
            m_keyList.RemoveAt(index);
            m_vector.RemoveAt(index);
        }

        // will be used for inserting
        public void Add(string key, object t)
        {
            if (IsItemPresent(key)) return;
            m_map.Add(key, t);
            m_vector.Add(t);
            m_keyList.Add(key);
        }

        public void Insert(string key, object t, int index)
        {
            if (index < 0 || index > m_keyList.Count || IsItemPresent(key)) return;
            m_map.Add(key, t);
            m_vector.Insert(index, t);
            m_keyList.Insert(index, key);
        }

        // sets an existing item, or adds it when missing
        public void SetItem(string key, object t)
        {
            int index;
            index = GetItemIndex(key);
            if (index < 0)
            {
                Add(key, t);
                return;
            }

            m_map[key] = t;
            m_vector[index] = t;
        }

        public void SetKey(string key, string newKey)
        {
            int index;

            index = GetItemIndex(key);
            if (index < 0 || IsItemPresent(newKey)) return;

            m_map.Remove(key);
            m_map.Add(newKey, m_vector[index]);
            m_keyList[index] = newKey;
        }

        public int Count()
        {
            return m_vector.Count;
        }

        public object Item(string key)
        {
            return m_map[key];
        }

        public object Item(int index)
        {
            if (index >= 0 && index < m_vector.Count)
                return m_vector[index];
            else return null;
        }

        public bool IsItemPresent(string key)
        {
            return m_map.Contains(key);
        }

        public bool IsItemPresent(int index)
        {
            if (index >= 0 && index < m_vector.Count) return true;
            return false;
        }

        public int GetItemIndex(string key)
        {
            for (int i = 0; i < m_keyList.Count; ++i)
                if (m_keyList[i].CompareTo(key) == 0) return i;
            return -1;
        }

        public string Key(int index)
        {
            if (!IsItemPresent(index)) return "";
            return m_keyList[index];
        }

        public StringCollection GetKeyList()
        {
            return m_keyList;
        }

        public ArrayList GetValueList()
        {
            return m_vector;
        }

    }
    //end of class
}
//end of name space
