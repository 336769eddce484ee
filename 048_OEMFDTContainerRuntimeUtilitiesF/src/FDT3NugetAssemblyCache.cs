/*
 * Finds plug-in dependency DLLs in the protocol folders and gives them to the runtime when it
 * cannot resolve an assembly itself. During type initialization, folders under FDT_Protocols that
 * match the two directory patterns are scanned. Each DLL there is read in the reflection-only
 * context to get its name, and only the highest version of each simple name is kept in a read-only
 * candidate list. Initialize hooks the current domain's resolve events to ResolveExactCandidate,
 * which needs an exact full-name match. ResolveAssembly can be called directly and matches by
 * simple name only, after checking the version-neutral cache first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using Fdt;
using Fdt.Version3.Interfaces.Fdt3;

namespace OEMFDTContainer.Runtime.Utilities.Fdt3
{
    /// <summary>
    /// This class contains operations on the loading of dependent libraries of plug-ins.
    /// The Initialize method registers the AssemblyResolve events of the current domain.
    /// </summary>
    public class Fdt3NugetAssemblyCache
    {
        /// <summary>
        /// Set by Initialize so that the two domain handlers are added only once, however often
        /// Initialize is called.
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// Filled once, during type initialization, before any member reads it. A failed scan
        /// leaves the list empty or partial and is never retried.
        /// </summary>
        private static readonly IReadOnlyCollection<CachedAssemblyEntry> CandidateAssemblyCache =
            InitializeCandidateAssemblyCache();

        /// <summary>
        /// The method Initialize registers a handler for AssemblyResolve and ReflectionOnlyAssemblyResolve in the current domain.
        /// The handler is registered only once.
        /// </summary>
        public static void Initialize()
        {
            if (!_initialized)
            {
                AppDomain.CurrentDomain.AssemblyResolve += ResolveNugetAssemblyEvent;
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += ResolveNugetReflectionOnlyAssemblyEvent;
                _initialized = true;
            }
        }

        /// <summary>
        /// Resolves an assembly, first from the version-neutral assembly cache,
        /// then from the candidate assemblies found in the protocol folders.
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <returns>
        /// returns an Assembly was loaded
        /// returns null if no matching assembly was found
        /// </returns>
        public static Assembly ResolveAssembly(AssemblyName assemblyName)
        {
            // The version-neutral cache is checked first, so an assembly it already holds is
            // returned instead of a copy from the protocol folders.
            var cachedAssembly = VersionNeutralAssemblyCache.TryGetAssembly(assemblyName);
            if (cachedAssembly != null)
            {
                return cachedAssembly;
            }

            // The match is on simple name only, so a request for version 1.0 can be answered by
            // the single 2.0 candidate kept for that name.
            var matchAssembly =
                CandidateAssemblyCache.FirstOrDefault(record => record.GetAssemblyName().Name == assemblyName.Name);
            return matchAssembly == null ? null : Assembly.LoadFrom(matchAssembly.GetLocation());
        }

        private static Assembly ResolveNugetAssemblyEvent(object sender, ResolveEventArgs args)
        {
            return ResolveExactCandidate(args.Name, Assembly.LoadFrom);
        }

        private static Assembly ResolveNugetReflectionOnlyAssemblyEvent(object sender, ResolveEventArgs args)
        {
            return ResolveExactCandidate(args.Name, Assembly.ReflectionOnlyLoadFrom);
        }

        private static Assembly ResolveExactCandidate(string fileName, Func<string, Assembly> load)
        {
            var referenceAssemblyName = new AssemblyName(fileName);

            // If the version-sensitive cache already knows the requested name, null is returned,
            // so this handler does not supply a second copy.
            if (VersionSensitiveAssemblyCache.TryGetAssembly(referenceAssemblyName) != null)
            {
                return null;
            }

            // This compares the requested display name as a string with the candidate's FullName.
            // The version, culture and token text must all be identical, so any difference in
            // formatting or version gives no match.
            var matchAssembly= CandidateAssemblyCache.FirstOrDefault(record => record.GetAssemblyName().FullName == fileName);
            if (matchAssembly != null)
            {
                // The caller chooses the load context: Assembly.LoadFrom for normal resolution, or
                // ReflectionOnlyLoadFrom for reflection-only resolution.
                return load(matchAssembly.GetLocation());
            }
            return null;
        }

        private static IReadOnlyCollection<CachedAssemblyEntry> InitializeCandidateAssemblyCache()
        {
            var candidateAssemblyCacheList = new List<CachedAssemblyEntry>();
            // The assembly that defines FdtDatatype<> is excluded by its full name, so no copy of
            // it found in a protocol folder becomes a candidate.
            var datatypesAssemblyName = typeof(FdtDatatype<>).Assembly.FullName;
            // The DLR wrapper folders are scanned before the CLR interop folders. On an equal
            // version the first entry found is kept, so this order decides the winner.
            BuildAssemblyCacheList(datatypesAssemblyName, Constants.DlrWrapperDirectoryPattern, candidateAssemblyCacheList);
            BuildAssemblyCacheList(datatypesAssemblyName, Constants.ClrInteropDirectoryPattern, candidateAssemblyCacheList);
            return candidateAssemblyCacheList.AsReadOnly();
        }

        private static void BuildAssemblyCacheList(string excludedAssemblyName, string directoryPattern,
            List<CachedAssemblyEntry> candidateAssemblyCacheList)
        {
            try
            {
                // Matching directories are searched recursively, but only the DLLs directly inside
                // each match are taken. If the directory or file listing throws, for example
                // because the protocols folder is missing, the rest of this pattern's scan is
                // skipped without any report.
                var directories = Directory.GetDirectories(DeploymentAndRegistryFdt3.FDT_Protocols,
                    directoryPattern,
                    SearchOption.AllDirectories);
                foreach (var directory in directories)
                {
                    foreach (var assemblyPath in Directory.GetFiles(directory, @"*.dll",
                        SearchOption.TopDirectoryOnly))
                    {
                        AddAssemblyToCacheList(assemblyPath, excludedAssemblyName, candidateAssemblyCacheList);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private static void AddAssemblyToCacheList(string assemblyPath, string excludedAssemblyName,
            List<CachedAssemblyEntry> candidateAssemblyCacheList)
        {
            try
            {
                // The assembly is loaded reflection-only, just to read its AssemblyName. Its code
                // is not run, and its dependencies are not resolved here.
                var assembly = Assembly.ReflectionOnlyLoadFrom(assemblyPath);
                var assemblyName = assembly.GetName();
                if (assemblyName.FullName == excludedAssemblyName)
                {
                    return;
                }

                var i = candidateAssemblyCacheList.FindIndex(record =>
                    record.GetAssemblyName().Name == assemblyName.Name);
                if (i == -1)
                {
                    candidateAssemblyCacheList.Add(new CachedAssemblyEntry(assemblyPath, assemblyName));
                }
                else if (candidateAssemblyCacheList[i].GetAssemblyName().Version < assemblyName.Version)
                {
                    candidateAssemblyCacheList[i] = new CachedAssemblyEntry(assemblyPath, assemblyName);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// An immutable pairing of a DLL path with the AssemblyName read from it. Null for either
        /// argument is rejected when the entry is built.
        /// </summary>
        private sealed class CachedAssemblyEntry
        {
            private readonly string _fileName;
            private readonly AssemblyName _assemblyName;

            public CachedAssemblyEntry(string fileName, AssemblyName assemblyName)
            {
                _fileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
                _assemblyName = assemblyName ?? throw new ArgumentNullException(nameof(assemblyName));
            }

            public string GetLocation()
            {
                return _fileName;
            }

            public AssemblyName GetAssemblyName()
            {
                return _assemblyName;
            }

            public override string ToString()
            {
                return GetAssemblyName().FullName + @" => " + GetLocation();
            }
        }
    }
}
