/*
 * Upgrades engineering data stored in the Version320 persistence format to the Version400 format,
 * for DTMs, topology nodes and the project. Each public method deserializes the bytes with a
 * Version320 type, copies or maps the fields into a new Version400 object, and returns that object
 * serialized. Any exception along the way is rethrown as EngineeringDataReadException, with the
 * original kept as the inner exception. The runtime frame given to the constructor is used only to
 * rebuild the DTM's device type info. Node types and bus categories are translated by
 * TopologyNodeTypeMapper.
 */
using System;
using System.Collections;
using Fdt;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.BackwardCompatible;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Persistence.Version320;
using DtmRuntime = OEMFDTContainer.DtmRuntime;
using Version400 = OEMFDTContainer.Runtime.Persistence.Version400;

/// <summary>
/// Stateless apart from the runtime frame, so one instance can convert any number of items in any
/// order.
/// </summary>
internal sealed class EngineeringDataConverterFromV320 : IEngineeringDataConverter
{
    private readonly IRuntimeFrame m_runtimeFrame;

    public EngineeringDataConverterFromV320(IRuntimeFrame runtimeFrame)
    {
        m_runtimeFrame = runtimeFrame;
    }

    #region Implementation of IEngineeringDataConverter

    /// <summary>
    /// Whatever fails inside, whether deserializing, mapping or serializing, reaches the caller as
    /// one EngineeringDataReadException with the cause attached.
    /// </summary>
    public byte[] ConvertDtmEngineeringData(byte[] data)
    {
        try
        {
            return ConvertDtmEngineeringDataInternal(data);
        }
        catch (Exception e)
        {
            throw new EngineeringDataReadException(null, "Cannot convert DTM V3.01 Engineering Data.", e);
        }
    }

    public byte[] ConvertTopologyNodeEngineeringData(byte[] data)
    {
        try
        {
            return ConvertTopologyNodeEngineeringDataInternal(data);
        }
        catch (Exception e)
        {
            throw new EngineeringDataReadException(null, "Cannot convert Topology Node V3.01 Engineering Data.", e);
        }
    }

    public byte[] ConvertProjectEngineeringData(byte[] data)
    {
        try
        {
            return ConvertProjectEngineeringDataInternal(data);
        }
        catch (Exception e)
        {
            throw new EngineeringDataReadException(null, "Cannot convert Project V3.01 Engineering Data.", e);
        }
    }

    #endregion

    private byte[] ConvertDtmEngineeringDataInternal(byte[] data)
    {
        DtmEngineeringData sourceData = DtmEngineeringData.Deserialize(data);

        var targetData = new Version400.DtmEngineeringData
        {
            DtmId = sourceData.DtmId,
            XmlParameterTag = sourceData.XmlParameterTag,
            BusAddressesFdt1 = sourceData.BusAddressesFdt1,
            DeviceTypeInfo = new TypeInfoProviderFactory(m_runtimeFrame).CreateTypeInfoProvider(sourceData.DeviceTypeInfo)
        };

        return targetData.Serialize();
    }

    private byte[] ConvertTopologyNodeEngineeringDataInternal(byte[] data)
    {
        TopologyNodeEngineeringData sourceData = TopologyNodeEngineeringData.Deserialize(data);

        DtmRuntime.Data.TopologyNodeType nodeType = TopologyNodeTypeMapper.ToDtmTopologyNodeType(sourceData.Type);
        Version400.TopologyNodeEngineeringData targetData;
        // A device node is given a newly generated GUID string as its node id, and its old node id
        // moves to ChannelId. A channel node keeps its old id. Converting the same bytes twice
        // therefore gives a device node two different ids.
        if (nodeType == DtmRuntime.Data.TopologyNodeType.Device)
        {
            targetData = new Version400.TopologyNodeEngineeringData(GuidConverter.GuidToString(Guid.NewGuid()))
            {
                ChannelId = sourceData.NodeId,
                ChannelCaption = sourceData.NodeId,
            };
        }
        else
        {
            targetData = new Version400.TopologyNodeEngineeringData(sourceData.NodeId);
        }

        targetData.Type = nodeType;
        // This overwrites the caption set in the initializer, so a device node ends up with the
        // source ChannelCaption and not its old node id.
        targetData.ChannelCaption = sourceData.ChannelCaption;

        if (sourceData.ChannelIDs != null)
        {
            foreach (string channelId in sourceData.ChannelIDs)
            {
                targetData.ChannelIDs.Add(channelId);
                // Each channel id is also added as its label, so ChannelIDs and ChannelLabels grow
                // together and stay aligned by index.
                targetData.ChannelLabels.Add(channelId);
            }
        }

        if (sourceData.ChildNodes != null)
        {
            foreach (string childNode in sourceData.ChildNodes)
            {
                targetData.ChildNodes.Add(childNode);
            }
        }

        if (sourceData.ParentNodes != null)
        {
            foreach (string parentNode in sourceData.ParentNodes)
            {
                targetData.ParentNodes.Add(parentNode);
            }
        }

        // When the source has no protocols, SupportedProtocols on the target is left as the
        // Version400 constructor set it.
        if (sourceData.SupportedProtocols != null)
        {
            // The mapping goes index by index, so protocol i of the source becomes protocol i of
            // the target, and the order is kept.
            targetData.SupportedProtocols = new BusProtocol[sourceData.SupportedProtocols.Length];

            for (int i = 0; i < sourceData.SupportedProtocols.Length; ++i)
            {
                targetData.SupportedProtocols[i] =
                    TopologyNodeTypeMapper.GetBusProtocol(sourceData.SupportedProtocols[i]);
            }
        }

        return targetData.Serialize();
    }

    private static byte[] ConvertProjectEngineeringDataInternal(byte[] data)
    {
        ProjectEngineeringData sourceData = ProjectEngineeringData.Deserialize(data);

        var targetData = new Version400.ProjectEngineeringData();
        // Building a SortedList from the icon dictionary copies its entries ordered by key before
        // they go to SetData along with the root nodes.
        var tmp = new SortedList(sourceData.CloneDeviceIcons());
        targetData.SetData(tmp, sourceData.RootNodes);

        return targetData.Serialize();
    }
}
