using System;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.DtmInterop
{
    /// <summary/>
    public static class DtmInteropFactory
    {
        /// <summary>
        /// Registers <see cref="IDtmInteropManager"/> and its fdtX pendants.
        /// </summary>
        /// <param name="baseAspects"></param>
        /// <param name="frameProject"></param>
        public static void RegisterTypeInModule(IBaseAspects baseAspects, IDtmRuntimeProject frameProject)
        {
            if (baseAspects == null)
            {
                throw new ArgumentNullException("baseAspects");
            }

            if (frameProject == null)
            {
                // The message names "rdtProject", not the parameter name frameProject, so callers
                // matching on ParamName see that string.
                throw new ArgumentNullException("rdtProject");
            }

            IIocContainer container = baseAspects.IocContainer;
            // One manager instance backs all four interfaces, so a lookup through any FDT
            // generation's interface reaches the same state.
            DtmInteropManager instance = new DtmInteropManager(baseAspects, frameProject);
            // Only the generic interface is registered with true; the three generation-specific
            // registrations pass false.
            container.RegisterInstance<IDtmInteropManager>(instance, true);
            container.RegisterInstance<IDtmInteropManagerFdt1>(instance, false);
            container.RegisterInstance<IDtmInteropManagerFdt2>(instance, false);
            container.RegisterInstance<IDtmInteropManagerFdt3>(instance, false);

            // get a new interop logger instance - will return null 
            // if no log path is set in the settings
            InteropFileLogger logger = InteropFileLogger.Create(baseAspects);

            // The logger is registered only when a log path setting exists; otherwise
            // IInteropLogger is not registered here at all.
            if (logger != null)
            {
                container.RegisterInstance<IInteropLogger>(logger, true);
            }
        }

        /// <summary>
        /// Creates new DeviceIdentInfo Manager. This manager can be used to  compare the device identity info of two devices.
        /// </summary>
        /// <param name="baseAspects"></param>
        /// <param name="dtmCatalog"></param>
        /// <returns></returns>
        public static IDeviceMatchingManager CreateDeviceIdentInfoManager(IBaseAspects baseAspects,
                                                                          IDTMCatalog dtmCatalog)
        {
            return new DeviceMatcher(baseAspects, dtmCatalog);
        }
    }
}
