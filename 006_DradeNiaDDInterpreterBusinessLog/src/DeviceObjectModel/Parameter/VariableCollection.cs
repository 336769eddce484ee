using System;
using System.Collections;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Allows to handle a collection of variables as parameter (ISDU addressable).
    /// </summary>
    /// <remarks>
    /// XSD type: VariableCollectionT
    /// </remarks>
    public sealed class VariableCollection : DictionaryBase<string, IVariable, IVariable, IVariableCollection>, IVariableCollection
    {

        /// <summary>
        /// A null, empty or non-string id yields false without touching the dictionary, so lookups
        /// never fail on such input.
        /// </summary>
        bool IVariableCollection.Contains(object id)
        {
            string key = id as string;
            if (string.IsNullOrEmpty(key))
                return false;

            return base.ContainsKey(key);
        }
    }
}
