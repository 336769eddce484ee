/*
 * Decorates an ICommunication so that each connect, request and disconnect call is traced in a
 * CommunicationLog. Begin and Cancel calls log their input before forwarding. End calls log the
 * result only after the wrapped call returns it. Any exception is written to the log and rethrown
 * with a bare throw, which keeps its original stack trace. Each instance writes its own log file.
 */
using System;
using Fdt;
using Fdt.Communication;

/// <summary>
/// Logging communication proxy.
/// Overrides all methods and logs information passed to and from these methods.
/// </summary>
internal sealed class LoggingCommunication : ICommunication
{
    private readonly ICommunication _communication;
    private readonly CommunicationLog _logger;

    public LoggingCommunication(ICommunication communication, string logPath, string name)
    {
        _communication = communication;

        // The constructor already creates the directory and picks the file name, so building the
        // wrapper touches the file system even if no call follows.
        _logger = new CommunicationLog(logPath, name);
    }

    #region ICommunication members

    public IAsyncResult BeginConnect(ConnectRequest request, AbortCallback abortCallback, ProgressCallback progressCallback, AsyncCallback asyncCallback, object asyncState)
    {
        try
        {
            // The request is logged before forwarding, so it appears in the log even when
            // BeginConnect throws.
            _logger.LogConnectRequest(request);

            return _communication.BeginConnect(request, abortCallback, progressCallback, asyncCallback, asyncState);
        }
        catch (Exception e)
        {
            _logger.LogException(e);
            throw;
        }
    }

    public void CancelConnect(IAsyncResult asyncResult)
    {
        try
        {
            _logger.LogCancelConnect();
            _communication.CancelConnect(asyncResult);
        }
        catch (Exception e)
        {
            _logger.LogException(e);
            throw;
        }
    }

    public ConnectResponse EndConnect(IAsyncResult asyncResult)
    {
        try
        {
            // Because the call comes first, a failed EndConnect logs only the exception, with no
            // response entry.
            ConnectResponse response = _communication.EndConnect(asyncResult);
            _logger.LogConnectResponse(response);
            return response;
        }
        catch (Exception e)
        {
            _logger.LogException(e);
            throw;
        }
    }
            
    public IAsyncResult BeginCommunicationRequest(FdtList<TransactionRequest> requests, Guid channel, ProgressCallback<FdtList<TransactionResponse>> progressCallback, AsyncCallback asyncCallback, object asyncState)
    {
        try
        {
            // The channel Guid is logged with the requests, so traces of different channels
            // sharing this wrapper can be told apart.
            _logger.LogTransactionRequests(requests, channel);

            return _communication.BeginCommunicationRequest(requests, channel, progressCallback, asyncCallback, asyncState);
        }
        catch (Exception e)
        {
            _logger.LogException(e);
            throw;
        }
    }

    public void CancelCommunicationRequest(IAsyncResult asyncResult)
    {
        try
        {
            _logger.LogCancelRequest();
            _communication.CancelCommunicationRequest(asyncResult);
        }
        catch (Exception e)
        {
            _logger.LogException(e);
            throw;
        }
    }

    public FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult)
    {
        try
        {
            // A null response list is logged as a "null" line and still returned to the caller.
            FdtList<TransactionResponse> response = _communication.EndCommunicationRequest(asyncResult);
            _logger.LogTransactionResponses(response);
            return response;
        }
        catch (Exception e)
        {
            _logger.LogException(e);
            throw;
        }
    }

    public IAsyncResult BeginDisconnect(DisconnectRequest request, ProgressCallback progressCallback, AsyncCallback asyncCallback, object asyncState)
    {
        try
        {
            _logger.LogDisconnectRequest(request);

            return _communication.BeginDisconnect(request, progressCallback, asyncCallback, asyncState);
        }
        catch (Exception e)
        {
            _logger.LogException(e);
            throw;
        }
    }

    public DisconnectResponse EndDisconnect(IAsyncResult asyncResult)
    {
        try
        {
            DisconnectResponse response = _communication.EndDisconnect(asyncResult);
            // Only the call name is logged here; the DisconnectResponse itself is not written.
            _logger.LogDisconnect();
            return response;
        }
        catch (Exception e)
        {
            _logger.LogException(e);
            throw;
        }
    }
    #endregion
}
