using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Represents a specialized elements of a data structure of type <see cref="IArrayType"/>.
    /// </summary>
    public class ArrayElement : IArrayElement
    {
        #region Member

        /// <summary>
        /// The specialized <see cref="ParameterBase"/> instance.
        /// </summary>
        private readonly ParameterBase _parameterBase;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayElement"/> class.
        /// </summary>
        /// <param name="parent">The specialization of a data structure, which owns
        /// this object.</param>
        /// <param name="parameterBase">The basic device model parameter in order to set
        /// the NameKey to this instance.</param>
        public ArrayElement(ParameterBase parameterBase, IArrayType parent)
        {            
            // Only the parameter reference is kept. Its name key and infrastructure are read each
            // time NameTxt is asked for.
            _parameterBase = parameterBase;
            // Parent is set once here and can't be changed later, since its setter is private.
            Parent = parent;
        }

        #region IArrayElement Members

        /// <summary>
        /// Not nullable specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IArrayElement.BitOffset"/>.
        /// </summary>
        public uint BitOffset { get; set; }

        
        /// <summary>
        /// Returns the name of the element, which is the BasicDeviceModelParameter name, concatenated with the 
        /// current subIndex.
        /// </summary>
        public string NameTxt
        {
            get
            {
                // The translated name is used as a composite format string, with {0} standing for
                // the subindex.
                string bdmName = _parameterBase.DeviceModelInfrastructure.LanguageService.GetText(_parameterBase.NameKey);
                // Example: a translated name "Element {0}" and SubIndex 3 give "Element 3". A name
                // without {0} is returned unchanged, and a name with unmatched braces makes
                // string.Format throw a FormatException.
                return string.Format(CultureInfo.InvariantCulture, bdmName, SubIndex);
            }
        }

        /// <summary>
        /// Not supported for array elements.
        /// </summary>
        string IDataItem.Id
        {
            // An array element has no identifier of its own, so null is always returned.
            get { return null; }
        }

        /// <summary>
        /// Specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IArrayElement.Parent"/>, which
        /// must be of type <see cref="IArrayType"/>.
        /// </summary>
        public IArrayType Parent { get; private set; }

        /// <summary>
        /// Not nullable specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IArrayElement.SubIndex"/>.
        /// </summary>
        public byte SubIndex { get; set; }

        /// <summary>
        /// Not supported for array elements.
        /// </summary>
        IType IDataItem.Type
        {
            // No type is returned here, so callers must use the parameter that owns this helper.
            get { return null; }
        }

        #endregion
    }
}
