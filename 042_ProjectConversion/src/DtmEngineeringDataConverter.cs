using System;
using System.Linq;
using OEMFDTContainer.Runtime.BackwardCompatible;
using OEMFDTContainer.Runtime.Exceptions;
using RE = OEMFDTContainer.Runtime.Persistence.Version400;
using IO = OEMFDTContainer.Runtime.Persistence.Version300;
using OEMFDTContainer.Runtime;

/// <summary>
/// Converts version 300 persisted engineering data into the version 400 layout; each public method
/// takes one serialized blob and returns the re-serialized result.
/// </summary>
internal sealed class DtmEngineeringDataConverter : IEngineeringDataConverter
{
    private readonly IRuntimeFrame _runtimeFrame;

    public DtmEngineeringDataConverter(IRuntimeFrame runtimeFrame)
    {
        _runtimeFrame = runtimeFrame;
    }

    /// <summary>
    /// Any failure while reading or converting is rethrown as EngineeringDataReadException with the
    /// original exception kept as the inner one, so callers only need to handle that one type.
    /// </summary>
    public byte[] ConvertDtmEngineeringData(byte[] serializedData)
    {
        try
        {
            return ReadDtmEngineeringData(serializedData);
        }
        catch (Exception ex)
        {
            throw new EngineeringDataReadException(null, Properties.Backup.ErrorMessage_DtmEngineeringDataRead, ex);
        }
    }

    public byte[] ConvertTopologyNodeEngineeringData(byte[] serializedData)
    {
        try
        {
            return ReadTopologyNodeEngineeringData(serializedData);
        }
        catch (Exception ex)
        {
            throw new EngineeringDataReadException(null, Properties.Backup.ErrorMessageTopologyNodeEngineeringDataRead, ex);
        }
    }

    public byte[] ConvertProjectEngineeringData(byte[] serializedData)
    {
        try
        {
            return ReadProjectEngineeringData(serializedData);
        }
        catch (Exception ex)
        {
            throw new EngineeringDataReadException(null, Properties.Backup.ErrorMessageReadProject, ex);
        }
    }

    private byte[] ReadDtmEngineeringData(byte[] serializedData)
    {
        var inputData = new IO.DtmEngineeringData();
        inputData.Deserialize(serializedData);

        var outputData = new RE.DtmEngineeringData
        {
            DtmId = inputData.DtmId,
            XmlParameterTag = inputData.XmlParameterTag,

            BusAddressesFdt1 = inputData.DeviceBusAddress,
            DeviceTypeInfo = new TypeInfoProviderFactory(_runtimeFrame).ConvertTypeInfoProvider(inputData.DeviceTypeInfo)
        };
        return outputData.Serialize();
    }

    private byte[] ReadTopologyNodeEngineeringData(byte[] serializedData)
    {
        var inputData = new IO.TopologyNodeEngineeringData();
        inputData.Deserialize(serializedData);

        var nodeType = TopologyNodeTypeMapper.ToDtmTopologyNodeType(inputData.Type);

        // Device node has string id. As new algorithm uses guid, the original id is staored in the channel id.
        RE.TopologyNodeEngineeringData outputData;
        // Device nodes get a freshly generated guid as node id, and their old string id is kept as
        // channel id, so links that refer to the old id can still be resolved.
        if (nodeType == OEMFDTContainer.DtmRuntime.Data.TopologyNodeType.Device)
        {
            var newNodeId = GuidConverter.GuidToString(Guid.NewGuid());
            outputData = new RE.TopologyNodeEngineeringData(newNodeId)
            {
                ChannelId = inputData.NodeId,
                ChannelCaption = inputData.NodeId
            };
        }
        else
        {
            outputData = new RE.TopologyNodeEngineeringData(inputData.NodeId);
        }

        outputData.Type = nodeType;
        // This overwrites the caption set from the node id in the Device branch with the stored
        // channel caption, so the Device branch keeps only its channel id.
        outputData.ChannelCaption = inputData.ChannelCaption;

        // store each incoming channel id in an own channel
        if (inputData.ChannelIDs != null)
        {
            // Each incoming channel id is also used as its label, so the two lists stay the same
            // length and in the same order.
            foreach (var id in inputData.ChannelIDs)
            {
                outputData.ChannelIDs.Add(id);
                outputData.ChannelLabels.Add(id);
            }
        }

        // Null collections in the old data are skipped, leaving the new node's collections empty.
        if (inputData.ChildNodes != null)
        {
            foreach (var node in inputData.ChildNodes)
            {
                outputData.ChildNodes.Add(node);
            }
        }

        if (inputData.ParentNodes != null)
        {
            foreach (var node in inputData.ParentNodes)
            {
                outputData.ParentNodes.Add(node);
            }
        }

        if (inputData.SupportedProtocols != null)
        {
            // Protocols are mapped one by one, so the output array has the same length and order
            // as the input.
            outputData.SupportedProtocols = inputData.SupportedProtocols.Select(x => TopologyNodeTypeMapper.GetBusProtocol(x)).ToArray();
        }

        return outputData.Serialize();
    }

    private byte[] ReadProjectEngineeringData(byte[] serializedData)
    {
        // read old data
        var rawData = new IO.ProjectEngineeringData();
        rawData.Deserialize(serializedData);

        // set up new data
        var data = new RE.ProjectEngineeringData();
        // Icons and root nodes are passed on as read; no per-node conversion happens at project
        // level.
        data.SetData(rawData.DeviceIcons, rawData.RootNodes);

        // serialize new data
        return data.Serialize();
    }
}
