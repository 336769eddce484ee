/*
 * Static helpers over Microsoft.Win32 RegistryKey that read, write and delete values and keys
 * below a root the caller passes in, such as Registry.LocalMachine or Registry.ClassesRoot. The
 * path methods join mainsection and subsection with a backslash when subsection is non-empty, so
 * ("SOFTWARE\\A", "B") opens SOFTWARE\A\B. Most methods catch every exception and report failure
 * as null, the default value or false. GetSubKeyNames and GetSubValueNames let exceptions reach
 * the caller.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Microsoft.Win32;

#endregion

namespace NorlaZo.Classes.General
{
    public class clsRegistry
    {


        /// <summary>
        /// Action codes for WriteAllowed: only REG_WRITE_ALLOWED asks for a writable open, and any
        /// other value opens the key read-only.
        /// </summary>
        public const short REG_READ_ALLOWED = 0;
        public const short REG_WRITE_ALLOWED = 1;


        #region public methods
        /// <summary>
        /// Returns null when Section is missing or opening it throws, otherwise the names of its
        /// direct subkeys.
        /// </summary>
        public static string[] EnumerateSections(RegistryKey hKey, string Section)
        {
			string[]	retArr = null;

			try
			{
                RegistryKey regKey = hKey.OpenSubKey(Section, false);
                if (regKey != null)
				{
                    retArr = regKey.GetSubKeyNames();
				}
			}
			catch
			{
			}
			return retArr;
		}
        public static object GetValue(RegistryKey hKey, string mainsection, string subsection, string Key, object defval)
        {
            bool available = false;
            return GetValue(hKey, mainsection, subsection, Key, defval, out available);
        }
        public static string GetValue(RegistryKey hKey, string mainsection, string subsection, string Key, string defval)
        {
            // The result is cast with as, so a stored value that is not a string, such as a DWORD,
            // comes back as null rather than as defval.
            return GetValue(hKey, mainsection, subsection, Key, defval as object) as string;
        }
        public static object GetValue(RegistryKey hKey, string mainsection, string subsection, string Key, object defval, out bool available)
        {
            // defval is returned unless the key opens and holds a non-null value under Key. An
            // empty Key reads the key's default value.
            object rVal = defval;
            RegistryKey regKey = null;
            available = false;
            try
            {
                if (subsection != "" && subsection != null)
				{
					mainsection = mainsection + "\\" + subsection;
				}
                regKey = hKey.OpenSubKey(mainsection, false);
                if (regKey != null)
				{
                    rVal = regKey.GetValue(Key, null);
					if (rVal == null)
					{
						rVal = defval;
					}
					else
					{
						// available is set only here, so it stays false on a missing key, a
						// missing value or any exception.
						available = true;
					}
				}
			}
			catch
			{
			}
            return rVal;
		}
        public static bool SetValue(RegistryKey hKey, string mainsection, string subsection, string Key, object value)
        {
			bool			retValue	= false;
            RegistryKey regKey = null;

			try
			{
                if (subsection != "" && subsection != null)
				{
					mainsection = mainsection + "\\" + subsection;
				}
                // The key is opened writable first; if it is absent, CreateSubKey builds it,
                // including any missing intermediate keys.
                regKey = hKey.OpenSubKey(mainsection, true);
                if (regKey == null)
				{
                    regKey = hKey.CreateSubKey(mainsection);
				}
                regKey.SetValue(Key, value);
				retValue = true;
			}
			catch
			{
			}

			return retValue;
		}
        public static bool DeleteValue(RegistryKey hKey, string mainsection, string subsection, string Key)
        {
			bool			retValue	= false;

			try
			{
                RegistryKey regKey = null;
                if (subsection != "" && subsection != null)
				{
					mainsection = mainsection + "\\" + subsection;
				}
                regKey = hKey.OpenSubKey(mainsection, true);
                if (regKey != null)
				{
                    // RegistryKey.DeleteValue throws when Key does not exist, so an absent value
                    // also yields false.
                    regKey.DeleteValue(Key);
					retValue = true;
				}
			}
			catch (Exception)
			{
			} 
			return retValue;
		}
        public static bool DeleteKey(RegistryKey hKey, string mainsection, string subsection)
        {
			bool			retValue	= false;
			try
			{
                if (subsection != "" && subsection != null)
				{
					mainsection = mainsection + "\\" + subsection;
				}
                // Removes the key together with all its subkeys and values. A missing key or
                // denied access throws, and the method then returns false.
                hKey.DeleteSubKeyTree(mainsection);
				retValue = true;
			}
			catch (Exception)
			{
			} 

			return retValue;
		}

        public static string[] GetSubKeyNames(RegistryKey hKey, string key)
        {
            string[] retVal = null;
            // Unlike EnumerateSections, this has no catch, so registry exceptions reach the
            // caller; a missing key gives null.
            RegistryKey regKey = hKey.OpenSubKey(key, false);
            if (regKey != null)
			{
                retVal = regKey.GetSubKeyNames();
			}
			return retVal;
		}
        public static string[] GetSubValueNames(RegistryKey hKey, string key)
        {
            string[] retVal = null;
            RegistryKey regKey = hKey.OpenSubKey(key, false);
            if (regKey != null)
            {
                retVal = regKey.GetValueNames();
            }
            return retVal;
        }
        #region helper functions
        public static bool WriteAllowed(RegistryKey hKey, string lpszSubKey, short action)
        {
            bool retVal = false;
            retVal = false;
            try
            {
                // A true result means only that this open call did not throw.
                RegistryKey regKey = hKey.OpenSubKey(lpszSubKey, action == REG_WRITE_ALLOWED);
                retVal = true;
            }
            catch
            {
            }
            return retVal;
        }
        #endregion


        #endregion

    }
}
