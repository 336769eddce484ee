// Stand-in for the container engine (RuntimeFrame): the project, topology, DTM list and
// container manager views, exceptions and helpers that the interop manager (032) uses.
using System;
using System.Collections.Generic;
using Fdt.Dtm;
using Fdt.Dtm.Channels;
using OEMFDTContainer.DtmRuntime;

namespace OEMFDTContainer.Runtime
{
    public partial class BaseAspects : ILoggingAspectProvider
    {
        /// <summary>Writes a message to the event log, if the aspects have one.</summary>
        protected void Log(LogEventTypeEnum type, string message)
        {
            EventLoggingAspect?.LogEvent(new LogEvent { Type = type, Source = GetType().Name, Message = message });
        }
    }

    public partial interface IDTMListItem
    {
        DeviceTypeInfo DTMTypeInfo { get; }

        /// <summary>Opens the DTM for as long as the result is not disposed.</summary>
        IOpenedDtm OpenDTM();
    }

    /// <summary>An opened DTM and its channels.</summary>
    public partial interface IOpenedDtm : IDisposable
    {
        IEnumerable<CommunicationChannelInfo> CommChannelInfos { get; }
    }

    /// <summary>The frame's project with its topology.</summary>
    public partial interface IFrameProject
    {
        ITopology Topology { get; }
    }

    public partial interface ITopology
    {
        /// <summary>Nodes by key (the DTM's system tag as text).</summary>
        IReadOnlyDictionary<string, ITopologyNode> AllNodes { get; }
    }

    public partial interface ITopologyNode
    {
        ICollection<string> ParentNodes { get; }

        /// <summary>The channel of this node that the child with the given key hangs on.</summary>
        string GetCommChannelID(string childKey);
    }

    public static partial class ArrayHelper
    {
        public static T FirstElementOrDefault<T>(T[] array) => array == null || array.Length == 0 ? default(T) : array[0];
    }
}

namespace OEMFDTContainer.Runtime.Exceptions
{
    public partial class FdtInteropException
    {
        public FdtInteropException(ILoggingAspectProvider loggingAspectProvider, string message, Exception innerException)
            : base(message, innerException)
        {
            loggingAspectProvider?.EventLoggingAspect?.LogEvent(new LogEvent { Type = LogEventTypeEnum.Exception, Source = GetType().Name, Message = message });
        }
    }

    /// <summary>An error of the runtime, raised by one of its aspects.</summary>
    [Serializable]
    public partial class RuntimeFrameException : Exception
    {
        public RuntimeFrameException(object sender, string message, Exception innerException)
            : base(message, innerException)
        {
            Sender = sender?.GetType().Name;
        }

        public string Sender { get; }
    }
}

namespace OEMFDTContainer.Runtime.Globalization
{
    public static partial class LocalizedMessages
    {
        public const string NotSupported = "The type {0} is not supported.";
    }
}

namespace OEMFDTContainer.Runtime.Callbacks
{
    public partial interface IEnvironmentCommChannelsFdt1 : IEnvironmentCommChannels
    {
    }

    public partial interface IEnvironmentCommChannelsFdt2 : IEnvironmentCommChannels
    {
    }
}

namespace OEMFDTContainer.DtmRuntime
{
    public partial interface IDtmRuntimeProject
    {
        IReadOnlyDictionary<Guid, IDtmRuntimeListItem> RuntimeDtmList { get; }
    }

    public partial interface IDtmRuntimeListItemFdt2 : IDtmRuntimeListItem
    {
    }

    /// <summary>Loads DTM containers for as long as the holder is not disposed.</summary>
    public partial interface IDtmContainerManager
    {
        DtmContainerHolder LoadDtm(Guid dtmSystemTag);
    }

    public partial class DtmContainerHolder
    {
        public DtmContainerHolder()
        {
        }

        public DtmContainerHolder(IDtmContainer dtmContainer)
        {
            DtmContainer = dtmContainer;
        }

        public IDtmContainer DtmContainer { get; }
    }
}
