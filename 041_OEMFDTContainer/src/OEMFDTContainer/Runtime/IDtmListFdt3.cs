namespace OEMFDTContainer.Runtime
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    using Fdt.Dtm;
    using Fdt.Deployment;

    #endregion

    /// <summary>
    /// Interface to represent an item of a DTM list.
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// This should remain internal and be considered as internal/temporary.
    /// </summary>
    public interface IDtmListFdt3 : IDTMList, IEnumerable<IDTMListItem>
    {
        /// <summary>
        /// Adds a new DTM entry with the content defined by the DataItems.
        /// </summary>
        /// <param name="dtmDeviceTypeInfo">The type info of the DTM.</param>
        /// <param name="formatId">The format Id of the links data subset.</param>
        /// <param name="instanceData">The DataSubsetProviders for every data subset that are contains within the project tree node that defines a DTM.</param>
        /// <returns>The DTM list item that belongs to the new DTM.</returns>
        IDTMListItem AddDtmWithData(ITypeInfoProviderFdt3 dtmDeviceTypeInfo, Guid formatId, IEnumerable<DataSubsetProvider> instanceData);

        
        /// <summary>
        /// Adds a new DTM entry with the content defined by the DataItems.
        /// This overloaded function allows to define the DTM ID, which is usefull in application
        /// scenarios in which the save and restore of a DTM is needed. This function will create a
        /// new DTM with the defined DTM ID.
        /// If the ID of an existing DTM is specified a new DTM will be created due to the technology invariant description.
        /// </summary>
        /// <param name="dtmDeviceTypeInfo">The type info of the DTM.</param>
        /// <param name="dtmId">The predefined DtmId of the new DTM. The ID of an already existing DTM can not be defined.</param>
        /// <param name="formatId">The format Id of the links data subset.</param>
        /// <param name="instanceData">Contains the data subset content.</param>
        /// <returns>The DTM list item that belongs to the new DTM.</returns>
        IDTMListItem AddDtmWithData(ITypeInfoProviderFdt3 dtmDeviceTypeInfo, string dtmId, Guid formatId, IEnumerable<DataSubsetProvider> instanceData);

    }
}
