using Fdt;
using OEMFDTContainer.DtmInterop.FdtAdapter;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;
using System;

/// <summary>
/// In FDT3, the event dispatcher is separated from the DTM, and a 2From1 factory would use
/// the DTM callback interface to propagate FDT3 events to an FDT2 container. Because fdt1 DTMs
/// are not compatible with the FDT2 API, this hack is needed to support fdt1 DTMs.
/// </summary>
internal sealed class DisposableEventDispatcher : BaseAspects, IEventDispatcherFdt2, IDisposable
{
    #region constructor

    /// <summary>
    /// Dispose also disposes the wrapped FDT3 dispatcher, so this wrapper owns it from here on.
    /// </summary>
    public DisposableEventDispatcher(IBaseAspects baseAspects, IEventDispatcherFdt3 eventDispatcherFdt3) : base(baseAspects)
    {
        m_eventDispatcherFdt3 = eventDispatcherFdt3;
    }

    #endregion

    #region Implementation of IEventDispatcherFdt2

    /// <summary>
    /// Forwards the job to the FDT3 event dispatcher unless this instance has been disposed.
    /// </summary>
    public void AddIGeneralChildDataChangedJob(Guid dtmSingleInstanceGuid, IDtmContainer dtmContainer)
    {
        // After Dispose, jobs are dropped without notice instead of reaching a disposed
        // dispatcher.
        if (m_isDisposed)
        {
            return;
        }

        m_eventDispatcherFdt3.AddIGeneralChildDataChangedJob(dtmSingleInstanceGuid, dtmContainer);
    }

    /// <summary>
    /// Forwards the query to the FDT3 event dispatcher.
    /// </summary>
    public bool HasRunningCallbackJob(Guid dtmSingleInstanceGuid)
    {
        // Unlike job adding, this query is forwarded even after Dispose.
        return m_eventDispatcherFdt3.HasRunningCallbackJob(dtmSingleInstanceGuid);
    }

    #endregion

    #region Implementation of IDisposable

    public void Dispose()
    {
        m_eventDispatcherFdt3.Dispose();
        // The flag is set only after the inner Dispose returns. If that call throws, jobs are
        // still forwarded.
        m_isDisposed = true;
    }

    #endregion

    #region private fields

    private readonly IEventDispatcherFdt3 m_eventDispatcherFdt3;
    private bool m_isDisposed;

    #endregion
}
