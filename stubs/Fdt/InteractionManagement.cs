// Stand-in for the FDT .NET common components' interaction manager (Fdt.InteractionManagement):
// loads the DTM objects that a DynamicClassReference names, from the DTM's root folder, inside
// the domain it runs in (021 runs one per child AppDomain).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.Ui;
using Fdt.InteractionManagement.Configuration;

namespace Fdt.InteractionManagement.Configuration
{
    /// <summary>Settings of an interaction manager.</summary>
    [DataContract]
    public partial class InteractionManagerConfiguration
    {
        /// <summary>Folder searched for a DTM assembly when the loading info names no root path.</summary>
        [DataMember]
        public string DefaultDtmRootPath { get; set; }
    }
}

namespace Fdt.InteractionManagement
{
    /// <summary>
    /// Loads DTM objects. The loading info is the caller's object-loading record with a
    /// DtmRootPath (string) and a DtmObjectRef (DynamicClassReference); the root path actually used
    /// is written back to it.
    /// </summary>
    public partial interface IInteractionManager
    {
        void Initialize(bool resolveDtmAssemblies);

        IDtm LoadDtm(object loadingInfo);

        IDtmInfoBuilder LoadDtmInfoBuilder(object loadingInfo);

        IDtmUiFunction LoadDtmUiFunction(object loadingInfo);

        IStaticFunction LoadStaticFunction(object loadingInfo);
    }

    public partial class InteractionManager : IInteractionManager, IDisposable
    {
        private readonly InteractionManagerConfiguration _configuration;
        private readonly List<object> _loadedObjects = new List<object>();
        private readonly List<string> _dtmRootPaths = new List<string>();

        public InteractionManager() : this(new InteractionManagerConfiguration())
        {
        }

        public InteractionManager(InteractionManagerConfiguration configuration)
        {
            _configuration = configuration ?? new InteractionManagerConfiguration();
        }

        public void Initialize(bool resolveDtmAssemblies)
        {
            if (resolveDtmAssemblies)
            {
                AppDomain.CurrentDomain.AssemblyResolve += ResolveFromDtmRootPaths;
            }
        }

        public IDtm LoadDtm(object loadingInfo) => Load<IDtm>(loadingInfo);

        public IDtmInfoBuilder LoadDtmInfoBuilder(object loadingInfo) => Load<IDtmInfoBuilder>(loadingInfo);

        public IDtmUiFunction LoadDtmUiFunction(object loadingInfo) => Load<IDtmUiFunction>(loadingInfo);

        public IStaticFunction LoadStaticFunction(object loadingInfo) => Load<IStaticFunction>(loadingInfo);

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= ResolveFromDtmRootPaths;
            foreach (var disposable in _loadedObjects.OfType<IDisposable>())
            {
                disposable.Dispose();
            }

            _loadedObjects.Clear();
        }

        private T Load<T>(object loadingInfo) where T : class
        {
            if (loadingInfo == null)
            {
                throw new ArgumentNullException(nameof(loadingInfo));
            }

            var rootPathProperty = loadingInfo.GetType().GetProperty("DtmRootPath");
            var reference = loadingInfo.GetType().GetProperty("DtmObjectRef")?.GetValue(loadingInfo, null) as DynamicClassReference;
            if (rootPathProperty == null || reference == null || string.IsNullOrEmpty(reference.ClassName))
            {
                throw new ArgumentException("The loading info names no DTM class.", nameof(loadingInfo));
            }

            var rootPath = (string)rootPathProperty.GetValue(loadingInfo, null);
            var assembly = LoadAssembly(reference.AssemblyName, string.IsNullOrEmpty(rootPath) ? _configuration.DefaultDtmRootPath : rootPath);
            var type = assembly.GetType(reference.ClassName, true);
            if (!typeof(T).IsAssignableFrom(type))
            {
                throw new InvalidCastException(string.Format("'{0}' does not implement {1}.", type.FullName, typeof(T).Name));
            }

            var resolvedRoot = Path.GetDirectoryName(assembly.Location);
            if (!_dtmRootPaths.Contains(resolvedRoot))
            {
                _dtmRootPaths.Add(resolvedRoot);
            }

            rootPathProperty.SetValue(loadingInfo, resolvedRoot, null);
            var instance = (T)Activator.CreateInstance(type);
            _loadedObjects.Add(instance);
            return instance;
        }

        private static Assembly LoadAssembly(string assemblyName, string rootPath)
        {
            var simpleName = new AssemblyName(assemblyName).Name;
            if (!string.IsNullOrEmpty(rootPath) && Directory.Exists(rootPath))
            {
                var file = Directory.GetFiles(rootPath, simpleName + ".dll", SearchOption.AllDirectories).FirstOrDefault();
                if (file != null)
                {
                    return Assembly.LoadFrom(file);
                }
            }

            return Assembly.Load(assemblyName);
        }

        private Assembly ResolveFromDtmRootPaths(object sender, ResolveEventArgs args)
        {
            var fileName = new AssemblyName(args.Name).Name + ".dll";
            var file = _dtmRootPaths.Select(root => Path.Combine(root, fileName)).FirstOrDefault(File.Exists);
            return file == null ? null : Assembly.LoadFrom(file);
        }
    }
}
