// Stand-in for the container engine's utilities (OEMFDTContainer.Runtime.Utilities): hex text,
// data contract XML, the caches of assemblies already loaded and the wrapper async result that
// the FDT utilities (047, 048) and the interop parts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;

namespace OEMFDTContainer.Runtime.Utilities
{
    public static partial class Utility
    {
        /// <summary>The bytes as lower-case hex text without separators; null stays null.</summary>
        public static string ByteArrayToBinHex(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            var text = new StringBuilder(data.Length * 2);
            foreach (var b in data)
            {
                text.Append(b.ToString("x2"));
            }
            return text.ToString();
        }
    }

    /// <summary>Writes and reads objects as data contract XML text.</summary>
    public static partial class DataContractHelper
    {
        public static string Serialize(object value)
        {
            return Serialize(value, null);
        }

        public static string Serialize(object value, IEnumerable<Type> knownTypes)
        {
            var serializer = new DataContractSerializer(value.GetType(), knownTypes);
            using (var writer = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(writer, new XmlWriterSettings { Indent = true }))
                {
                    serializer.WriteObject(xmlWriter, value);
                }
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(string xml)
        {
            return (T)Deserialize<object>(typeof(T), null, xml);
        }

        public static T Deserialize<T>(Type concreteType, string xml)
        {
            return Deserialize<T>(concreteType, null, xml);
        }

        public static T Deserialize<T>(Type concreteType, IEnumerable<Type> knownTypes, string xml)
        {
            var serializer = new DataContractSerializer(concreteType, knownTypes);
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)serializer.ReadObject(reader);
            }
        }
    }

    /// <summary>Finds an assembly already loaded in the domain by simple name, whatever its version.</summary>
    public static partial class VersionNeutralAssemblyCache
    {
        public static Assembly TryGetAssembly(AssemblyName assemblyName)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => string.Equals(a.GetName().Name, assemblyName.Name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>Finds an assembly already loaded in the domain with exactly the requested identity.</summary>
    public static partial class VersionSensitiveAssemblyCache
    {
        public static Assembly TryGetAssembly(AssemblyName assemblyName)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => AssemblyName.ReferenceMatchesDefinition(assemblyName, a.GetName())
                                     && (assemblyName.Version == null || assemblyName.Version == a.GetName().Version));
        }
    }
}

namespace OEMFDTContainer.Runtime.Utilities.AsyncCall
{
    /// <summary>Wraps the async result of an inner call and carries the outer caller's state.</summary>
    public partial class MiddleAsyncResult : IAsyncResult
    {
        public MiddleAsyncResult(IAsyncResult innerAsyncResult, object asyncState)
        {
            InnerAsyncResult = innerAsyncResult ?? throw new ArgumentNullException(nameof(innerAsyncResult));
            AsyncState = asyncState;
        }

        public IAsyncResult InnerAsyncResult { get; private set; }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle => InnerAsyncResult.AsyncWaitHandle;

        public bool CompletedSynchronously => InnerAsyncResult.CompletedSynchronously;

        public bool IsCompleted => InnerAsyncResult.IsCompleted;
    }
}

namespace OEMFDTContainer.Runtime.Interop
{
    /// <summary>Message texts of the engine's interop layer.</summary>
    public static partial class Constants
    {
        public const string HexStringMustHaveAnEvenLength = "The hex string must have an even length.";
    }
}

namespace OEMFDTContainer.Runtime.Interop.Extensions
{
    /// <summary>Parameter names of the engine's temporary FDT 2 extension calls.</summary>
    public static partial class Fdt2TemporaryExtensionParameterNames
    {
        public const string NameOrId = "nameOrId";
    }
}
