// Stand-in for the container engine (RuntimeFrame): the small persistence helpers that the
// engineering-data parts (045, 046) call - hash calculator, type resolver, icon text form,
// change-tracking list contract and the data-corruption exception.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace OEMFDTContainer.Runtime.Utilities
{
    /// <summary>Collects content and gives its hash; reading Hash starts a new calculation.</summary>
    public partial interface IHashCalculator
    {
        void AppendContent(byte[] content);

        byte[] Hash { get; }
    }

    /// <summary>SHA-256 over everything appended since the last read of <see cref="Hash"/>.</summary>
    public sealed partial class Sha256HashCalculator : IHashCalculator
    {
        private readonly IncrementalHash _hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);

        public void AppendContent(byte[] content) => _hash.AppendData(content);

        public byte[] Hash => _hash.GetHashAndReset();
    }

    public static partial class UtilitiesFactory
    {
        public static DtmRuntime.ITypeResolver CreateTypeResolver() => new TypeResolver();

        private sealed class TypeResolver : DtmRuntime.ITypeResolver
        {
            public Type GetType(string typeName)
            {
                var type = Type.GetType(typeName);
                if (type != null)
                {
                    return type;
                }

                // Names written by another build of an assembly: look the type up by its plain name
                // in the assemblies already loaded.
                var plainName = typeName.Split(',')[0].Trim();
                return AppDomain.CurrentDomain.GetAssemblies()
                                .Select(a => a.GetType(plainName, false))
                                .FirstOrDefault(t => t != null);
            }
        }
    }

    public static partial class Utility
    {
        /// <summary>The icon as base64 text of its .ico form; null stays null.</summary>
        public static string SerializeIcon(Icon icon)
        {
            if (icon == null)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                icon.Save(stream);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static Icon DeserializeIcon(string iconData)
        {
            if (string.IsNullOrEmpty(iconData))
            {
                return null;
            }

            using (var stream = new MemoryStream(Convert.FromBase64String(iconData)))
            {
                return new Icon(stream);
            }
        }
    }
}

namespace OEMFDTContainer.DtmRuntime
{
    public partial interface ITypeResolver
    {
        Type GetType(string typeName);
    }
}

namespace OEMFDTContainer.DtmRuntime.Data
{
    public partial interface ITrackingChangeList<T> : IList<T>
    {
        event Action Changed;

        void AddRange(IEnumerable<T> items);

        void ReplaceItems(IEnumerable<T> items);

        void ReplaceOrAddItem(Predicate<T> match, T item);
    }
}

namespace OEMFDTContainer.Runtime.Exceptions
{
    [Serializable]
    public partial class DataCorruptionException : Exception
    {
        public DataCorruptionException(object source, string message)
            : base(message)
        {
            Source = source?.ToString();
        }
    }
}
