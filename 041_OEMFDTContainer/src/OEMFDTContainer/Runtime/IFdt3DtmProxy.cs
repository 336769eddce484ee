namespace OEMFDTContainer.Runtime
{
    #region using
    using System;

    #region using FDT

    using Fdt;
    using Fdt.Communication;
    using Fdt.Dtm;
    using Fdt.Dtm.DataAccess;
    using Fdt.Dtm.IO;
    using Fdt.Dtm.Network;

    #endregion

    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// Only to Deliver the Fdt.Dtm.DeviceStatus instead of DtmDeviceStatus
    /// This should remain internal and be considered as internal/temporary.
    /// Interim solution for version 3 container.
    /// Will be removed in a further version.
    /// </summary>
    public interface IFdt3DtmProxy : IDTMProxy
    {
        /// <summary>
        /// Direct access to the underlying FDT 3 DTM object, which the base proxy interface does
        /// not expose.
        /// </summary>
        IDtm3 FDTDTM { get; }
        /// <summary>
        /// Returns the FDT 3 DeviceStatus type instead of the older DtmDeviceStatus.
        /// </summary>
        DeviceStatus DeviceStatus { get; }
        /// <summary>
        /// Check these flags before using the instance data or device data members below.
        /// </summary>
        bool DtmSupportsInstanceData { get; }
        /// <summary>
        /// Device data access follows a fixed order. ReadDtmDeviceDataList comes first, and only
        /// then ReadDtmDeviceData or WriteDtmDeviceData. The items requested must appear in that
        /// list. Instance data reads and writes are synchronous and return their results directly.
        /// Device data operations complete through their finished handlers, which receive the
        /// dtmId. CancelDtmDeviceDataOperation cancels all pending device data operations, not just
        /// one. The GoOnline overload that takes parentNodeId names the hierarchical parent DTM.
        /// The DeviceTypeCheckMode argument chooses strict or weak conformance of the device type.
        /// </summary>
        bool DtmSupportsDeviceData { get; }

        /// <summary>
        /// Sets the device address.
        /// </summary>
        /// <param name="protocolId">The protocol id whose communication profile defines the address.</param>
        /// <param name="deviceAddress">The device address.</param>
        void SetDeviceAddress(Guid protocolId, DeviceAddress deviceAddress);

        /// <summary>
        /// Gets the AddressInfo for the given protocol scope.
        /// </summary>
        /// <param name="protocolId">The protocol id whose communication profile defines the bus address.</param>
        /// <returns>The address info</returns>
        AddressInfo GetAddressInfo(Guid protocolId);

        /// <summary>
        /// Set bus addresses of child device DTMs.
        /// </summary>
        /// <param name="addressList">a list that contains the bus addresses.</param>
        /// <param name="setAddressMode">Defines whether this setting should be used as preferred or as new device address.</param>
        void SetChildBusAddresses(FdtList<DeviceAddressInfo> addressList, SetDeviceAddressMethod setAddressMode);

        /// <summary>
        /// Gets detailed information of the channels supported by the DTM.
        /// </summary>
        /// <param name="protocolId">The id of the protocol on which the channels are. E.g. The Profinet Class A is on Profinet.
        /// This is the case for DTMs of a device type using a communication channel like Hart or Profibus.
        /// Interim solution for version 3 container.Will be changed in a further version.</param>
        /// <returns>A ProcessDataInfo object containing the information of all the supported Channels..</returns>
        ProcessDataInfo GetProcessDataInfo(Guid protocolId);

        /// <summary>
        /// Retrieves the Dtm Instance data list info.
        /// Instance data are Data that exist only once for a device.
        /// </summary>
        /// <returns>Returns the Dtm Instance data list info.</returns>
        /// <seealso cref="DataInfo"/>
        DataInfo GetDtmInstanceDataList();

        /// <summary>
        /// Retrieves the value of the Dtm Instance data.
        /// Instance data are Data that exist only once for a device. 
        /// </summary>
        /// <param name="readRequests">Requested the Dtm Instance data values.</param>
        /// <param name="progress">Handle the progress of the Read operation.</param>
        /// <returns>Contains the result and the value of the Dtm Instance data.</returns>
        /// <seealso cref="Fdt.Dtm.DataAccess.DataSubsetArrayProvider"/>
        FdtList<ResponseInfo> ReadDtmInstanceData(FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progress);

        /// <summary>
        /// Writes the value of the Dtm Instance data.
        /// Instance data are Data that exist only once for a device.
        /// </summary>
        /// <param name="writeRequests">Requested the Dtm Instance data values.</param>
        /// <param name="progress">Handle the progress of the Write operation.</param>
        /// <returns>Contains the result if the Write operations was performed successfully .</returns>
        /// <seealso cref="Fdt.Dtm.DataAccess.DataSubsetArrayProvider"/>
        FdtList<ResponseInfo> WriteDtmInstanceData(FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progress);

        /// <summary>
        /// Requests the access to the Dtm Device data list. Always called once before any ReadDtmDeviceData or
        /// WriteDtmDeviceData
        /// </summary>
        /// <param name="progress">Handle the progress of the Read operation.</param>
        /// <param name="finished">Called when the ReadDeviceDataList is finished, and returns the result of the operation.</param>
        void ReadDtmDeviceDataList(ProgressCallback progress, ReadDtmDeviceDataListFdt3FinishedHandler finished);

        /// <summary>
        /// Read the values of the Dtm Device data.
        /// ReadDtmDeviceData should be called after a ReadDtmDeviceDataList 
        /// </summary>
        /// <param name="readRequests">Requested the Dtm Device data values. These data items should be defined in the GetDtmDeviceDataList value.</param>
        /// <param name="progress">Handle the progress of the Read operation.</param>
        /// <param name="finished">Called when the ReadDeviceData is finished, and returns the result and the value of the operations.</param>
        void ReadDtmDeviceData(FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progress, ReadDtmDeviceDataFdt3FinishedHandler finished);

        /// <summary>
        /// Write a value of the Dtm Device data.
        /// WriteDtmDeviceData should be called after a ReadDtmDeviceDataList 
        /// </summary>
        /// <param name="writeRequests">Requested the Dtm Device data value and index.</param>
        /// <param name="progress">Handle the progress of the Write operation.</param>
        /// <param name="finished">Called when the WriteDeviceData is finished, and returns the result of the Write operations</param>
        void WriteDtmDeviceData(FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progress, WriteDtmDeviceDataFdt3FinishedHandler finished);

        /// <summary>
        /// Cancels the all Device data operation.
        /// </summary>
        void CancelDtmDeviceDataOperation();

        /// <summary>
        /// This method instruct the DTM to go online and perform whatever action
        /// is required to synchronize the program data with the physical device. 
        /// </summary>
        /// <param name="connectMode">information about would have triggered the request</param>
        /// <param name="deviceTypeCheckMode">Specifies whether the device type of the device aggregation should be conform strictly or weakly.</param>
        void GoOnline(ConnectMode connectMode, DeviceTypeCheckMode deviceTypeCheckMode);

        /// <summary>
        /// This method instruct the DTM to go online and perform whatever action
        /// is required to synchronize the program data with the physical device. 
        /// </summary>
        /// <param name="connectMode">information about would have triggered the request</param>
        /// <param name="deviceTypeCheckMode">Specifies whether the device type of the device aggregation should be conform strictly or weakly.</param>
        /// <param name="parentNodeId">The nodeId of the hierarchical parent DTM of the device.</param>
        void GoOnline(ConnectMode connectMode, DeviceTypeCheckMode deviceTypeCheckMode, string parentNodeId);
    }
}
