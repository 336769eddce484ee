/*
 * Receives every response from the request provider and passes it on, after an optional log line,
 * to the transaction accounting it shares with RequestSender. Each method rejects a null item with
 * ArgumentNullException before logging, then calls HandleResponse with the transaction type that
 * matches the method, including Abort. It keeps no state beyond its two services and does no
 * response matching itself.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
  [Localizable(false)]
  internal class ResponseReceiverFrontend : ICommunicationResponseProvider
  {
    #region Fields

    [Localizable(false)]
    private readonly string _typeName = typeof(ResponseReceiverFrontend).FullName;

    private readonly ILoggingService _loggingService;
    /// <summary>
    /// The same instance RequestSender passes in and registers requests with; this class only ever
    /// calls HandleResponse on it.
    /// </summary>
    private readonly ITransactionItemAccounting _transactionItemAccounting;

    #endregion

    #region Construction

    /// <summary>
    /// Both services are required; a null one throws here rather than at the first response.
    /// </summary>
    internal ResponseReceiverFrontend(ILoggingService loggingService, ITransactionItemAccounting transactionItemAccounting)
    {
      if (loggingService == null)
      {
        throw new ArgumentNullException("loggingService");
      }
      if (transactionItemAccounting == null)
      {
        throw new ArgumentNullException("transactionItemAccounting");
      }

      _loggingService = loggingService;
      _transactionItemAccounting = transactionItemAccounting;
    }

    #endregion

    #region Implementation of ICommunicationResponseProvider

    /// <summary>
    /// Abort responses go to the accounting like any other, even though RequestSender.Abort never
    /// registers the abort request with it.
    /// </summary>
    public void AbortResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      // Logging comes before HandleResponse, so the response appears in the log even if the
      // accounting then throws.
      LogResponse(TransactionType.Abort, responseItem);
      _transactionItemAccounting.HandleResponse(TransactionType.Abort, responseItem);
    }

    public void ConnectResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      LogResponse(TransactionType.Connect, responseItem);
      _transactionItemAccounting.HandleResponse(TransactionType.Connect, responseItem);
    }

    public void DisconnectResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      LogResponse(TransactionType.Disconnect, responseItem);
      _transactionItemAccounting.HandleResponse(TransactionType.Disconnect, responseItem);
    }

    public void ReadAppearedEventsResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      LogResponse(TransactionType.ReadAppearedEvents, responseItem);
      // Appeared-event responses are forwarded under ReadAppearedEvents whether or not such a
      // request was made; this class does not check.
      _transactionItemAccounting.HandleResponse(TransactionType.ReadAppearedEvents, responseItem);
    }

    public void ReadProcessDataInResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      LogResponse(TransactionType.ReadProcessDataIn, responseItem);
      _transactionItemAccounting.HandleResponse(TransactionType.ReadProcessDataIn, responseItem);
    }

    public void ReadProcessDataOutResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      LogResponse(TransactionType.ReadProcessDataOut, responseItem);
      _transactionItemAccounting.HandleResponse(TransactionType.ReadProcessDataOut, responseItem);
    }

    public void ReadResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      LogResponse(TransactionType.Read, responseItem);
      _transactionItemAccounting.HandleResponse(TransactionType.Read, responseItem);
    }

    public void SubscribeResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      LogResponse(TransactionType.Subscribe, responseItem);
      _transactionItemAccounting.HandleResponse(TransactionType.Subscribe, responseItem);
    }

    public void UnsubscribeResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      LogResponse(TransactionType.Unsubscribe, responseItem);
      _transactionItemAccounting.HandleResponse(TransactionType.Unsubscribe, responseItem);
    }

    public void WriteProcessDataOutResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      LogResponse(TransactionType.WriteProcessDataOut, responseItem);
      _transactionItemAccounting.HandleResponse(TransactionType.WriteProcessDataOut, responseItem);
    }

    /// <summary>
    /// As in every method here, the null check means the provider receives an ArgumentNullException
    /// instead of the accounting being handed null.
    /// </summary>
    public void WriteResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      LogResponse(TransactionType.Write, responseItem);
      _transactionItemAccounting.HandleResponse(TransactionType.Write, responseItem);
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Formats the text only when Info plus CommunicationData logging is enabled for this type. For
    /// example, a Write response with invoke id g logs "WriteResponse   InvokeId = g" in the
    /// invariant culture, the same layout as the sender's request lines.
    /// </summary>
    private void LogResponse(TransactionType transactionType, IResponseItem responseItem)
    {
      if (_loggingService.IsLoggerEnabled(LoggingLevel.Info | LoggingLevel.CommunicationData, _typeName))
      {
        string text = String.Format(CultureInfo.InvariantCulture, "{0}Response   InvokeId = {1}", transactionType, responseItem.InvokeId);
        _loggingService.LogMessage(LoggingLevel.Info | LoggingLevel.CommunicationData, _loggingService.GetMetaInfo("S"), _typeName, text, String.Empty);
      }
    }

    #endregion
  }
}
