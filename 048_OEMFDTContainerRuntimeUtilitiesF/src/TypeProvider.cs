/*
 * Parses an assembly-qualified type name into a tree of providers, one per generic argument.
 * CreateType builds the type from the bottom up: it resolves each name, then applies the generic
 * arguments and array ranks. Lookup goes by the simple assembly name, so the name's version does
 * not decide which assembly is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace OEMFDTContainer.Runtime.Utilities.Fdt3
{
    /// <summary>
    /// A parsed assembly-qualified type name (generic arguments included) that creates its type
    /// from the assemblies of the domain, whatever version the name gives.
    /// </summary>
    internal sealed class TypeProvider
    {
        private readonly string typeName;
        private readonly string assemblyName;
        private readonly IList<TypeProvider> genericArguments;
        private readonly int arrayRank;

        private TypeProvider(string typeName, string assemblyName, IList<TypeProvider> genericArguments, int arrayRank)
        {
            this.typeName = typeName;
            this.assemblyName = assemblyName;
            this.genericArguments = genericArguments;
            this.arrayRank = arrayRank;
        }

        /// <summary>
        /// Starting with nested false lets the assembly part run to the end of the text.
        /// </summary>
        public static TypeProvider ParseAssemblyQualifiedName(string assemblyQualifiedName)
        {
            var position = 0;
            return Parse(assemblyQualifiedName, ref position, false);
        }

        /// <summary>Returns null when the assembly or a type of the name cannot be found.</summary>
        public Type CreateType()
        {
            var type = FindType();
            // Arguments are resolved recursively. If any one of them is null, the whole result is
            // null.
            if (type != null && genericArguments.Count > 0)
            {
                var arguments = genericArguments.Select(a => a.CreateType()).ToArray();
                type = arguments.Contains(null) ? null : type.MakeGenericType(arguments);
            }
            // Each "[]" adds one array level after the generic arguments are applied. For example,
            // "System.Int32[][], mscorlib" gives rank 2, so Int32 becomes Int32[][].
            for (var i = 0; type != null && i < arrayRank; i++)
            {
                type = type.MakeArrayType();
            }
            return type;
        }

        private Type FindType()
        {
            if (assemblyName == null)
            {
                // Without an assembly, Type.GetType is tried first, then every assembly loaded in
                // the domain, in order.
                return Type.GetType(typeName, false)
                       ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null);
            }
            var name = new AssemblyName(assemblyName);
            // The version-neutral cache is tried first. Otherwise the assembly is loaded by its
            // simple name only.
            var assembly = VersionNeutralAssemblyCache.TryGetAssembly(name) ?? Assembly.LoadWithPartialName(name.Name);
            return assembly?.GetType(typeName, false);
        }

        /// <summary>
        /// Reads "Type`n[[Arg, Asm],[Arg, Asm]][], Assembly, Version=…" from position; inside
        /// brackets the assembly name ends at the closing bracket.
        /// </summary>
        private static TypeProvider Parse(string text, ref int position, bool nested)
        {
            var start = position;
            // The type name ends at a comma, at any bracket, or at the end of the text.
            while (position < text.Length && text[position] != ',' && text[position] != '[' && text[position] != ']')
            {
                position++;
            }
            var name = text.Substring(start, position - start).Trim();
            var arguments = new List<TypeProvider>();
            // "[[" opens a list of generic arguments; a single "[" followed by "]" is an array
            // marker instead. For example, in "List`1[[System.Int32, mscorlib]], mscorlib" the
            // argument is parsed as name "System.Int32" with assembly "mscorlib".
            if (position + 1 < text.Length && text[position] == '[' && text[position + 1] == '[')
            {
                position++;
                while (text[position] == '[')
                {
                    position++;
                    arguments.Add(Parse(text, ref position, true));
                    position++; // the argument's ']'
                    // The comma separates this argument from the next "[". If it is absent, the
                    // loop meets the list's "]" and ends.
                    if (text[position] == ',')
                    {
                        position++;
                    }
                }
                position++; // the list's ']'
            }
            var rank = 0;
            while (position + 1 < text.Length && text[position] == '[' && text[position + 1] == ']')
            {
                rank++;
                position += 2;
            }
            string assembly = null;
            if (position < text.Length && text[position] == ',')
            {
                start = ++position;
                // Inside brackets the assembly name stops at "]", so that the caller can step past
                // it. At top level the name takes the rest of the text, version and key included.
                while (position < text.Length && (!nested || text[position] != ']'))
                {
                    position++;
                }
                assembly = text.Substring(start, position - start).Trim();
            }
            return new TypeProvider(name, assembly, arguments, rank);
        }
    }
}
