/*
 * Presents an Fdt3 DTM container to Fdt2 frames as IDtmProxy. The constructor registers the proxy
 * through a ReferenceHolder labeled with the frame id, and adapts the container's IDtm3 to an Fdt2
 * IDtm with DataMapper. Identity properties read from the container. Data and interface properties
 * forward to the adapted DTM and return null when there is none. Network data is wrapped once in
 * DtmProxy3NetworkData and cached, and Dispose releases that wrapper and the reference holder.
 */
using System;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using OEMFDTContainer.Runtime.Utilities;

/// <summary>
/// Wrapper class to integrate Fdt3 (IDtm3) with Fdt2 (IDtm) Frames.
/// </summary>
internal sealed class DtmProxy : Fdt.Frame.IDtmProxy, IDisposable
{
    /// <summary>
    /// Disposed only while _dtm is still set, so a second Dispose skips it.
    /// </summary>
    private readonly ReferenceHolder _referenceHolder;
    private OEMFDTContainer.DtmRuntime.IDtmContainerFdt3 _dtm;
    private IDtm _dtm2;
    private DtmProxy3NetworkData _networkData;

    /// <inheritdoc />
    public DtmProxy(OEMFDTContainer.DtmRuntime.IDtmContainerFdt3 dtm, Guid frameId)
    {
        _dtm = dtm;
        _referenceHolder = new ReferenceHolder(
            _dtm.DtmReferences,
            this,
            string.Concat("DtmProxy3", " frameId.", frameId));

        IDtm3 dtm3 = _dtm.Dtm;
        // When the container holds no Fdt3 DTM, _dtm2 stays null, and every member that forwards
        // to it returns null.
        if (dtm3 != null)
        {
            _dtm2 = OEMFDTContainer.DtmInterop.FdtAdapter.DataMapper.Adapt<IDtm>(dtm3);
        }
    }

    #region DtmInformation

    /// <inheritdoc />
    public Guid DtmSystemTag => _dtm.SystemTag;

    /// <inheritdoc />
    public String DtmSystemGuiLabel => _dtm.DtmTag;

    /// <inheritdoc />
    public TypeInfo DtmType =>
        OEMFDTContainer.DtmInterop.FdtAdapter.DataMapper.DataMap<TypeInfo>(((OEMFDTContainer.Runtime.ITypeInfoProviderFdt3)_dtm.DtmData.DeviceTypeInfo).Fdt3TypeInfo);
    #endregion DtmInformation

    #region DataAccess
    public IInstanceData InstanceData => _dtm2?.InstanceData;

    public IDeviceData DeviceData => _dtm2?.DeviceData;

    public INetworkData NetworkData
    {
        get
        {
            // Only a non-null wrapper is cached. While the DTM reports no network data, each read
            // asks again.
            if (_networkData == null)
            {
                var networkData = _dtm2?.NetworkData;
                if (networkData != null)
                {
                    _networkData = new DtmProxy3NetworkData(networkData);
                }
            }
            return _networkData;
        }
    }
    #endregion DataAccess

    #region Aspects
    public IProcessData ProcessData => _dtm2?.ProcessData;
    #endregion Aspects

    #region Interfaces
    public IHardwareInformation HardwareInformation => _dtm2?.HardwareInformation;

    public IComparison Comparison => _dtm2?.Comparison;

    public IReporting Reporting => _dtm2?.Reporting;

    public IPorts Ports => _dtm2?.Ports;

    public IDtmMessaging DtmMessaging => _dtm2?.DtmMessaging;
    #endregion Interfaces

    /// <summary>
    /// Each call creates a new DtmRoleAccessProxy, whose Dispose disposes the wrapped role access.
    /// The result is null when no adapted DTM exists.
    /// </summary>
    public Fdt.Frame.IDtmProxyRoleAccess GetDtmProxyRoleAccess(Guid roleId)
    {
        if (_dtm2 != null)
        {
            return new DtmRoleAccessProxy(_dtm2.GetDtmRoleAccess(roleId));
        }
        return null;
    }

    public void Dispose()
    {
        // Once _dtm is cleared, DtmSystemTag, DtmSystemGuiLabel and DtmType throw
        // NullReferenceException, while the forwarding members return null.
        _dtm2 = null;
        if (_networkData != null)
        {
            _networkData.Dispose();
            _networkData = null;
        }
        if (_dtm != null)
        {
            _referenceHolder.Dispose();
            _dtm = null;
        }
    }
}
