using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Fdt;
using Fdt.Deployment;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;
using RuntimeFrame;
using OEMFDTContainer.Runtime;
using System.Diagnostics.CodeAnalysis;
using RuntimeFrame.Utilities;

namespace OEMFDTContainer.Runtime.Utilities.Fdt2
{
    public static class Fdt2DatatypeHelper
    {
        private static readonly Regex versionRegex = new Regex(@"Fdt\.Deployment\.Version, Fdt\.Deployment, Version=4.[0-9]+.[0-9]+.[0-9]+, Culture=neutral, PublicKeyToken=d2cac75824c32a37");

        /// <summary>
        /// Check the given list and return null if no elements otherwise the passed list.
        /// </summary>
        /// <typeparam name="T">Fdt list content type</typeparam>
        /// <param name="fdtList">fdtList to check</param>
        /// <returns>Return null if fdtList is null or has nom elements. Otherwise the passed list.</returns>
        public static FdtList<T> GetValidList<T>(FdtList<T> fdtList) where T : FdtDatatype<T>
        {
            // Empty lists are folded into null so that callers have a single check.
            if (fdtList != null && fdtList.Count > 0)
                return fdtList;
            return null;
        }

        public static string GetFdtAssemblyQualifiedName(Type t)
        {
            if (t == null)
                throw new ArgumentNullException("t");
            // A null Type throws here, while the string overload below returns null for a null
            // name.
            return FixFdtAssemblyNameToFdt20(t.AssemblyQualifiedName);           
        }

        /// <summary>
        /// Fix an assembly qualified name to be fdt 20 fdt compliant. Fdt 20 only contains Major Version
        /// This methods makes all version 4.x.x.x into 4.0.0.0
        /// </summary>
        /// <param name="buffer">ASCII buffer holding assembly qualified names</param>
        public static void FixFdtAssemblyNameToFdt20(byte[] buffer)
        {
            var stringBuffer = Encoding.ASCII.GetString(buffer);
            // ASCII maps one character to one byte, so each match index is also the byte offset
            // where the matched text, with its version components set to zero, is copied over the
            // buffer in place.
            foreach (System.Text.RegularExpressions.Match match in versionRegex.Matches(stringBuffer))
            {
                var fixedBytes = Encoding.ASCII.GetBytes(Regex.Replace(match.Value, @"(?<=Version=4\.[0-9.]*)[0-9]", "0"));
                Array.Copy(fixedBytes, 0, buffer, match.Index, fixedBytes.Length);
            }

        }

        /// <summary>
        /// Create Assembly info from given Assembly
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public static AssemblyInfo CreateAssemblyInfo(Assembly assembly)
        {
            var assemblyName = assembly.GetName();
            // FDT2 doesn't have revision -> conversion to major version only
            //  and they are still compatible.
            var tmpVersion = new Version(Environment.Version.Major, 0, 0, 0);

            var currentAssemblyInfo = new AssemblyInfo(assemblyName.Name, assemblyName.Version, Utility.ByteArrayToBinHex(assemblyName.GetPublicKeyToken()), new FdtList<TargetCLR>(new Fdt.Deployment.TargetCLR(tmpVersion)), TargetPlatform.Windows, HardwarePlatform.Any);

            // This is the directory holding the assembly, not its file path; when it is null the
            // Path property stays unset.
            var filefullName = Path.GetDirectoryName(assembly.Location);
            if(filefullName != null)
                currentAssemblyInfo.Path = new Uri(filefullName);

            return currentAssemblyInfo;
        }


        /// <summary>
        /// Fix an assembly qualified name to be fdt 20 fdt compliant. Fdt 20 only contains Major Version
        /// This methods makes all version 4.x.x.x into 4.0.0.0
        /// </summary>
        /// <param name="name">Assembly qualified name(System.Type.AssemblyQualifiedName)</param>
        public static string FixFdtAssemblyNameToFdt20(string name)
        {
            if (name != null)
                return versionRegex.Replace(name, "Fdt.Deployment.Version, Fdt.Deployment, Version=4.0.0.0, Culture=neutral, PublicKeyToken=d2cac75824c32a37");
            return null;
        }

        public static bool EqualsTo(this AssemblyInfo assemblyInfoA,AssemblyInfo assemblyInfoB)
        {
            // Only name, public key token and version are compared; path, target CLR and platforms
            // are ignored.
            if (assemblyInfoA.Name != assemblyInfoB.Name)
                return false;
            if (assemblyInfoA.PublicKeyToken != assemblyInfoB.PublicKeyToken)
                return false;
            if (assemblyInfoA.Version != assemblyInfoB.Version)
                return false;
            return true;
        }

        public static BusProtocol ToBusProtocol(this BusCategory busCategory)
        {
            return new BusProtocol(busCategory.ProtocolId, busCategory.ProtocolName);
        }
        public static BusCategory ToBusCategory(this BusProtocol busProtocol, BusCategory.CategoryType categoryType)
        {
            return new BusCategory(busProtocol.ProtocolId, busProtocol.ProtocolName, categoryType);
        }
        public static ReadOnlyCollection<BusProtocol> ToBusProtocolCollection(this IEnumerable<BusCategory> busCategories)
        {
            List<BusProtocol> busProtocols = busCategories?.Select(x => x.ToBusProtocol()).ToList();
            // A null or empty input gives null rather than an empty collection, so callers test
            // for null only.
            return busProtocols?.Count > 0 ? busProtocols.AsReadOnly() : null;
        }
        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
        public static FdtList<BusCategory> ToBusCategoryList(this IEnumerable<BusProtocol> busProtocols, BusCategory.CategoryType categoryType)
        {
            if (busProtocols == null)
                return null;
            FdtList<BusCategory> busCategories = new FdtList<BusCategory>();
            busCategories.AddRange(busProtocols.Select(a => a.ToBusCategory(categoryType)));
            // An empty result becomes null here, matching the null returned for a null input.
            return GetValidList(busCategories);
        }

        public static IReadOnlyCollection<BusProtocol> GetMatches(this IEnumerable<BusProtocol> a, IEnumerable<BusProtocol> b)
        {
            if (a == null || b == null)
                return null;
            // Intersect uses the default equality of BusProtocol and drops duplicates; it gives an
            // empty collection, not null, when nothing matches.
            return a.Intersect(b).ToList().AsReadOnly();
        }
    }
}
