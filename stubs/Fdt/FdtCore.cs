// Stand-in for the FDT 2.x / 3.0 .NET common components (namespace Fdt): the base data types,
// lists, progress delegates and exceptions that the container runtime parts call.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Fdt
{
    /// <summary>Base of every FDT data type; T is the derived type itself.</summary>
    [DataContract]
    public abstract partial class FdtDatatype<T>
    {
    }

    /// <summary>List used by every FDT interface for collections.</summary>
    [CollectionDataContract]
    public partial class FdtList<T> : List<T>
    {
        public FdtList()
        {
        }

        public FdtList(IEnumerable<T> items) : base(items)
        {
        }

        public FdtList(params T[] items) : base(items)
        {
        }
    }

    /// <summary>A communication protocol, identified by its id.</summary>
    [DataContract]
    public partial class BusProtocol : FdtDatatype<BusProtocol>, IEquatable<BusProtocol>
    {
        public BusProtocol(Guid protocolId, string protocolName)
        {
            ProtocolId = protocolId;
            ProtocolName = protocolName;
        }

        [DataMember]
        public Guid ProtocolId { get; set; }

        [DataMember]
        public string ProtocolName { get; set; }

        public bool Equals(BusProtocol other)
        {
            return other != null && other.ProtocolId == ProtocolId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BusProtocol);
        }

        public override int GetHashCode()
        {
            return ProtocolId.GetHashCode();
        }

        public override string ToString()
        {
            return ProtocolName ?? ProtocolId.ToString();
        }
    }

    /// <summary>A protocol together with the role a DTM plays on it.</summary>
    [DataContract]
    public partial class BusCategory : FdtDatatype<BusCategory>, IEquatable<BusCategory>
    {
        public enum CategoryType
        {
            Undefined,
            Device,
            MasterOrGateway,
            Communication,
        }

        public BusCategory(Guid protocolId, string protocolName, CategoryType categoryType)
        {
            ProtocolId = protocolId;
            ProtocolName = protocolName;
            Category = categoryType;
        }

        [DataMember]
        public Guid ProtocolId { get; set; }

        [DataMember]
        public string ProtocolName { get; set; }

        [DataMember]
        public CategoryType Category { get; set; }

        public bool Equals(BusCategory other)
        {
            return other != null && other.ProtocolId == ProtocolId && other.Category == Category;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BusCategory);
        }

        public override int GetHashCode()
        {
            return ProtocolId.GetHashCode() ^ (int)Category;
        }
    }

    /// <summary>Identifies a semantic by its application domain and id.</summary>
    [DataContract]
    public partial class SemanticInfo : FdtDatatype<SemanticInfo>
    {
        public SemanticInfo(string applicationDomain, string semanticId)
        {
            ApplicationDomain = applicationDomain;
            SemanticId = semanticId;
        }

        [DataMember]
        public string ApplicationDomain { get; set; }

        [DataMember]
        public string SemanticId { get; set; }
    }

    /// <summary>Progress of an asynchronous operation, in percent.</summary>
    public partial class ProgressInfo
    {
        public ProgressInfo(int progress)
        {
            Progress = progress;
        }

        public int Progress { get; private set; }
    }

    /// <summary>Progress carrying a partial result.</summary>
    public partial class ProgressInfo<T> : ProgressInfo
    {
        public ProgressInfo(int progress, T data) : base(progress)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }

    public delegate void ProgressCallback(ProgressInfo progressInfo, object asyncState);

    public delegate void ProgressCallback<T>(ProgressInfo<T> progressInfo, object asyncState);

    /// <summary>Result of an asynchronous operation: the value or the exception that ended it.</summary>
    public partial class AsyncOperationResult<T>
    {
        public AsyncOperationResult(T result)
        {
            Result = result;
        }

        public AsyncOperationResult(Exception exception)
        {
            Exception = exception;
        }

        public T Result { get; private set; }

        public Exception Exception { get; private set; }
    }

    public delegate void DisposedEventHandler(object sender, EventArgs e);

    public static partial class FdtConstants
    {
        public static readonly Version FdtVersion3 = new Version(3, 0);
    }

    [Serializable]
    public partial class FdtOperationFailedException : Exception
    {
        public FdtOperationFailedException()
        {
        }

        public FdtOperationFailedException(string message) : base(message)
        {
        }

        public FdtOperationFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    [Serializable]
    public partial class FdtOperationCancelledException : Exception
    {
        public FdtOperationCancelledException()
        {
        }

        public FdtOperationCancelledException(string message) : base(message)
        {
        }
    }
}

namespace FdtExtensionMethods
{
    /// <summary>Extension methods of the FDT common components (041 imports the namespace and calls none).</summary>
    public static partial class FdtExtensions
    {
    }
}
