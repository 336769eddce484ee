/*
 * Exposes an Fdt3 communication channel to Fdt2 frames through ICommunicationChannelProxy.
 * Subscription and Scanning are read straight from _fdt3Channel. Communication is wrapped once and
 * cached: it gets a LoggingCommunication when the FdtProxyCommPath setting holds a path, and a
 * PassThroughCommunication otherwise. SupportedProtocols is rebuilt and filtered on every read.
 */
using System;
using Fdt;
using Fdt.Communication;
using Fdt.Frame;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Utilities.Fdt2;

internal sealed partial class CommunicationChannelProxy : BaseAspects, ICommunicationChannelProxy, IDisposable
{
    /// <summary>
    /// stored Fdt3 implementation of the communication channel
    /// </summary>
    private ICommChannelContainerFdt3 _comChannel;

    /// <summary>
    /// Built on the first read of Communication and reused afterwards, so the log path setting is
    /// only read once per proxy.
    /// </summary>
    private ICommunication _communication;

    /// <summary>
    /// Creates the communication wrapper, a logging one if a log path is configured.
    /// </summary>
    /// <returns>The new communication.</returns>
    private ICommunication CreateCommunication()
    {
        ICommunication communication = _fdt3Channel.Communication;
        // A null Communication on the Fdt3 channel ends in InvalidOperationException, so the
        // property never returns null.
        if (communication != null)
        {
            // Use the logging communication if logging is enabled
            string logPath = Settings.GetSetting("FdtProxyCommPath", null);
            if (!string.IsNullOrEmpty(logPath))
            {
                // The DTM id becomes the prefix of the log file name.
                return new LoggingCommunication(communication, logPath, _comChannel.DtmId);
            }

            return new PassThroughCommunication(communication);
        }

        throw new InvalidOperationException();
    }

    private FdtList<BusCategory> CreateSupportedProtocols()
    {
        // Each read of SupportedProtocols gets a new list, so callers may change it without
        // affecting the channel.
        FdtList<BusCategory> protocols = new FdtList<BusCategory>();
        protocols.AddRange(_fdt3Channel.SupportedProtocols);
        return Fdt2DatatypeHelper.GetValidList(protocols);
    }

    public void Dispose()
    {
        // The null check makes a second Dispose a no-op. Clearing _fdt3Channel means later
        // Subscription or Scanning reads throw NullReferenceException.
        if (_comChannel != null)
        {
            _fdt3Channel = null;
            _comChannel.Dispose();
            _comChannel = null;
        }
    }

    #region ICommunicationChannelProxy

    ICommunication ICommunicationChannelProxy.Communication => _communication ?? (_communication = CreateCommunication());

    ISubscription ICommunicationChannelProxy.Subscription => _fdt3Channel.Subscription;

    IScanning ICommunicationChannelProxy.Scanning => _fdt3Channel.Scanning;

    FdtList<BusCategory> ICommunicationChannelProxy.SupportedProtocols => CreateSupportedProtocols();
    #endregion ICommunicationChannelProxy
}
