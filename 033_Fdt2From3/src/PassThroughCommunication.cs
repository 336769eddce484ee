/*
 * Forwards every ICommunication call unchanged to the wrapped instance. CommunicationChannelProxy
 * uses it when no log path is set.
 */
using Fdt.Communication;

/// <summary>
/// Wrapper class passing all calls through to the wrapped ICommunication.
/// </summary>
internal sealed class PassThroughCommunication : ICommunication
{
    /// <summary>
    /// Not checked for null, so a null argument only fails on the first forwarded call, with
    /// NullReferenceException.
    /// </summary>
    private readonly ICommunication _communication;

    /// <inheritdoc />
    public PassThroughCommunication(ICommunication communication)
    {
        _communication = communication;
    }

    #region ICommunication members

    /// <summary>
    /// The IAsyncResult returned comes from the wrapped instance. Callers pass that same object
    /// back to CancelConnect or EndConnect, so the wrapped implementation always receives its own
    /// result.
    /// </summary>
    public System.IAsyncResult BeginConnect(ConnectRequest request, AbortCallback abortCallback, Fdt.ProgressCallback progressCallback, System.AsyncCallback asyncCallback, object asyncState)
    {
        return _communication.BeginConnect(request, abortCallback, progressCallback, asyncCallback, asyncState);
    }

    public void CancelConnect(System.IAsyncResult asyncResult)
    {
        _communication.CancelConnect(asyncResult);
    }

    public ConnectResponse EndConnect(System.IAsyncResult asyncResult)
    {
        return _communication.EndConnect(asyncResult);
    }

    /// <summary>
    /// The requests, channel and callbacks reach the wrapped instance as given. Progress and
    /// completion callbacks are invoked by it directly, not by this wrapper.
    /// </summary>
    public System.IAsyncResult BeginCommunicationRequest(Fdt.FdtList<TransactionRequest> requests, System.Guid channel, Fdt.ProgressCallback<Fdt.FdtList<TransactionResponse>> progressCallback, System.AsyncCallback asyncCallback, object asyncState)
    {
        return _communication.BeginCommunicationRequest(requests, channel, progressCallback, asyncCallback, asyncState);
    }

    public void CancelCommunicationRequest(System.IAsyncResult asyncResult)
    {
        _communication.CancelCommunicationRequest(asyncResult);
    }

    public Fdt.FdtList<TransactionResponse> EndCommunicationRequest(System.IAsyncResult asyncResult)
    {
        return _communication.EndCommunicationRequest(asyncResult);
    }

    public System.IAsyncResult BeginDisconnect(DisconnectRequest request, Fdt.ProgressCallback progressCallback, System.AsyncCallback asyncCallback, object asyncState)
    {
        return _communication.BeginDisconnect(request, progressCallback, asyncCallback, asyncState);
    }

    /// <summary>
    /// Any exception from the wrapped End call propagates to the caller unchanged, because nothing
    /// here catches it.
    /// </summary>
    public DisconnectResponse EndDisconnect(System.IAsyncResult asyncResult)
    {
        return _communication.EndDisconnect(asyncResult);
    }
    #endregion
}
