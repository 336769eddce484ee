/*
 * Turns the asynchronous response callbacks of the communication layer into a blocking wait for
 * one expected response. A caller first calls PrepareForResponse with the transaction type it
 * expects, then sends its request. It then blocks in WaitForResponseItem until a response callback
 * stores an item and sets the auto-reset wait handle, or until the configured timeout passes. All
 * response methods route through SetAndSignalResponseItem, which accepts only a response whose
 * type matches the prepared one; the stored item, the expected type and the abort flag are shared
 * between the waiting thread and the callback threads. AbortResponse wakes the waiter with no item
 * and raises Aborted, and later non-Connect waits are answered with no item until a
 * ConnectResponse clears the abort state.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
  [Localizable(false)]
  internal sealed class ResponseReceiverBackend : ICommunicationResponseProvider, ITerminatable, IDisposable
  {
    #region Fields

    [Localizable(false)]
    private readonly string _typeName = typeof(ResponseReceiverBackend).FullName;

    private bool _disposed;
    /// <summary>
    /// Set by AbortResponse and cleared only by ConnectResponse.
    /// </summary>
    private bool _isAborted;

    private readonly ILanguageService _languageService;
    private readonly ILoggingService _loggingService;
    /// <summary>
    /// Item delivered for the current wait. Null after a completed wait means an abort, which
    /// WaitForResponseItem reports as CommunicationAbortException.
    /// </summary>
    private IResponseItem _responseItem;
    /// <summary>
    /// Timeout in milliseconds: between 4000 and 300000, and 10000 by default.
    /// </summary>
    private readonly uint _waitForResponseTimeout;
    /// <summary>
    /// Auto-reset, so one successful WaitOne consumes the signal and the next wait blocks again.
    /// </summary>
    private EventWaitHandle _waitHandle;
    /// <summary>
    /// The type passed to the last PrepareForResponse call; responses of any other type are
    /// dropped.
    /// </summary>
    private TransactionType _waitingTransactionType;

    #endregion

    #region Construction

    internal ResponseReceiverBackend(ILoggingService loggingService, ILanguageService languageService, ISettings settings)
    {
      if (settings == null)
      {
        throw new ArgumentNullException("settings");
      }
      if (loggingService == null)
      {
        throw new ArgumentNullException("loggingService");
      }
      if (languageService == null)
      {
        throw new ArgumentNullException("languageService");
      }
      if (settings == null)
      {
        throw new ArgumentNullException("settings");
      }
      
      _loggingService = loggingService;
      _languageService = languageService;
      _waitHandle = new AutoResetEvent(false);

      // The timeout setting must be a string holding whole seconds. A missing key, a non-string
      // value or unparsable text all give 10 seconds.
      System.Collections.IDictionary additionalSettings = settings.AdditionalSettings;
      UInt32 timeoutInSeconds = 10;
      if (additionalSettings.Contains("ResponseReceiverBackend.WaitForResponseTimeout"))
      {
        UInt32 waitForResponseTimeout;
        timeoutInSeconds = UInt32.TryParse(additionalSettings["ResponseReceiverBackend.WaitForResponseTimeout"] as String, out waitForResponseTimeout) ? waitForResponseTimeout : 10;

        // Out-of-range values fall back to the default, not to the nearest bound: "3" gives 10
        // seconds, "300" stays 300, and "301" gives 10.
        if (timeoutInSeconds < 4 || timeoutInSeconds > 300)
        {
          timeoutInSeconds = 10;
        }
      }

      // Stored in milliseconds for WaitOne, so "30" becomes 30000; the largest value, 300000, fits
      // the int cast used there.
      _waitForResponseTimeout = timeoutInSeconds * 1000;
    }

    #endregion

    #region Event "Aborted"

    internal event EventHandler<AbortEventArgs> Aborted;

    #endregion

    #region Internal methods

    /// <summary>
    /// Must be called before the request is sent. It clears the previous item, records the expected
    /// type and resets the handle, so a response arriving right after sending is matched and kept.
    /// Calling it after sending could wipe a response already delivered.
    /// </summary>
    internal void PrepareForResponse(TransactionType transactionType)
    {
      if (transactionType == TransactionType.Abort)
      {
        throw new NotSupportedException("It is currently not supported to prepare for an Abort response.");
      }

      _responseItem = null;
      _waitingTransactionType = transactionType;
      _waitHandle.Reset();
    }

    /// <summary>
    /// Invoked with every ReadAppearedEvents response, whether or not a wait expects one;
    /// DisconnectResponse clears it.
    /// </summary>
    internal SubscribeCallback SubscribeCallback { get; set; }

    internal IResponseItem WaitForResponseItem(TransactionType type)
    {
      if (type == TransactionType.Abort)
      {
        throw new NotSupportedException("It is currently not supported to wait for an Abort response.");
      }

      // After an abort, this signals the handle itself with no item, so the wait below ends at
      // once with CommunicationAbortException. That only takes effect when type equals the
      // prepared type; otherwise SetAndSignalResponseItem drops the signal and the wait runs to
      // the timeout.
      if (_isAborted && type != TransactionType.Connect)
      {
        SetAndSignalResponseItem(type, null);
      }

      // A false result means no matching response arrived within the timeout; the message names
      // the transaction type.
      if (!_waitHandle.WaitOne((int) _waitForResponseTimeout, false))
      {
        throw new CommunicationRequestTimedOutException(String.Format(_languageService.GetText(_typeName + ".ExceptionCommunicationRequestTimedOut"), type));
      }

      if (_responseItem == null)
      {
        throw new CommunicationAbortException(_languageService.GetText(_typeName + ".ExceptionCommunicationAbort"));
      }

      // An empty communication reference counts as invalid for every type except Disconnect, which
      // is exempt.
      if (_responseItem.CommunicationReference == Guid.Empty && type != TransactionType.Disconnect)
      {
        throw new InvalidCommunicationReferenceException(String.Format(_languageService.GetText(_typeName + ".ExceptionInvalidCommunicationReference"), type, _responseItem.CommunicationReference));
      }

      // Checked last, so a response with both an empty reference and an exception is reported as
      // an invalid reference.
      if (_responseItem.Exception != null)
      {
        throw new CommunicationErrorException(String.Format(_languageService.GetText(_typeName + ".ExceptionCommunicationError"), type));
      }

      return _responseItem;
    }

    #endregion

    #region Implementation of ICommunicationResponseProvider

    public void AbortResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      // The flag is set first, so a wait that starts after this point is also answered with no
      // item.
      _isAborted = true;

      // Uses the currently expected type, so the type check in SetAndSignalResponseItem always
      // passes and the waiting caller wakes with no item.
      SetAndSignalResponseItem(_waitingTransactionType, null);
      // Raised after the waiter is woken. The reason is AbortResponseFromCommunicationProvider
      // when the abort item carries no exception, and ExceptionInTransactionResponse otherwise.
      SignalAbort(responseItem.Exception == null ? AbortReason.AbortResponseFromCommunicationProvider : AbortReason.ExceptionInTransactionResponse);
    }

    public void ConnectResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      // A Connect response ends the aborted state before its item is signaled.
      _isAborted = false;

      SetAndSignalResponseItem(TransactionType.Connect, responseItem);
    }

    public void DisconnectResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      SetAndSignalResponseItem(TransactionType.Disconnect, responseItem);
      // Cleared after signaling, so a ReadAppearedEvents response arriving after the disconnect no
      // longer reaches the old callback.
      SubscribeCallback = null;
    }

    public void ReadAppearedEventsResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      // An unsolicited ReadAppearedEvents response is only logged by SetAndSignalResponseItem, yet
      // it still reaches the callback below.
      SetAndSignalResponseItem(TransactionType.ReadAppearedEvents, responseItem);

      if (SubscribeCallback == null)
      {
        return;
      }

      SubscribeCallback(responseItem);
    }

    public void ReadProcessDataInResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      SetAndSignalResponseItem(TransactionType.ReadProcessDataIn, responseItem);
    }

    public void ReadProcessDataOutResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      SetAndSignalResponseItem(TransactionType.ReadProcessDataOut, responseItem);
    }

    public void ReadResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      SetAndSignalResponseItem(TransactionType.Read, responseItem);
    }

    public void SubscribeResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      SetAndSignalResponseItem(TransactionType.Subscribe, responseItem);
    }

    public void UnsubscribeResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      SetAndSignalResponseItem(TransactionType.Unsubscribe, responseItem);
    }

    public void WriteProcessDataOutResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      SetAndSignalResponseItem(TransactionType.WriteProcessDataOut, responseItem);
    }

    public void WriteResponse(IResponseItem responseItem)
    {
      if (responseItem == null)
      {
        throw new ArgumentNullException("responseItem");
      }

      SetAndSignalResponseItem(TransactionType.Write, responseItem);
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region ITerminatable Members

    public void Terminate()
    {
      Dispose();
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Only the explicit path releases the wait handle; the finalizer merely marks the object
    /// disposed. Calls after the first do nothing.
    /// </summary>
    private void Dispose(Boolean disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          _waitHandle.Close();
          _waitHandle = null;
          _responseItem = null;
        }

        _disposed = true;
      }
    }

    /// <summary>
    /// Two filters run before the item is stored. A ReadAppearedEvents response that no wait
    /// expects is logged at info level and ignored, and any other type mismatch is logged as an
    /// error and ignored.
    /// </summary>
    private void SetAndSignalResponseItem(TransactionType transactionType, IResponseItem responseItem)
    {
      if (transactionType == TransactionType.ReadAppearedEvents && _waitingTransactionType != TransactionType.ReadAppearedEvents)
      {
        if (_loggingService.IsLoggerEnabled(LoggingLevel.Info | LoggingLevel.CommunicationData, _typeName))
        {
          String text = responseItem == null ? "Continuing without a response!" : String.Format(CultureInfo.InvariantCulture, "{0}Response   InvokeId = {1}", transactionType, responseItem.InvokeId);
          _loggingService.LogMessage(LoggingLevel.Info | LoggingLevel.CommunicationData, _loggingService.GetMetaInfo("S"), _typeName, text, String.Empty);
        }

        return;
      }

      if (transactionType != _waitingTransactionType)
      {
        _loggingService.LogMessage(LoggingLevel.Error, 
          _loggingService.GetMetaInfo("S"), 
          GetType().FullName, 
          String.Format(CultureInfo.InvariantCulture, "Received unexpected response! Received: {0}, Expected: {1}", transactionType, _waitingTransactionType), 
          String.Empty);
        return;
      }

      // The item is stored before Set, so the one thread released by the auto-reset handle reads
      // the new item, not a stale one.
      _responseItem = responseItem;
      _waitHandle.Set();

      if (_loggingService.IsLoggerEnabled(LoggingLevel.Info | LoggingLevel.CommunicationData, _typeName))
      {
        String text = responseItem == null ? "Signaling wait handle. Any waiting request now continues without a response!" : String.Format(CultureInfo.InvariantCulture, "{0}Response   InvokeId = {1}", transactionType, responseItem.InvokeId);
        _loggingService.LogMessage(LoggingLevel.Info | LoggingLevel.CommunicationData, _loggingService.GetMetaInfo("S"), _typeName, text, String.Empty);
      }
    }

    /// <summary>
    /// Copies the delegate to a local first, so a handler removed between the null check and the
    /// call cannot cause a null invocation.
    /// </summary>
    private void SignalAbort(AbortReason abortReason)
    {
      EventHandler<AbortEventArgs> handler = Aborted;

      if (handler != null)
      {
        handler(this, new AbortEventArgs(abortReason));
      }
    }

    ~ResponseReceiverBackend()
    {
      Dispose(false);
    }

    #endregion
  }
}
