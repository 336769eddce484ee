/*
 * Holds a shared, settable list of allowed types, each entry matching an assembly name and a full
 * type name. Entries are built either from a name pair or from a Type. StandardSerializer calls
 * Compare on every entry before it deserializes a type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace OEMFDTContainer.Runtime.Persistence.Utilities;

public static class SafeKnownTypes
{
	public static List<WhileListEntry> WhiteListEntries;

	public class WhileListEntry
	{
		private readonly AssemblyName _assemblyName;

		private readonly string _typeName;

		private readonly bool _ignoreVersion;

		public WhileListEntry(AssemblyName assemblyName, string typeName, bool ignoreVersion = false)
		{
			_typeName = typeName;
			_assemblyName = assemblyName;
			_ignoreVersion = ignoreVersion;
		}

		public WhileListEntry(Type t, bool ignoreVersion = false)
		{
			_typeName = t.FullName;
			_assemblyName = t.Assembly.GetName();
			_ignoreVersion = ignoreVersion;
		}

		public bool Compare(string assemblyName, string typeName)
		{
			// Without ignoreVersion, the full assembly display name, version included, and the
			// type name must both match exactly.
			if (!_ignoreVersion)
			{
				return string.Compare(_assemblyName.FullName, assemblyName, StringComparison.InvariantCulture) == 0 && string.Compare(_typeName, typeName, StringComparison.InvariantCulture) == 0;
			}
			// With ignoreVersion, only the type name and the public key token are compared, so any
			// version of an assembly signed with the same key matches.
			AssemblyName assemblyName2 = new AssemblyName(assemblyName);
			if (string.Compare(_typeName, typeName, StringComparison.InvariantCulture) == 0)
			{
				byte[] publicKeyToken = _assemblyName.GetPublicKeyToken();
				byte[] publicKeyToken2 = assemblyName2.GetPublicKeyToken();
				return TokenCompare(publicKeyToken, publicKeyToken2);
			}
			return false;
		}

		private static bool TokenCompare(byte[] knownToken, byte[] incommingToken)
		{
			// Tokens of different length never match, for example an empty token against an 8-byte
			// one. Otherwise the tokens are compared byte by byte.
			if (knownToken.Length != incommingToken.Length)
			{
				return false;
			}
			for (int i = 0; i < knownToken.Length; i++)
			{
				if (knownToken[i] != incommingToken[i])
				{
					return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			return $"{_assemblyName} ++ {_typeName}";
		}
	}
}
