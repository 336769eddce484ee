/*
 * Translates values persisted by older formats into the types the current runtime uses. Each of
 * the four ToDtmTopologyNodeType overloads handles one format version and accepts just two values:
 * a DTM or device node becomes Device, and a communication channel or channel node becomes
 * Channel. Any other value, such as an integer cast to the enum, throws
 * ArgumentOutOfRangeException with that value. ConvertDtmType checks a DTM category against the
 * defined names, and GetBusProtocol reduces a bus category to its protocol id and name.
 */
using System;
using Fdt;
using Fdt.Dtm;
using OEMFDTContainer.DtmRuntime.Data;
using Version2x = OEMFDTContainer.Runtime.Persistence.Version2x;
using Version300 = OEMFDTContainer.Runtime.Persistence.Version300;
using Version310 = OEMFDTContainer.Runtime.Persistence.Version310;
using Version320 = OEMFDTContainer.Runtime.Persistence.Version320;

internal static class TopologyNodeTypeMapper
{
    public static TopologyNodeType ToDtmTopologyNodeType(Version2x.TopologyNodeType dataType)
    {
        switch (dataType)
        {
            case Version2x.TopologyNodeType.DTMNode:
                return TopologyNodeType.Device;
            case Version2x.TopologyNodeType.CommChannelNode:
                return TopologyNodeType.Channel;
            default:
                // The exception carries the rejected value, so a corrupt stored type is reported
                // as that number, not mapped silently.
                throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
        }
    }

    public static TopologyNodeType ToDtmTopologyNodeType(Version300.TopologyNodeType dataType)
    {
        switch (dataType)
        {
            case Version300.TopologyNodeType.DTMNode:
                return TopologyNodeType.Device;
            case Version300.TopologyNodeType.CommChannelNode:
                return TopologyNodeType.Channel;
            default:
                throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
        }
    }

    public static TopologyNodeType ToDtmTopologyNodeType(Version310.TopologyNodeType dataType)
    {
        switch (dataType)
        {
            case Version310.TopologyNodeType.Device:
                return TopologyNodeType.Device;
            case Version310.TopologyNodeType.Channel:
                return TopologyNodeType.Channel;
            default:
                throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
        }
    }

    public static TopologyNodeType ToDtmTopologyNodeType(Version320.TopologyNodeType dataType)
    {
        switch (dataType)
        {
            case Version320.TopologyNodeType.Device:
                return TopologyNodeType.Device;
            case Version320.TopologyNodeType.Channel:
                return TopologyNodeType.Channel;
            default:
                throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
        }
    }

    /// <summary>
    /// Checks that a stored DTM type is one the runtime knows; the type-info factories take it as
    /// it is.
    /// </summary>
    public static DtmCategory ConvertDtmType(DtmCategory dtmType)
    {
        // Enum.IsDefined is true only when the value equals a named member, so any other number
        // stored in the data is rejected.
        if (!Enum.IsDefined(typeof(DtmCategory), dtmType))
        {
            throw new ArgumentOutOfRangeException(nameof(dtmType), dtmType, null);
        }

        return dtmType;
    }

    /// <summary>
    /// The protocol of a stored bus category; the category's role is not kept.
    /// </summary>
    public static BusProtocol GetBusProtocol(BusCategory busCategory)
    {
        // The new BusProtocol is made from just the category's ProtocolId and ProtocolName. For
        // example, two categories with the same id and name but different category types give
        // equal fields.
        return new BusProtocol(busCategory.ProtocolId, busCategory.ProtocolName);
    }
}
