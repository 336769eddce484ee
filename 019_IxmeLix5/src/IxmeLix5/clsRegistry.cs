using System;
using Microsoft.Win32;

namespace IxmeLix5
{
    /// <summary>Settings kept in the registry. Read errors give the default; write errors are traced.</summary>
    public static partial class clsRegistry
    {
        /// <summary>Reads HKLM\path\section, value key.</summary>
        public static string GetSettingExt(string path, string section, string key, string defvalue)
        {
            object value = Read(Registry.LocalMachine, Combine(path, section), key);
            return value == null ? defvalue : value.ToString();
        }

        /// <summary>Writes HKLM\path\section, value key (the key is created).</summary>
        public static void SaveSettingExt(string path, string section, string key, string value)
        {
            try
            {
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Combine(path, section)))
                {
                    k.SetValue(key, value ?? "");
                }
            }
            catch (Exception ex)
            {
                PWDebug.ShowData(PWDebug.L1, "SaveSettingExt " + path + ": " + ex.Message);
            }
        }

        /// <summary>Reads keypath\subkey\section, value name, from HKCU, else from HKLM, else the default.</summary>
        public static object GetRegValue(string keypath, string subkey, string section, string name, object defvalue)
        {
            string path = Combine(Combine(keypath, subkey), section);
            return Read(Registry.CurrentUser, path, name) ?? Read(Registry.LocalMachine, path, name) ?? defvalue;
        }

        private static object Read(RegistryKey root, string path, string name)
        {
            try
            {
                using (RegistryKey k = root.OpenSubKey(path))
                {
                    return k == null ? null : k.GetValue(name);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string Combine(string path, string sub)
        {
            path = (path ?? "").Trim('\\');
            sub = (sub ?? "").Trim('\\');
            return sub.Length == 0 ? path : (path.Length == 0 ? sub : path + "\\" + sub);
        }
    }
}
