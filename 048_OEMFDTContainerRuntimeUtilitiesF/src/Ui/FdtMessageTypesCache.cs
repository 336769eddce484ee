/*
 * Builds a lookup from type name to CLR type for every request, response and event message type a
 * DTM declares. Each declared MsgType string is resolved with TypeParser.GetType, names that
 * resolve to nothing are dropped, and duplicates collapse into one entry. Each type is then stored
 * under both its simple name and its full name, so lookups work with either form.
 */
using Fdt;
using Fdt.Dtm;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace OEMFDTContainer.Runtime.Utilities.Fdt3.Ui
{
    #region  Using Directives

    #endregion
    
    #region Type FdtMessageTypesCache
    public class FdtMessageTypesCache
    {
        private readonly Dictionary<string, Type> typesByName;

        #region Constructors and Finalizer
        
        public FdtMessageTypesCache(DtmMessageTypes uiMessageTypes)
		{
			var messageTypes = ExtractMessageTypes(uiMessageTypes);
			// Sized for two entries per type, one for the simple name and one for the full name.
			typesByName = new Dictionary<string, Type>(messageTypes.Length * 2);
			foreach (Type messageType in messageTypes)
			{
				// Types sharing a simple name overwrite each other here, and the later one in
				// HashSet enumeration order wins; their full names still keep them apart.
				typesByName[messageType.Name] = messageType;
				//EAP1485 Fdt3.0: Cache types by full name as well as by name
				if(messageType.FullName != null)
				{
					typesByName[messageType.FullName] = messageType;
				}
			}
		}
        
        #endregion
        
        #region Public Instance Methods
        
        /// <summary>
        /// Returns null for an unknown name; a null name makes the dictionary throw
        /// ArgumentNullException.
        /// </summary>
        public Type FindType(string typeName)
		{
			Type result;
			typesByName.TryGetValue(typeName, out result);
			return result;
		}
        #endregion
        
        #region Private, Private Static Methods
        private static void AppendMessageTypes(FdtList<MessageType> messageTypeList, HashSet<Type> appendedTypes)
		{
			// A missing list just contributes no types.
			if (ReferenceEquals(messageTypeList, null))
				return;
			foreach (var messageType in messageTypeList)
			{
				var type = TypeParser.GetType(messageType.MsgType);
				if (type != null && !appendedTypes.Contains(type))
				{
					appendedTypes.Add(type);
				}
			}
		}
        
        private Type[] ExtractMessageTypes(DtmMessageTypes uiMessageTypes)
		{
			var appendedTypes = new HashSet<Type>();
			AppendMessageTypes(uiMessageTypes.RequestMessageTypes, appendedTypes);
			AppendMessageTypes(uiMessageTypes.ResponseMessageTypes, appendedTypes);
			AppendMessageTypes(uiMessageTypes.EventMessageTypes, appendedTypes);
            return new List<Type>(appendedTypes).ToArray();
		}
        #endregion
    }
    #endregion
}
