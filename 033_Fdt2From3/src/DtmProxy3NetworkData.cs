using System;
using Fdt.Dtm.Network;

/// <summary>
/// The network data of an FDT 3 DTM handed to FDT 2 callers; after Dispose it no longer reaches
/// the DTM.
/// </summary>
internal sealed class DtmProxy3NetworkData : INetworkData, IDisposable
{
    private INetworkData _networkData;

    public DtmProxy3NetworkData(INetworkData networkData)
    {
        _networkData = networkData;
    }

    /// <summary>The DTM's network data, null after Dispose.</summary>
    public INetworkData NetworkData => _networkData;

    public void Dispose()
    {
        _networkData = null;
    }
}
