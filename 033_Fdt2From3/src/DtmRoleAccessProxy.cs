/*
 * Passes the six data and aspect properties of an Fdt2 IDtmRoleAccess through to a frame as
 * IDtmProxyRoleAccess, adding nothing of its own.
 */
using System;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

/// <summary>
/// Wrapper class to integrate Fdt3 (IDtmRoleAccess) with Fdt2 Frames.
/// </summary>
internal sealed class DtmRoleAccessProxy : Fdt.Frame.IDtmProxyRoleAccess, IDisposable
{
    private IDtmRoleAccess _roleAccess;

    /// <inheritdoc />
    public DtmRoleAccessProxy(IDtmRoleAccess roleAccess)
    {
        _roleAccess = roleAccess;
    }

    /// <summary>
    /// The wrapped object must implement IDisposable, or the cast throws InvalidCastException.
    /// After Dispose, every property read throws NullReferenceException.
    /// </summary>
    public void Dispose()
    {
        ((IDisposable)_roleAccess).Dispose();
        _roleAccess = null;
    }

    public IDeviceData DeviceData => _roleAccess.DeviceData;

    public IInstanceData InstanceData => _roleAccess.InstanceData;

    public INetworkData NetworkData => _roleAccess.NetworkData;

    public IProcessData ProcessData => _roleAccess.ProcessData;

    public IComparison Comparison => _roleAccess.Comparison;

    public IReporting Reporting => _roleAccess.Reporting;
}
