/*
 * Wraps the CLR type registered for an element name in supported-type dictionaries.
 */
using System;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data
{
	public class clsSupportedType
	{
		public readonly Type Type;
		public clsSupportedType(Type type)
		{
			Type = type;
		}
	}
}
