/*
 * Converts serialized engineering data of version 3.1.0 into the version 4.0 persistence format
 * for three kinds of records: DTMs, topology nodes and projects. Each public method hands the
 * bytes to a private converter, which deserializes them with the 3.1.0 type, copies or maps the
 * fields into a new 4.0 object and serializes that object back to bytes. Any failure along the way
 * is rethrown as an EngineeringDataReadException that carries the caught exception as its inner
 * exception. The runtime frame given to the constructor is used only to build the type info
 * provider for DTM data.
 */
using System;
using System.Linq;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.BackwardCompatible;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Persistence.Version310;

internal sealed class DefaultEngineeringDataConverter : IEngineeringDataConverter
{
    //------------------------------------------------------------------------
    // Private member variables
    //------------------------------------------------------------------------

    IRuntimeFrame frame;
    
    /// <summary>
    /// Stores the frame for later DTM conversions; it is not checked for null here.
    /// </summary>
    public DefaultEngineeringDataConverter(IRuntimeFrame frame)
    {
        this.frame = frame;
    }

    #region IEngineeringDataConverter Members

    public Byte[] ConvertDtmEngineeringData(Byte[] engineeringData)
    {
        // The message comes from a numeric resource key, and the caught exception is kept as the
        // inner exception, so the root cause of a failed read stays visible to callers.
        try
        {
            return ConvertDtmEngineeringData_310toLatest(engineeringData);
        }
        catch (Exception exception)
        {
            throw new EngineeringDataReadException(null, StringResolver.ResolveString(-2066256092), exception);
        }
    }

    public Byte[] ConvertTopologyNodeEngineeringData(Byte[] engineeringData)
    {
        // Same wrapping as for DTM data, with its own message key.
        try
        {
            return ConvertTopologyNodeEngineeringData_310toLatest(engineeringData);
        }
        catch (Exception exception)
        {
            throw new EngineeringDataReadException(null, StringResolver.ResolveString(-2066255993), exception);
        }
    }

    public Byte[] ConvertProjectEngineeringData(Byte[] engineeringData)
    {
        // Same wrapping as for DTM data, with its own message key.
        try
        {
            return ConvertProjectEngineeringData_310toLatest(engineeringData);
        }
        catch (Exception exception)
        {
            throw new EngineeringDataReadException(null, StringResolver.ResolveString(-2066256280), exception);
        }
    }

    #endregion

    //------------------------------------------------------------------------
    // Private methods
    //------------------------------------------------------------------------
    private Byte[] ConvertDtmEngineeringData_310toLatest(Byte[] engineeringData)
    {
        // Deserialize fills the 3.1.0 object in place from the bytes; a format error throws here
        // and is wrapped by the public caller.
        DtmEngineeringData version310DtmEng = new DtmEngineeringData();
        version310DtmEng.Deserialize(engineeringData);

        // The fields map one to one, except that DeviceBusAddress moves to BusAddressesFdt1 and
        // the device type info is rebuilt in the 3.2 form through a factory bound to frame.
        return new OEMFDTContainer.Runtime.Persistence.Version400.DtmEngineeringData()
        {
            DtmId = version310DtmEng.DtmId,
            XmlParameterTag = version310DtmEng.XmlParameterTag,
            BusAddressesFdt1 = version310DtmEng.DeviceBusAddress,
            DeviceTypeInfo = 
                new TypeInfoProviderFactory(frame).GetVersion32DeviceTypeInfoFromVersion31x(version310DtmEng.DeviceTypeInfo)
        }.Serialize();
    }

    private Byte[] ConvertTopologyNodeEngineeringData_310toLatest(Byte[] engineeringData)
    {
        TopologyNodeEngineeringData version310TopologyEng = new TopologyNodeEngineeringData();
        version310TopologyEng.Deserialize(engineeringData);

        // The type is mapped first because it decides below how the node ID is built.
        OEMFDTContainer.DtmRuntime.Data.TopologyNodeType type400 = TopologyNodeTypeMapper.ToDtmTopologyNodeType(version310TopologyEng.Type);

        OEMFDTContainer.Runtime.Persistence.Version400.TopologyNodeEngineeringData eng400;

        // Device nodes get a newly generated GUID as their node ID and keep the old ID
        // as channel ID and caption, so converting the same data twice gives different node IDs.
        if (type400 == OEMFDTContainer.DtmRuntime.Data.TopologyNodeType.Device)
        {
            eng400 = new OEMFDTContainer.Runtime.Persistence.Version400.TopologyNodeEngineeringData(
                        GuidConverter.GuidToString(Guid.NewGuid()))
            {
                ChannelId = version310TopologyEng.NodeId,
                ChannelCaption = version310TopologyEng.NodeId
            };
        }
        else
        {
            eng400 = new OEMFDTContainer.Runtime.Persistence.Version400.TopologyNodeEngineeringData(version310TopologyEng.NodeId);
        }

        eng400.Type = type400;
        // Overwrites the caption set in the initializer above; for device nodes the old
        // NodeId caption is replaced by the source caption, even if that is null.
        eng400.ChannelCaption = version310TopologyEng.ChannelCaption;

        // A null source collection is skipped. Each channel ID is added twice, once as the ID and
        // once as its label, so both lists grow in step and keep the same order.
        if (version310TopologyEng.ChannelIDs != null)
        {
            foreach (String channelId in version310TopologyEng.ChannelIDs)
            {
                eng400.ChannelIDs.Add(channelId);
                eng400.ChannelLabels.Add(channelId);
            }
        }

        if (version310TopologyEng.ChildNodes != null)
        {
            foreach (String childNode in version310TopologyEng.ChildNodes)
            {
                eng400.ChildNodes.Add(childNode);
            }
        }

        if (version310TopologyEng.ParentNodes != null)
        {
            foreach (String parentNode in version310TopologyEng.ParentNodes)
            {
                eng400.ParentNodes.Add(parentNode);
            }
        }

        // The protocols are mapped one entry at a time and keep the source order; when the source
        // has none, SupportedProtocols is left untouched.
        if (version310TopologyEng.SupportedProtocols != null)
        {
            eng400.SupportedProtocols = version310TopologyEng.SupportedProtocols.
                                            Select(x => TopologyNodeTypeMapper.GetBusProtocol(x)).ToArray();
        }

        return eng400.Serialize();
    }

    private Byte[] ConvertProjectEngineeringData_310toLatest(Byte[] engineeringData)
    {
        ProjectEngineeringData version310Project = new ProjectEngineeringData();
        version310Project.Deserialize(engineeringData);

        OEMFDTContainer.Runtime.Persistence.Version400.ProjectEngineeringData projectEngineeringData =
            new OEMFDTContainer.Runtime.Persistence.Version400.ProjectEngineeringData();

        // Only the device icons and the root nodes are carried across into the 4.0 project data.
        projectEngineeringData.SetData(version310Project.DeviceIcons, version310Project.RootNodes);

        return projectEngineeringData.Serialize();
    }
}
