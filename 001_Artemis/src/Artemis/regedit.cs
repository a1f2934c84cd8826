/*
 * Reads, writes and deletes values under a subkey of one registry hive, which is chosen by the
 * name passed to the constructor. Every operation resolves the hive again through NewKey.
 * Fu_ReadRegistry replaces the cached RegData with the subkey's values. M_RegData exposes that
 * cache as is, and M_RegData_DataRow turns it into a one-row table. The read, write and delete
 * methods all catch their exceptions and return false.
 */
using System.Collections;
using Microsoft.Win32;
using System.Data;

namespace Artemis
{
    public class regedit
    {
        public Hashtable M_RegData
        {
            get
            {
                return RegData;
            }
        }

        /// <summary>
        /// Builds a new table on each read, with one column per cached value typed by the value's
        /// runtime type and a single row holding the values. Hashtable order is unspecified, so the
        /// column order can differ from the registry's. With nothing cached, the table has no
        /// columns and one row.
        /// </summary>
        public TableLoad M_RegData_DataRow
        {
            get
            {
                TableLoad reDT = new TableLoad();
                foreach (DictionaryEntry dic in M_RegData)
                {
                    reDT.Columns.Add(dic.Key.ToString(), dic.Value.GetType());
                }
                reDT.Rows.Add(reDT.NewRow());
                foreach (DictionaryEntry dic in M_RegData)
                {
                    reDT.Rows[0][dic.Key.ToString()] = dic.Value;
                }
                return reDT;
            }
        }
        private RegistryKey MainKey;
        private string Keytype;
        private Hashtable RegData = new Hashtable();

        public regedit(string registrykeytype)
        {
            Keytype = registrykeytype;

        }

        private void NewKey()
        {
            // Hive names must match exactly, including case. Any other string, such as "HKLM",
            // falls back to HKEY_CURRENT_USER, as does the empty string.
            switch (Keytype)
            {
                case "":
                    MainKey = Registry.CurrentUser;
                    break;
                case "HKEY_CLASSES_ROOT":
                    MainKey = Registry.ClassesRoot;
                    break;
                case "HKEY_CURRENT_USER":
                    MainKey = Registry.CurrentUser;
                    break;
                case "HKEY_LOCAL_MACHINE":
                    MainKey = Registry.LocalMachine;
                    break;
                case "HKEY_USERS":
                    MainKey = Registry.Users;
                    break;
                case "HKEY_CURRENT_CONFIG":
                    MainKey = Registry.CurrentConfig;
                    break;
                default:
                    MainKey = Registry.CurrentUser;
                    break;
            }
        }
        public bool Fu_ReadRegistry(string Keyname)
        {
            try
            {
                NewKey();
                // OpenSubKey returns null for a missing key, so the loop throws and the catch
                // returns false with RegData empty. The key is closed by using.
                using (RegistryKey openRegedit = MainKey.OpenSubKey(Keyname))
                {
                    // Clearing first means a successful read caches only this key's values.
                    RegData.Clear();
                    for (int i = 0; i <= openRegedit.GetValueNames().Length - 1; i++)
                    {
                        // Value names within one key are distinct, so Add does not hit a duplicate
                        // key.
                        RegData.Add(openRegedit.GetValueNames()[i], openRegedit.GetValue(openRegedit.GetValueNames()[i]));
                    }
                }
                return true;
            }
            catch
            {
                RegData.Clear();
                return false;
            }
        }

        public bool Fu_WriteRegistry(string Keyname, Hashtable data)
        {
            try
            {
                NewKey();
                // CreateSubKey opens the key when it already exists. Existing values with the same
                // names are overwritten, and other values are kept. The key is closed by using.
                using (RegistryKey writeRegedit = MainKey.CreateSubKey(Keyname))
                {
                    foreach (DictionaryEntry dic in data)
                    {
                        // SetValue picks the registry value kind from the .NET type. A value it
                        // cannot store throws and returns false, and values already written stay
                        // written.
                        writeRegedit.SetValue(dic.Key.ToString(), dic.Value);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        public bool Fu_DeleteRegistry(string Path)
        {
            try
            {
                NewKey();
                // DeleteSubKey throws when the subkey is missing or still has subkeys, and either
                // case returns false.
                MainKey.DeleteSubKey(Path);
                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
