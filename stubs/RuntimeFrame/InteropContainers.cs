// Stand-in for the container engine (RuntimeFrame): what the DTM interop parts (032, 033) read
// from the engine's DTM and channel containers, the reference bookkeeping of a container and the
// engine's message constants.
using System;
using System.Collections.Generic;
using Fdt;
using OEMFDTContainer.DtmRuntime.Data;
using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.DtmRuntime
{
    public partial interface IDtmContainer
    {
        Guid SystemTag { get; }

        IDtmData DtmData { get; }

        ITypeInfoProvider DtmDeviceTypeInfo { get; }

        /// <summary>Who holds the container; it stays loaded while references exist.</summary>
        IDtmReferences DtmReferences { get; }
    }

    public partial interface ICommChannelContainer
    {
        /// <summary>Id (system tag as text) of the DTM that owns the channel.</summary>
        string DtmId { get; }

        IReadOnlyCollection<BusProtocol> SupportedProtocols { get; }
    }

    public partial interface IDtmReferences
    {
        void AddReference(object owner, string description);

        void ReleaseReference(object owner);
    }

    /// <summary>The references of a container, by owner.</summary>
    public partial class DtmReferences : IDtmReferences
    {
        private readonly Dictionary<object, string> _references = new Dictionary<object, string>();

        public int Count
        {
            get
            {
                lock (_references)
                {
                    return _references.Count;
                }
            }
        }

        public void AddReference(object owner, string description)
        {
            lock (_references)
            {
                _references[owner] = description;
            }
        }

        public void ReleaseReference(object owner)
        {
            lock (_references)
            {
                _references.Remove(owner);
            }
        }
    }
}

namespace OEMFDTContainer.DtmRuntime.Data
{
    public partial interface IDtmData
    {
        Version FdtVersion { get; }

        ITypeInfoProvider DeviceTypeInfo { get; }
    }
}

namespace OEMFDTContainer.Runtime
{
    public partial interface IDeviceTypeInfoEntry
    {
        Version FdtVersion { get; }
    }
}

namespace OEMFDTContainer.Runtime.Utilities
{
    /// <summary>Holds a reference on a container for its owner until disposed.</summary>
    public sealed partial class ReferenceHolder : IDisposable
    {
        private DtmRuntime.IDtmReferences _references;
        private readonly object _owner;

        public ReferenceHolder(DtmRuntime.IDtmReferences references, object owner, string description)
        {
            _references = references;
            _owner = owner;
            _references?.AddReference(owner, description);
        }

        public void Dispose()
        {
            _references?.ReleaseReference(_owner);
            _references = null;
        }
    }
}

namespace OEMFDTContainer.Utilities
{
    /// <summary>Message texts of the engine.</summary>
    public static partial class RuntimeConsts
    {
        public const string DTMIOPARM_SRCNOTEXPECTEDTYPE = "The type information is not of the expected type {0}.";
        public const string DTMIOPARM_SRCTYPEINFO = "oldType";
        public const string DTMIOPARM_TARGETTYPEINFO = "newType";
        public const string FATALERROR_NOTEVENIMPLEMENTED = "This function is not implemented.";
        public const string FATALERROR_ASPECTNOTSUPPORTED = "The container does not support this aspect.";
    }
}
