using System;
using Fdt.Communication;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;

internal sealed partial class CommunicationChannelProxy
{
    /// <summary>The FDT 3 channel of the container, handed out through the FDT 2 interfaces.</summary>
    private ICommunicationChannel _fdt3Channel;

    public CommunicationChannelProxy(IBaseAspects baseAspects, ICommChannelContainerFdt3 commChannelContainer)
        : base(baseAspects)
    {
        _comChannel = commChannelContainer ?? throw new ArgumentNullException(nameof(commChannelContainer));
        _fdt3Channel = commChannelContainer.Fdt3CommunicationChannel;
    }
}
