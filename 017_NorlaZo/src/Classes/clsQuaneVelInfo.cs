/*
 * Detects three versions of QuaneVel (4.0, 5.0 and 6.0) once, in the static constructor, and
 * exposes the results through read-only properties. For each version it reads SETUPPATH and
 * SETUPVERSION under HKLM SOFTWARE\QUANEVEL\QuaneVel N.0 through clsRegistry and builds the
 * expected executable path. If that file does not exist, both results for the version are cleared.
 * The values are fixed for the life of the process, so an installation made while the program runs
 * is not seen until a restart.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using NorlaZo.Classes.General;

#endregion

namespace NorlaZo.Classes
{
    public static class clsQuaneVelInfo
    {
        #region private members

        /// <summary>
        /// An Installed flag is true only when SETUPPATH and SETUPVERSION are both non-empty and
        /// the executable file exists.
        /// </summary>
        private static bool m_PW4Installed = false;
        private static bool m_PW5Installed = false;
        private static bool m_PW6Installed = false;
        /// <summary>
        /// An executable path can be non-empty while its Installed flag is false, when SETUPVERSION
        /// is empty but the file exists. Callers therefore check Installed before using the path.
        /// </summary>
        private static String m_PW4Executable = "";
        private static String m_PW5Executable = "";
        private static String m_PW6Executable = "";

        #endregion

        #region constructor

        /// <summary>
        /// Runs once, before the first access to any member of the class.
        /// </summary>
        static clsQuaneVelInfo()
        {
            m_PW4Installed = false;
            m_PW5Installed = false;
            m_PW6Installed = false;
            m_PW4Executable = "";
            m_PW5Executable = "";
            m_PW6Executable = "";

            m_PW4Executable = Classes.General.clsRegistry.GetValue(Registry.LocalMachine, "SOFTWARE\\QUANEVEL\\QuaneVel 4.0", "", "SETUPPATH", "");
            if (m_PW4Executable != "")
            {
                m_PW4Installed = (Classes.General.clsRegistry.GetValue(Registry.LocalMachine, "SOFTWARE\\QUANEVEL\\QuaneVel 4.0", "", "SETUPVERSION", "") != "");
                // Version 4 keeps its executable in an APP subfolder: for example, SETUPPATH
                // C:\QV4 gives C:\QV4\APP\QuaneVel.exe. Versions 5 and 6 use other file names
                // directly under SETUPPATH.
                m_PW4Executable = Path.Combine(m_PW4Executable, "APP", "QuaneVel.exe");
                // Failing this check resets both the path and the flag, whatever SETUPVERSION
                // held.
                if (!File.Exists(m_PW4Executable))
                {
                    m_PW4Executable = "";
                    m_PW4Installed = false;
                }
            }

            m_PW5Executable = Classes.General.clsRegistry.GetValue(Registry.LocalMachine, "SOFTWARE\\QUANEVEL\\QuaneVel 5.0", "", "SETUPPATH", "");
            if (m_PW5Executable != "")
            {
                m_PW5Installed = (Classes.General.clsRegistry.GetValue(Registry.LocalMachine, "SOFTWARE\\QUANEVEL\\QuaneVel 5.0", "", "SETUPVERSION", "") != "");
                m_PW5Executable = Path.Combine(m_PW5Executable, "QuaneVelFrame.exe");
                if (!File.Exists(m_PW5Executable))
                {
                    m_PW5Executable = "";
                    m_PW5Installed = false;
                }
            }

            m_PW6Executable = Classes.General.clsRegistry.GetValue(Registry.LocalMachine, "SOFTWARE\\QUANEVEL\\QuaneVel 6.0", "", "SETUPPATH", "");
            if (m_PW6Executable != "")
            {
                m_PW6Installed = (Classes.General.clsRegistry.GetValue(Registry.LocalMachine, "SOFTWARE\\QUANEVEL\\QuaneVel 6.0", "", "SETUPVERSION", "") != "");
                m_PW6Executable = Path.Combine(m_PW6Executable, "QuaneVelFrameWpf.exe");
                if (!File.Exists(m_PW6Executable))
                {
                    m_PW6Executable = "";
                    m_PW6Installed = false;
                }
            }
        }
        #endregion

        #region public properties

        public static bool PW4Installed 
        { 
            get 
            { 
                return m_PW4Installed; 
            } 
        }
        public static bool PW5Installed
        {
            get
            {
                return m_PW5Installed;
            }
        }
        public static bool PW6Installed
        {
            get
            {
                return m_PW6Installed;
            }
        }
        public static String PW4Executable
        {
            get
            {
                return m_PW4Executable;
            }
        }
        public static String PW5Executable
        {
            get
            {
                return m_PW5Executable;
            }
        }
        public static String PW6Executable
        {
            get
            {
                return m_PW6Executable;
            }
        }
        #endregion

    }
}
