// Stand-in for the FDT 1.2 COM interfaces (interop assembly Jigfdt.Fdt100): communication with a
// channel, the channels of a communication DTM, a DTM's parameters and its single-device data
// access, with the event interfaces the callers implement (used by the diagnosis scan, 031).
using System.Collections;

namespace Jigfdt.Fdt100
{
    public partial interface IFdtChannel
    {
        string GetChannelPath();
    }

    /// <summary>A channel's communication: the answers come through the sink given on connect.</summary>
    public partial interface IFdtCommunication
    {
        bool ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string xmlData);

        bool TransactionRequest(string invokeId, string xmlData);

        bool DisconnectRequest(string invokeId, string xmlData);

        void Abort(string xmlData);
    }

    public partial interface IFdtCommunicationEvents
    {
        void OnConnectResponse(string invokeId, string response);

        void OnTransactionResponse(string invokeId, string response);

        void OnDisconnectResponse(string invokeId, string response);

        void OnAbort(string communicationReference);
    }

    public partial interface IFdtChannelCollection : IEnumerable
    {
        int Count { get; }
    }

    public partial interface IDtmChannel
    {
        IFdtChannelCollection GetChannels();
    }

    public partial interface IDtmParameter
    {
        string GetParameters(string parameterPath);
    }

    /// <summary>Item list and item reads of a device; the answers go to the frame's events.</summary>
    public partial interface IDtmSingleDeviceDataAccess
    {
        bool ItemListRequest(string invokeId);

        bool ReadRequest(string invokeId, string itemSelectionList);

        bool Cancel(string invokeId);
    }

    public partial interface IDtmSingleDeviceDataAccessEvents
    {
        void OnItemListResponse(string invokeId, string response);

        void OnReadResponse(string invokeId, string response);

        void OnWriteResponse(string invokeId, string response);

        void OnDeviceItemListChanged(string systemTag);
    }
}
