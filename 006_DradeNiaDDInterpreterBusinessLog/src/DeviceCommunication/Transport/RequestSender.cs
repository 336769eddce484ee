/*
 * Forwards request calls to a request provider obtained from the communication service, wrapping
 * each call in logging and transaction bookkeeping. Each request method checks its item for null,
 * logs it, registers it with the transaction accounting (except Abort) and only then hands it to
 * the provider. Any exception from these steps is rethrown as
 * CommunicationRequestRefusedException, with the original as inner exception and a localized
 * message. ConnectRequest gives the caller's response receiver backend to the accounting and
 * registers this object's frontend with the provider, so responses flow back through the frontend
 * into the accounting. Terminate disposes the provider and drops the mutable references.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
  [Localizable(false)]
  internal sealed class RequestSender : ICommunicationRequestProvider, ITerminatable
  {
    #region Fields

    /// <summary>
    /// Full type name, used as the logger source and as the prefix of language text keys such as
    /// the one ending in ".ExceptionAbort".
    /// </summary>
    [Localizable(false)]
    private readonly string _typeName = typeof(RequestSender).FullName;

    private readonly ILanguageService _languageService;
    private readonly ILoggingService _loggingService;
    
    /// <summary>
    /// Stays null if PrepareCommunication threw in the constructor, and is set to null by
    /// Terminate. Requests made in either state fail inside their try blocks and surface as
    /// CommunicationRequestRefusedException.
    /// </summary>
    private ICommunicationRequestProvider _requestProvider;
    /// <summary>
    /// Set by ConnectRequest; later calls may only pass this same instance again.
    /// </summary>
    private ICommunicationResponseProvider _responseReceiverBackend;
    /// <summary>
    /// Created in the constructor and handed to the provider on connect; provider responses arrive
    /// through it.
    /// </summary>
    private ResponseReceiverFrontend _responseReceiverFrontend;
    private ITransactionItemAccounting _transactionItemAccounting;

    #endregion

    #region Construction

    internal RequestSender(ICommunicationService communicationService, ITransactionItemAccounting transactionItemAccounting, ILoggingService loggingService, ILanguageService languageService)
    {
      if (communicationService == null)
      {
        throw new ArgumentNullException("communicationService");
      }
      if (transactionItemAccounting == null)
      {
        throw new ArgumentNullException("transactionItemAccounting");
      }
      if (loggingService == null)
      {
        throw new ArgumentNullException("loggingService");
      }
      if (languageService == null)
      {
        throw new ArgumentNullException("languageService");
      }

      // The frontend shares this logging service and this accounting instance, so requests and
      // responses are booked with the same accounting.
      _responseReceiverFrontend = new ResponseReceiverFrontend(loggingService, transactionItemAccounting);
      _transactionItemAccounting = transactionItemAccounting;
      _loggingService = loggingService;
      _languageService = languageService;

      // A failure to prepare communication is logged rather than thrown, so construction still
      // succeeds; every later request then meets a null provider and is refused.
      try
      {
        _requestProvider = communicationService.PrepareCommunication();
      }
      catch (Exception e)
      {
        loggingService.LogException(e, _typeName);
      }
    }

    #endregion

    #region ICommunicationRequestProvider Members

    /// <summary>
    /// Aborts are only logged and forwarded; unlike every other request method here, this one does
    /// not register the item with the transaction accounting.
    /// </summary>
    public void Abort(IRequestItem requestItem)
    {
      if (requestItem == null)
      {
        throw new ArgumentNullException("requestItem");
      }

      try
      {
        LogRequest(TransactionType.Abort, requestItem);
        _requestProvider.Abort(requestItem);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionAbort"), e);
      }
    }

    public void ConnectRequest(ICommunicationResponseProvider responseReceiverBackend)
    {
      if (responseReceiverBackend == null)
      {
        throw new ArgumentNullException("responseReceiverBackend");
      }
      
      // Reconnecting with the same backend instance is allowed. A different instance throws
      // NotSupportedException before any field changes.
      if (_responseReceiverBackend != null && _responseReceiverBackend != responseReceiverBackend)
      {
        throw new NotSupportedException("Multiple ResponseReceiverBackend objects per connection are not supported anymore.");
      }
      
      _responseReceiverBackend = responseReceiverBackend;
      
      // This assignment sits outside the try block, so an exception from it is not wrapped as a
      // refused request.
      _transactionItemAccounting.ResponseReceiverBackend = _responseReceiverBackend;

      try
      {
        // Connect has no caller-supplied item, so a placeholder is logged and registered instead.
        // It has an empty invoke id and reference, zero index and subindex, and no data.
        IRequestItem requestItem = new RequestItem(Guid.Empty, Guid.Empty, 0, 0, false, null);
        LogRequest(TransactionType.Connect, requestItem);
        // Registration precedes the provider call, so the accounting already holds the connect
        // transaction when a response comes back through the frontend.
        _transactionItemAccounting.HandleRequest(TransactionType.Connect, requestItem);

        // The provider answers to the frontend, not the caller's backend; the frontend hands
        // responses to the accounting that was just given the backend.
        _requestProvider.ConnectRequest(_responseReceiverFrontend);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionConnectRequest"), e);
      }
    }

    public void DisconnectRequest(IRequestItem requestItem)
    {
      if (requestItem == null)
      {
        throw new ArgumentNullException("requestItem");
      }

      try
      {
        // Every request method below follows the same sequence: log, register with the accounting,
        // then forward. If registration throws, the provider is never called and the caller gets a
        // refused-request exception.
        LogRequest(TransactionType.Disconnect, requestItem);
        _transactionItemAccounting.HandleRequest(TransactionType.Disconnect, requestItem);

        _requestProvider.DisconnectRequest(requestItem);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionDisconnectRequest"), e);
      }
    }

    public void ReadAppearedEventsRequest(IRequestItem requestItem)
    {
      if (requestItem == null)
      {
        throw new ArgumentNullException("requestItem");
      }

      try
      {
        LogRequest(TransactionType.ReadAppearedEvents, requestItem);
        _transactionItemAccounting.HandleRequest(TransactionType.ReadAppearedEvents, requestItem);

        _requestProvider.ReadAppearedEventsRequest(requestItem);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionReadAppearedEventsRequest"), e);
      }
    }

    public void ReadProcessDataInRequest(IRequestItem requestItem)
    {
      if (requestItem == null)
      {
        throw new ArgumentNullException("requestItem");
      }

      try
      {
        // Reads and writes of process data use their own transaction types, so the accounting
        // books them apart from plain Read and Write.
        LogRequest(TransactionType.ReadProcessDataIn, requestItem);
        _transactionItemAccounting.HandleRequest(TransactionType.ReadProcessDataIn, requestItem);

        _requestProvider.ReadProcessDataInRequest(requestItem);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionReadProcessDataInRequest"), e);
      }
    }

    public void ReadProcessDataOutRequest(IRequestItem requestItem)
    {
      if (requestItem == null)
      {
        throw new ArgumentNullException("requestItem");
      }

      try
      {
        LogRequest(TransactionType.ReadProcessDataOut, requestItem);
        _transactionItemAccounting.HandleRequest(TransactionType.ReadProcessDataOut, requestItem);

        _requestProvider.ReadProcessDataOutRequest(requestItem);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionReadProcessDataOutRequest"), e);
      }
    }

    public void ReadRequest(IRequestItem requestItem)
    {
      if (requestItem == null)
      {
        throw new ArgumentNullException("requestItem");
      }

      try
      {
        LogRequest(TransactionType.Read, requestItem);
        _transactionItemAccounting.HandleRequest(TransactionType.Read, requestItem);

        _requestProvider.ReadRequest(requestItem);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionReadRequest"), e);
      }
    }

    public void SubscribeRequest(IRequestItem requestItem)
    {
      if (requestItem == null)
      {
        throw new ArgumentNullException("requestItem");
      }

      try
      {
        LogRequest(TransactionType.Subscribe, requestItem);
        // Subscribe and Unsubscribe are registered like any other request; the shown code gives
        // them no special handling.
        _transactionItemAccounting.HandleRequest(TransactionType.Subscribe, requestItem);

        _requestProvider.SubscribeRequest(requestItem);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionSubscribeRequest"), e);
      }
    }

    public void UnsubscribeRequest(IRequestItem requestItem)
    {
      if (requestItem == null)
      {
        throw new ArgumentNullException("requestItem");
      }

      try
      {
        LogRequest(TransactionType.Unsubscribe, requestItem);
        _transactionItemAccounting.HandleRequest(TransactionType.Unsubscribe, requestItem);

        _requestProvider.UnsubscribeRequest(requestItem);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionUnsubscribeRequest"), e);
      }
    }

    public void WriteProcessDataOutRequest(IRequestItem requestItem)
    {
      if (requestItem == null)
      {
        throw new ArgumentNullException("requestItem");
      }

      try
      {
        LogRequest(TransactionType.WriteProcessDataOut, requestItem);
        _transactionItemAccounting.HandleRequest(TransactionType.WriteProcessDataOut, requestItem);

        _requestProvider.WriteProcessDataOutRequest(requestItem);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionWriteProcessDataOutRequest"), e);
      }
    }

    public void WriteRequest(IRequestItem requestItem)
    {
      if (requestItem == null)
      {
        throw new ArgumentNullException("requestItem");
      }

      try
      {
        LogRequest(TransactionType.Write, requestItem);
        _transactionItemAccounting.HandleRequest(TransactionType.Write, requestItem);

        _requestProvider.WriteRequest(requestItem);
      }
      catch (Exception e)
      {
        throw new CommunicationRequestRefusedException(_languageService.GetText(_typeName + ".ExceptionWriteRequest"), e);
      }
    }

    #endregion

    #region ITerminatable Members

    /// <summary>
    /// Disposes the provider only if it implements IDisposable, then clears the mutable references;
    /// the readonly logging and language services remain. A second call finds a null provider and
    /// skips disposal.
    /// </summary>
    public void Terminate()
    {
      IDisposable disposable = _requestProvider as IDisposable;

      if (disposable != null)
      {
        disposable.Dispose();
      }

      _requestProvider = null;
      _transactionItemAccounting = null;
      _responseReceiverFrontend = null;
      _responseReceiverBackend = null;
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Formats the text only when Info plus CommunicationData logging is enabled for this type. For
    /// example, a Read request with invoke id g logs "ReadRequest   InvokeId = g", formatted with
    /// the invariant culture.
    /// </summary>
    private void LogRequest(TransactionType transactionType, IRequestItem requestItem)
    {
      if (_loggingService.IsLoggerEnabled(LoggingLevel.Info | LoggingLevel.CommunicationData, _typeName))
      {
        string text = String.Format(CultureInfo.InvariantCulture, "{0}Request   InvokeId = {1}", transactionType, requestItem.InvokeId);
        _loggingService.LogMessage(LoggingLevel.Info | LoggingLevel.CommunicationData, _loggingService.GetMetaInfo("S"), _typeName, text, String.Empty);
      }
    }

    #endregion
  }
}
