using System;
using System.Collections.Concurrent;

namespace OEMFDTContainer.Runtime.Utilities.Fdt3
{
    #region  Using Directives

    #endregion
    
    #region Type TypeParser
    public static class TypeParser
    {
        #region Constructors and Finalizer
        
        /// <summary>
        /// Resolves a message type name to a Type, or returns null when neither the runtime nor the
        /// type provider can resolve it.
        /// </summary>
        public static Type GetType(string assemblyQualifiedName)
		{
			string assemblyPart;
			string typeName = SplitTypeName(assemblyQualifiedName, out assemblyPart);
			// A name whose leading part equals this resource string always maps to Uri, before any
			// other lookup runs.
			if (typeName != null && typeName == LocalizedMessages.cb(1648795105))
			{
				return typeof(Uri);
			}

			// No throw and case-sensitive, so an unknown name falls through to the type provider
			// instead of failing.
			Type result = Type.GetType(assemblyQualifiedName, false, false);
			if (result != null)
				return result;

            result = TypeProvider.ParseAssemblyQualifiedName(assemblyQualifiedName).CreateType();
            if (result != null)
				return result;

            return null; //No type found;
		}
        
        #endregion
        
        #region Private, Private Static Methods
        /// <summary>
        /// Splits a name at the first top-level comma and returns the leading part; the text after
        /// ", " goes out through assemblyPart.
        /// </summary>
        private static string SplitTypeName(string name, out string assemblyPart)
		{
			var index = name.IndexOfAny(new char[]{',','['});
			// A generic name carries bracketed arguments with their own commas, so the split uses
			// the first comma after the last ']'. With no comma at all, index is -1 and the
			// whole name is the leading part.
			if(index >= 0 && name[index] == '[')
			{
				var lastSqBracketPosition = name.LastIndexOf(']');
				index = name.IndexOf(',', lastSqBracketPosition);
			}

			if(index < 0)
			{
				assemblyPart = string.Empty;
				return name;
			}

			// The +2 skips the comma and the space after it, so a name like "A.B, Lib" yields
			// "A.B" and "Lib".
			assemblyPart = name.Substring(index+2, name.Length-index-2);

			return name.Substring(0, index);
		}
        #endregion
    }
    #endregion
}
