using System;
using Fdt;
using Fdt.Dtm;
using Fdt.Frame;
using OEMFDTContainer.DtmInterop.FdtAdapter;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.DtmInterop.Fdt3From1
{
    /// <summary>
    /// Interop factory for FDT3 API on the FDT Container side to communicate with a FDT1 DTM.
    /// </summary>
    public class DtmInteropFactoryFdt3From1 : IDtmInteropFactory, IDtmInteropFactoryFdt3
    {
        /// <seealso cref="IInitializable.Initialize"/>
        public void Initialize(IBaseAspects baseAspects)
        {
            m_baseAspects = baseAspects;
            m_interopManager = m_baseAspects.IocContainer.Resolve<IDtmInteropManager>();

            // Every Adapt and GetTypeInfo call below goes through this FDT2-from-FDT1 factory. A
            // factory that is missing or lacks the FDT2 interface fails Initialize instead of the
            // first call.
            m_fdt2FactoryFromFdt1 = m_interopManager.FindInteropFactory(2, 1) as IDtmInteropFactoryFdt2;

            if (m_fdt2FactoryFromFdt1 == null)
            {
                throw new InvalidOperationException(FdtInteropResources.GetString(FdtInteropResources.DTM_INTERNAL_NO_FACTORY));
            }
        }

        /// <seealso cref="IDtmInteropFactory.SourceFdtVersion"/>
        int IDtmInteropFactory.SourceFdtVersion { get { return 1; } }

        /// <seealso cref="IDtmInteropFactoryFdt3.Adapt"/>
        IDtmProxy IDtmInteropFactoryFdt3.Adapt(IEventDispatcherFdt3 eventDispatcher, IDtmContainer dtmContainer, Guid dtmSingleInstanceId)
        {
            // The FDT2 factory expects an FDT2 dispatcher, so the FDT3 one is wrapped. The FDT2
            // proxy it returns is then mapped to the FDT3 proxy type.
            return DataMapper.Adapt<IDtmProxy>(m_fdt2FactoryFromFdt1.Adapt(new DisposableEventDispatcher(m_baseAspects, eventDispatcher), dtmContainer, dtmSingleInstanceId));
        }

        /// <seealso cref="IDtmInteropFactoryFdt3.Adapt"/>
        ICommunicationChannelProxy IDtmInteropFactoryFdt3.Adapt(ICommChannelContainer commChannelContainer, Guid singleInstanceId)
        {
            return DataMapper.Adapt<ICommunicationChannelProxy>(m_fdt2FactoryFromFdt1.Adapt(commChannelContainer, singleInstanceId));
        }

        /// <seealso cref="IDtmInteropFactoryFdt3.GetTypeInfo(IDtmContainer)"/>
        TypeInfo IDtmInteropFactoryFdt3.GetTypeInfo(IDtmContainer dtmContainer)
        {
            return DataMapper.DataMap<TypeInfo>(m_fdt2FactoryFromFdt1.GetTypeInfo(dtmContainer));
        }

        /// <summary>
        /// Validates the replacement 3From1 DTM type info against the current type info.
        /// </summary>
        /// <param name="oldType">The current type info.</param>
        /// <param name="newType">The new type info.</param>
        /// <param name="errorMessage">The error message if validation fails.</param>
        /// <returns>True if the new DTM type info is valid.</returns>
        public bool ValidateReplaceOnDatasetFormat(ITypeInfoProvider oldType, ITypeInfoProvider newType, out string errorMessage)
        {
            // Precondition: the old type must be FDT1 and the new type FDT3. A mismatch throws
            // ArgumentException rather than returning false with a message.
            var currentType = oldType as ITypeInfoProviderFdt1 ??
                throw new ArgumentException(string.Format(FdtInteropResources.MUST_BE_OF_TYPE_PARAM, typeof(ITypeInfoProviderFdt1)), nameof(oldType));

            var replacementType = newType as ITypeInfoProviderFdt3 ??
                throw new ArgumentException(string.Format(FdtInteropResources.MUST_BE_OF_TYPE_PARAM, typeof(ITypeInfoProviderFdt3)), nameof(newType));

            // Either check is enough. The dataset check runs only when the DTM check fails.
            var result = ValidateReplaceDtm(currentType, replacementType) ||
                ValidateReplaceDataset(currentType.CurrentDataSetFormat, replacementType);

            // On success the message is empty, never null.
            errorMessage = result ? string.Empty : FdtInteropResources.DTM_TOPOLOGY_FAILED;
            return result;
        }

        // validate the replacement 3From1 DTM type info against the DTM that was added by the oem application
        private bool ValidateReplaceDtm(ITypeInfoProviderFdt1 currentType, ITypeInfoProviderFdt3 replacementType)
        {
            // The using block disposes the catalog proxy on the early return as well.
            using (var catalog = m_baseAspects.IocContainer.Resolve<IDtmRuntimeProject>().GetCatalogProxy())
            {
                // this DTM is maybe not in the catalog
                var catalogEntry = catalog.GetDeviceTypeInfoEntry(replacementType);
                // An unlisted replacement fails only this check; a matching dataset format can
                // still allow the replacement.
                if (catalogEntry == null)
                {
                    return false;
                }

                // This cast assumes the catalog entry of an FDT3 type info holds an FDT3 DTM
                // entry. A null list means no FDT1 DTM is listed, so the check fails.
                var supportedVersions = ((IDtmInfoEntryFdt3)catalogEntry.DTM).DtmInfoFdt3.ProgIdsOfSupportedFdt1Dtms;
                return supportedVersions != null && supportedVersions.Exists(v => v.Id == currentType.DtmProgId);
            }
        }

        // validate the replacement 3From1 DTM type info against the DataSetFormat.
        private bool ValidateReplaceDataset(DatasetFormat current, ITypeInfoProviderFdt3 replacementType)
        {
            // Without a current format nothing can match, so the replacement is refused.
            if (current == null)
            {
                return false;
            }

            // The format the replacement uses is compared first. Otherwise the current format must
            // be among those it can read. A null list counts as no match.
            var replacementDs = replacementType.Fdt3TypeInfo.DatasetFormats.Used;
            if (replacementDs != null && replacementDs.Id == current.Id)
            {
                return true;
            }

            var supportedDss = replacementType.Fdt3TypeInfo.DatasetFormats.ReadSupported;
            return supportedDss != null && supportedDss.Exists(d => d.Id == current.Id);
        }

        #region private fields

        private IBaseAspects m_baseAspects;
        private IDtmInteropManager m_interopManager;
        private IDtmInteropFactoryFdt2 m_fdt2FactoryFromFdt1;

        #endregion
    }
}
