namespace OEMFDTContainer.Runtime.Persistence.Version300;

/// <summary>
/// This enumeration lists all currently supported node types.
/// </summary>
public enum TopologyNodeType
{
    /// <summary>
    /// Communication channel topology item.
    /// </summary>
    CommChannelNode = 1,

    /// <summary>
    /// DTM Topology Item.
    /// </summary>
    DTMNode = 2,
}
