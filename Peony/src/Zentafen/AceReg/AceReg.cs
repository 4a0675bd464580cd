/*
 * Reads and writes the Windows registry through string paths made of a root name followed by
 * backslash-separated subkeys. _getRegistryKey resolves the root by name and opens each segment in
 * turn, so the callers that use it receive one opened key, which they close. Key creation splits
 * off the root and hands the rest to CreateSubKey. Deletion opens the parent writable and removes
 * the last segment. Several methods catch exceptions and report failure as false or null instead.
 */
using System;
using Microsoft.Win32;

using Generic.Util;

namespace Zentafen.AceReg
{
    public class AceReg
    {
        /* construct */

        public AceReg() { }

        /* private */

        private RegistryKey _getBaseRegistryKey(string key)
        {
            // Root names must match exactly, in upper case with the full HKEY_ prefix. A short
            // form such as "HKCU" gives null, which callers treat as not found.
            switch (key)
            {
                case "HKEY_CLASSES_ROOT": return Registry.ClassesRoot;
                case "HKEY_CURRENT_CONFIG": return Registry.CurrentConfig;
                case "HKEY_CURRENT_USER": return Registry.CurrentUser;
                case "HKEY_LOCAL_MACHINE": return Registry.LocalMachine;
                case "HKEY_PERFORMANCE_DATA": return Registry.PerformanceData;
                case "HKEY_USERS": return Registry.Users;
                default: return null;
            }
        }

        private string _getSubKeyNames(RegistryKey rkey)
        {
            string[] names = rkey.GetSubKeyNames();
            return _toNames(names);
        }

        /// <summary>
        /// Joins the names with commas, so ["Run","Uninstall"] gives "Run,Uninstall". An empty
        /// array gives "".
        /// </summary>
        private string _toNames(string[] names)
        {
            int size = names.Length;
            string s = "";
            string name;
            for (int i = 0; i < size; i++)
            {
                name = names[i];
                if (i > 0) { s += ","; }
                s += name;
            }
            return s;
        }

        private RegistryValueKind _getValueKind(string valueType)
        {
            // An empty type becomes "None", which no case matches. It and any other unlisted name,
            // such as "Binary", fall through to String.
            if (valueType == "") valueType = "None"; // change empty spaces to None
            switch (valueType)
            {
                case "DWord": return RegistryValueKind.DWord;
                case "QWord": return RegistryValueKind.QWord;
                case "String": return RegistryValueKind.String;
                case "ExpandString": return RegistryValueKind.ExpandString;
                case "MultiString": return RegistryValueKind.MultiString;
                case "Unknown": return RegistryValueKind.Unknown;
                default: return RegistryValueKind.String; // assume it is a String value
            }
        }

        /* public */

        public string getSubKeyNames(string key)
        {
            // A missing key or unknown root returns "", the same result as a key that exists but
            // has no subkeys.
            RegistryKey rkey = _getRegistryKey(key, false);
            if (rkey == null) { return ""; }

            string names = _getSubKeyNames(rkey);

            // The key was opened by _getRegistryKey for this call, so it is closed here once its
            // names are read.
            rkey.Close();
            return names;
        }

        public string getValueNames(string key)
        {
            RegistryKey rkey = _getRegistryKey(key, false);
            if (rkey == null) { return ""; }

            string[] names = rkey.GetValueNames();
            string s = _toNames(names);

            rkey.Close();
            return s;
        }

        public bool setValue(string key, string name, string v, string valueType)
        {
            try
            {
                RegistryValueKind kind = _getValueKind(valueType);
                // Registry.SetValue takes the full path starting with the root name and creates
                // the key if it does not exist. Any exception, such as a bad root or denied
                // access, becomes false.
                Registry.SetValue(key, name, v, kind);
                return true;
            } catch (Exception ex) {
                string s = ex.Message;
                return false;
            }
        }

        public string getValue(string key, string name)
        {
            object defaultValue = null;
            // With null as the default, GetValue returns null both for a missing key and for a
            // missing value. Both cases come back as the text "null".
            object v = Registry.GetValue(key, name, defaultValue);
            if (v == null) { return "null"; }
            string s = "" + v;
            return s;
        }

        /// <summary>
        /// "HKEY_CURRENT_USER\Software\App" splits into three segments: the walk starts at the
        /// static root, then opens Software, then App, with the requested write access. It returns
        /// null as soon as a root or segment is missing, and the caller closes the key it gets.
        /// </summary>
        private RegistryKey _getRegistryKey(string key, bool writeable)
        {
            string[] paths = CString.Split(key, "\\");

            RegistryKey resultKey = _getBaseRegistryKey(paths[0]);
            if (resultKey == null) { return null; }

            string path;
            int max = paths.Length;
            for (int i = 1; i < max; i++)
            {
                path = paths[i];
                RegistryKey parentKey = resultKey;
                resultKey = resultKey.OpenSubKey(path, writeable);
                // When i is 1 the parent is the static root, which is not closed. From the second
                // step on, the parent was opened by this loop and is closed once its child has
                // been tried.
                if (i > 1) { parentKey.Close(); }
                if (resultKey == null) { return null; }
            }
            return resultKey;
        }

        /// <summary>
        /// CreateSubKey also opens a key that already exists, so true means the key exists
        /// afterwards, whether or not it was just created.
        /// </summary>
        public bool createKey(string key)
        {
            RegistryKey result = _createKey(key);
            bool success = (result != null);
            if (success) { result.Close(); }
            return success;
        }

        public bool createSubKey(string key, string subkey)
        {
            string sep = "\\";
            string reg_key = key + sep + subkey;
            RegistryKey result = _createKey(reg_key);
            bool success = result != null;
            if (success) { result.Close(); }
            return success;
        }

        private RegistryKey _createKey(string key)
        {
            // Separates the root name from the rest of the path. CreateSubKey then makes any
            // missing intermediate keys in one call; exceptions give null.
            string base_key = CString.GetPartBefore(key, "\\");
            string reg_key = CString.GetPartAfter(key, "\\");

            RegistryKey rkey = _getBaseRegistryKey(base_key);
            if (rkey == null) { return null; }

            try
            {
                RegistryKey result = rkey.CreateSubKey(reg_key);
                return result;
            } catch (Exception ex) {
                string s = ex.Message;
                return null;
            }
        }

        public bool valueExists(string key, string name)
        {
            object defaultValue = null;
            object v = Registry.GetValue(key, name, defaultValue);
            // Same lookup as getValue, so a missing key and a missing value both give false.
            bool b = (v == null) ? false : true;
            return b;
        }

        public bool keyExists(string key)
        {
            RegistryKey rkey = _getRegistryKey(key, false);
            if (rkey == null) { return false; }

            rkey.Close();
            return true;
        }

        public bool deleteSubKey(string parentKey, string subKey)
        {
            string sep = "\\";
            string reg_key = parentKey + sep + subKey;
            return _deleteKey(reg_key);
        }


        public bool deleteKey(string key)
        {
            return _deleteKey(key);
        }

        private bool _deleteKey(string key)
        {
            string[] paths = CString.Split(key, "\\");
            int n = paths.Length;
            // At least a root, a parent and a child are required, so a key directly under a root,
            // such as "HKEY_CURRENT_USER\App", is refused.
            if (n < 3) { return false; }

            // For "HKEY_CURRENT_USER\Software\App", the parent "HKEY_CURRENT_USER\Software" is
            // opened writable and "App" is removed from it.
            string parentKey = CString.RevGetPartBefore(key, "\\");
            RegistryKey rkey = _getRegistryKey(parentKey, true);
            if (rkey == null) { return false; }

            string subKeyToBeDeleted = paths[n - 1];
            try
            {
                // With the missing-key flag false, a subkey that does not exist still returns
                // true. A subkey that has subkeys of its own throws, which is reported as false.
                rkey.DeleteSubKey(subKeyToBeDeleted, false);
                return true;
            } catch (Exception ex) {
                string s = ex.Message;
                return false;
            } finally {
                // The writable parent is closed on success and on failure alike.
                rkey.Close();
            }
        }

    } //AceReg

} // namespace
