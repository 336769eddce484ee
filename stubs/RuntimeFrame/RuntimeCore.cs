// Stand-in for the container engine (RuntimeFrame): the base contracts and small data types that
// the DtmRuntime contracts (037, 038), the FDT 3 runtime contracts (041) and the FDT utilities
// (047, 048) derive from or pass around. Contracts that the parts only inherit are declared empty.
using System;
using Fdt.Dtm;

namespace OEMFDTContainer.Runtime
{
    /// <summary>One entry of the runtime's event log.</summary>
    public partial class LogEvent
    {
        public LogEventTypeEnum Type { get; set; }

        public string Source { get; set; }

        public string Message { get; set; }

        public object[] Data { get; set; }
    }

    public partial interface IEventLoggingAspect
    {
        void LogEvent(LogEvent logEvent);
    }

    public enum DTMStateEnum
    {
        Unknown,
        Created,
        Loaded,
        Running,
        Online,
        Released,
    }

    public partial interface IDTMListItem
    {
    }

    public partial interface IDTMList
    {
    }

    public partial interface IDTMProxy
    {
    }

    public partial interface ICommChannelProxy
    {
    }

    public partial interface IScanResult
    {
    }

    public delegate void DTMScanResultHandler(IScanResult scanResult);

    public partial interface IDtmInfoEntry
    {
    }

    public partial interface IDeviceTypeInfoEntry
    {
    }

    public partial interface IDeviceIdentificationEntry
    {
    }

    /// <summary>A device type whose identification matched a scanned device.</summary>
    public partial class MatchingDeviceResult
    {
    }

    /// <summary>Raised when a DTM of the given FDT version is found in the catalogue.</summary>
    public partial class FoundDtmEventArgs : EventArgs
    {
        public FoundDtmEventArgs(Version fdtVersion)
        {
            FdtVersion = fdtVersion;
        }

        public Version FdtVersion { get; private set; }
    }

    /// <summary>Raised when a found DTM has been loaded.</summary>
    public partial class FoundDtmLoadedEventArgs : FoundDtmEventArgs
    {
        public FoundDtmLoadedEventArgs(Version fdtVersion) : base(fdtVersion)
        {
        }
    }

    public enum ConnectMode
    {
        Connect,
        ConnectAndUpload,
    }

    public enum DeviceTypeCheckMode
    {
        NoCheck,
        Check,
    }
}

namespace OEMFDTContainer.Runtime.Callbacks
{
    public partial interface ICustomBusAddressProvider
    {
    }

    public partial interface ICustomBusAddress
    {
    }

    public partial interface ICustomBusAddressProviderFdt1 : ICustomBusAddressProvider
    {
    }

    public partial interface IEnvironmentCommChannels
    {
    }

    public partial interface IEnvironment
    {
    }
}

namespace OEMFDTContainer.Runtime.Exceptions
{
    /// <summary>An error of the FDT interoperability layer; logged through the given provider.</summary>
    [Serializable]
    public partial class FdtInteropException : Exception
    {
        public FdtInteropException(ILoggingAspectProvider loggingAspectProvider, string message)
            : base(message)
        {
            var aspect = loggingAspectProvider?.EventLoggingAspect;
            aspect?.LogEvent(new LogEvent { Type = LogEventTypeEnum.Exception, Source = GetType().Name, Message = message });
        }
    }
}

namespace OEMFDTContainer.DtmRuntime
{
    public enum DTMStateMachineEnum
    {
        Undefined,
        Created,
        Configured,
        CommunicationAllowed,
        GoingOnline,
        Online,
        GoingOffline,
        Released,
    }

    /// <summary>The value a function returned, or none when it could not run.</summary>
    public partial class FuncResult<TResult>
    {
        public FuncResult()
        {
        }

        public FuncResult(TResult result)
        {
            Result = result;
            HasResult = true;
        }

        public bool HasResult { get; private set; }

        public TResult Result { get; private set; }
    }

    public partial interface IDtmContainer
    {
    }

    public partial interface ICommChannelContainer
    {
    }

    public partial interface IDtmActiveProtocolsService
    {
    }

    public partial interface IDtmLifeTime
    {
    }

    public partial interface IDtmProgressOperationWatcher
    {
    }

    public partial interface IDtmContainerManagerBase
    {
    }

    public partial interface IDtmContainerManagerFdt1Extra
    {
    }

    public partial interface IDtmContainerFactory
    {
    }

    public partial interface IDtmRuntimeFactory
    {
    }

    public partial interface IDtmRuntimeFactoryProjectScope
    {
    }

    public partial interface IDtmInteropFactory
    {
    }

    public partial interface IDtmRuntimeListItem
    {
    }

    public partial interface IDtmSchemaInstaller
    {
    }

    public partial interface IFdt1DTMListItem
    {
    }

    public partial interface IDtmCatalogData
    {
    }

    public partial interface IDtmRuntimeProject
    {
    }

    public partial interface ICallbackQueue
    {
    }

    public partial interface ICommChannelProxyList
    {
    }

    public enum OnlineState
    {
        Offline,
        GoingOnline,
        Online,
        GoingOffline,
    }

    public enum SupportedTransfer
    {
        None,
        Upload,
        Download,
        UploadAndDownload,
    }

    /// <summary>Holds a started DTM container until the holder is disposed.</summary>
    public partial class DtmContainerHolder : IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>A node of the project topology.</summary>
    public partial class TopologyNode
    {
    }

    /// <summary>The DTM catalogue as a typed data set.</summary>
    public partial class DTMCatalogDataset : System.Data.DataSet
    {
        public partial class UiManifestRow
        {
        }
    }
}

namespace OEMFDTContainer.DtmRuntime.Data
{
    public partial interface IDtmData
    {
    }

    public partial interface ICustomizable
    {
    }

    public partial interface IFlushable
    {
    }

    public partial interface ILockable
    {
    }
}

namespace RuntimeFrame
{
    /// <summary>Root namespace of the engine assembly (047 imports it and uses no type of it).</summary>
    internal static partial class NamespaceAnchor
    {
    }
}

namespace RuntimeFrame.Utilities
{
    /// <summary>Utilities namespace of the engine assembly (047 imports it and uses no type of it).</summary>
    internal static partial class NamespaceAnchor
    {
    }
}
