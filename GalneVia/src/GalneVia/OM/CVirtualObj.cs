/*
 * Presents a simple keyed and indexed value list on top of a CObjectMaster that holds one fixed
 * object, NAM_OBJECT, whose sections hold the values. Overloads without a section use SEC_DATA,
 * and index overloads address keywords by position in it, so insertion order is the list order.
 * Name and Type live in fields; the master gets Type's text only once, as the object type at
 * construction.
 */
using System;

namespace GalneVia.OM
{
	/// <summary>
	/// Summary description for CVirtualObj.
	/// </summary>
    class CVirtualObj
    {
        const string NAM_OBJECT = "__namObject";
        const string SEC_DATA = "__secData";

        private string m_name;
        private int m_type;
        private CObjectMaster m_om;

        public CVirtualObj()
        {
            Construct("", 0);
        }

        public CVirtualObj(string name)
        {
            Construct(name, 0);
        }

        public CVirtualObj(string name, int type)
        {
            Construct(name, type);
        }


        private void Construct(string name, int type)
        {
            m_name = name;
            m_type = type;
            m_om = new CObjectMaster();
            // Every call below addresses this object; an OM assigned later must contain an object
            // named NAM_OBJECT, or lookups return null, 0 or false.
            m_om.AddObject(NAM_OBJECT, m_type.ToString());
        }

        public string Name
        {
            set { m_name = value; }
            get { return m_name; }
        }
        public int Type
        {
            // Changing Type does not update the type text already stored on the internal object.
            set { m_type = value; }
            get { return m_type; }
        }
        public int Count
        {
            get { return GetCount(); }
        }

        public CObjectMaster OM
        {
            set { m_om = value; }
            get { return m_om; }
        }

        public void Add(string section, string key, object val)
        {
            // AddKeyword keeps the existing value for a repeated key and creates the section when
            // it is missing.
            m_om.AddKeyword(NAM_OBJECT, section, key, val);
        }

        public void Add(string key, object val)
        {
            Add(SEC_DATA, key, val);
        }

        public void Add(object val)
        {
            string key;
            key = GetUniqueKey();
            Add(SEC_DATA, key, val);
        }

        public object Get(string section, string key)
        {
            return m_om.GetKeywordValue(NAM_OBJECT, section, key);
        }

        public object Get(string key)
        {
            return Get(SEC_DATA, key);
        }

        public object Get(int index)
        {
            return m_om.GetKeywordValue(NAM_OBJECT, SEC_DATA, index);
        }

        public void Set(string section, string key, object val)
        {
            // Replaces the value in place, or appends the key when it is new.
            m_om.SetKeywordValue(NAM_OBJECT, section, key, val);
        }

        public void Set(string key, object val)
        {
            Set(SEC_DATA, key, val);
        }

        public void Set(int index, object val)
        {
            string key;
            // The index is turned into its keyword name first, so the entry keeps its position.
            key = m_om.GetKeywordName(NAM_OBJECT, SEC_DATA, index);
            m_om.SetKeywordValue(NAM_OBJECT, SEC_DATA, key, val);
        }

        public void Insert(string section, string key, object val, int index)
        {
            m_om.InsertKeyword(NAM_OBJECT, section, key, val, index);
        }

        public void Insert(string key, object val, int index)
        {
            m_om.InsertKeyword(NAM_OBJECT, SEC_DATA, key, val, index);
        }

        public bool KeyExists(string section, string key)
        {
            return m_om.IsKeywordPresent(NAM_OBJECT, section, key);
        }

        public bool KeyExists(string key)
        {
            return m_om.IsKeywordPresent(NAM_OBJECT, SEC_DATA, key);
        }

        public void Remove(string section, string key)
        {
            m_om.RemoveKeyword(NAM_OBJECT, section, key);
        }

        public void Remove(string key)
        {
            m_om.RemoveKeyword(NAM_OBJECT, SEC_DATA, key);
        }

        public void Remove(int index)
        {
            string key;
            key = m_om.GetKeywordName(NAM_OBJECT, SEC_DATA, index);
            m_om.RemoveKeyword(NAM_OBJECT, SEC_DATA, key);
        }

        public void Clear(string section)
        {
            m_om.RemoveSection(NAM_OBJECT, section);
        }
        public void Clear()
        {
            // Removes the whole SEC_DATA section; the next Add or Set recreates it.
            m_om.RemoveSection(NAM_OBJECT, SEC_DATA);
        }

        public int GetCount(string section)
        {
            return m_om.GetKeywordCount(NAM_OBJECT, section);
        }
        public int GetCount()
        {
            return m_om.GetKeywordCount(NAM_OBJECT, SEC_DATA);
        }

        public CVirtualObj Clone()
        {
            CVirtualObj newVirtualObj = new CVirtualObj();
            newVirtualObj.Name = Name;
            newVirtualObj.Type = Type;
            // The master created by the default constructor is replaced by a deep copy of this
            // one.
            newVirtualObj.OM = m_om.Clone();
            return newVirtualObj;
        }

        public void Transfer(CVirtualObj vo)
        {
            Name = vo.Name;
            Type = vo.Type;
            // Copies of vo's objects replace this master's contents; the master instance itself is
            // kept, so references to OM stay the same.
            m_om.Transfer(vo.OM);
        }

        // find an unused key
        private string GetUniqueKey()
        {
            // Counts up from 0 until a key is free in SEC_DATA: with keys 0, 1 and 2 the next key
            // is 3, and after Remove("1") it is 1 again, appended at the end of the list.
            int n = 0;
            string key = n.ToString();
            while (m_om.IsKeywordPresent(NAM_OBJECT, SEC_DATA, key))
            {
                ++n;
                key = n.ToString();
            }
            return key;
        }
    } //end of class
} //end of namespace
