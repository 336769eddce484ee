/*
 * Loads the assemblies named in a DTM's message type strings. LoadMessageTypes uses the category
 * to pick which message type lists to scan. AddReferencedAssemblies extracts distinct assembly
 * names from each type string. LoadReferencedAssemblies finds a dll with a matching name anywhere
 * under the DTM root and loads it with Assembly.LoadFrom.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using Fdt.Dtm;

namespace AppDomainExtension.Carriers.Parameter
{
    internal class MessageTypeLoader
    {
        public enum LoadingCategory
        {
            MessagingInterfaceProvider,
            DtmUi,
            PrivateMessageSender
        }

        /// <summary>
        /// A null dtmMessageTypes returns before the directory is touched. An unlisted category
        /// adds no names but still scans the root.
        /// </summary>
        public static void LoadMessageTypes (DtmMessageTypes dtmMessageTypes,
                                             LoadingCategory category,
                                             string dtmRootPath)
        {
            if (dtmMessageTypes == null)
            {
                return;
            }

            var referencedAssemblies = new List<string> ();

            switch (category)
            {
                case LoadingCategory.MessagingInterfaceProvider:
                    AddReferencedAssemblies (dtmMessageTypes.RequestMessageTypes, referencedAssemblies);
                    break;

                case LoadingCategory.DtmUi:
                    AddReferencedAssemblies (dtmMessageTypes.EventMessageTypes, referencedAssemblies);
                    AddReferencedAssemblies (dtmMessageTypes.ResponseMessageTypes, referencedAssemblies);
                    break;

                case LoadingCategory.PrivateMessageSender:
                    AddReferencedAssemblies (dtmMessageTypes.ResponseMessageTypes, referencedAssemblies);
                    break;
            }

            LoadReferencedAssemblies (dtmRootPath, referencedAssemblies);
        }

        private static void AddReferencedAssemblies (IEnumerable<MessageType> dtmMessageTypes,
                                                     List<string>             referencedAssemblies)
        {
            if (dtmMessageTypes == null)
            {
                return;
            }

            foreach (MessageType messageType in dtmMessageTypes)
            {
                // Example: MsgType "Ns.Msg, MsgLib, Culture=neutral" has its first comma at 6, so
                // the name kept is "MsgLib, Culture=neutral". A string with no comma, or with a
                // leading comma, adds nothing.
                int i = messageType.MsgType.IndexOf (',');
                if (i > 0)
                {
                    var name = messageType.MsgType.Substring (i).Trim (' ', ',');
                    // Duplicates are dropped by exact, case-sensitive string comparison.
                    if (!referencedAssemblies.Contains (name))
                    {
                        referencedAssemblies.Add (name);
                    }
                }
            }
        }

        private static void LoadReferencedAssemblies (string                dtmRootPath,
                                                      IEnumerable<string> referencedAssemblies)
        {
            // The file list is read once, recursively, and shared by every lookup. A missing root
            // directory makes GetFiles throw.
            var dtmRoot = new DirectoryInfo (dtmRootPath);
            FileInfo[] files = dtmRoot.GetFiles ("*.dll", SearchOption.AllDirectories);

            foreach (string assemblyFullName in referencedAssemblies)
            {
                LoadReferencedAssembly (assemblyFullName, dtmRootPath, files);
            }
        }

        private static void LoadReferencedAssembly (string fullName, string dtmRootPath, IEnumerable<FileInfo> dllFiles)
        {
            // A name with no comma is the assembly name alone.
            int iPos = fullName.IndexOf (',');
            if (iPos == -1)
            {
                iPos = fullName.Length;
            }

            // Continuing the example, "MsgLib, Culture=neutral" becomes "MsgLib.dll".
            var fileName = fullName.Substring (0, iPos) + ".dll";

            // File names are compared without regard to case. If several folders hold the same
            // name, the first match in enumeration order wins, and no match means nothing is
            // loaded.
            FileInfo file = dllFiles.FirstOrDefault (f => string.Compare (f.Name, fileName, StringComparison.OrdinalIgnoreCase) == 0);

            if (file == null)
            {
                return;
            }

            var filePath = file.FullName;
            try
            {
                // These three kinds of load failure are ignored so that the remaining assemblies
                // are still tried. Other exceptions propagate.
                Assembly.LoadFrom (filePath);
            }
            catch (IOException)
            {
                // do nothing
            }
            catch (BadImageFormatException)
            {
                // do nothing
            }
            catch (SecurityException)
            {
                // do nothing
            }
        }
    }
}
