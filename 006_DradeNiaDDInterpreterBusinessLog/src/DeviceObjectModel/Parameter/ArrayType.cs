using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Represents a specialized <see cref="ComplexParameter"/>, which is an array type.
    /// </summary>
    public class ArrayType : ComplexParameter, IArrayType
    {
        #region Member

        /// <summary>
        /// Member for internal use. At the beginning access to subIndex
        /// is supported property-value is true.
        /// </summary>
        private bool _subIndexSupported = true;
        #endregion

        /// <summary>
        /// Sets the array elements. The array elements must be of type <see cref="ArrayElement"/>.
        /// </summary>
        /// <param name="arrayElements">The array elements.</param>
        public void SetArrayElements(IArrayElementCollection arrayElements)
        {
            // A null collection is rejected before Clear, so the existing elements are kept.
            if (null == arrayElements)
            {
                throw new ArgumentNullException("arrayElements");
            }

            // The old elements are removed first, so the array holds exactly the given elements in
            // their given order.
            ParameterCollection.Clear();
            // The foreach cast throws an InvalidCastException for an element that is not a
            // ParameterBase. Elements added before it stay in the collection.
            foreach (ParameterBase arrayElement in arrayElements)
            {
                ParameterCollection.Add(arrayElement);
            }
        }

        
        #region IArrayType Members

        /// <summary>
        /// Specialization of <see cref="IArrayType.ArrayElements"/>:
        /// the elements must be of type <see cref="ArrayElement"/>.
        /// </summary>
        public IArrayElementCollection ArrayElements
        {
            get 
            {
                // A new collection is built on every read, so adding to or removing from it leaves
                // the array unchanged.
                ArrayElementCollection bdmArrayElementCollection = new ArrayElementCollection();
                ParameterCollection bdmCollection = ParameterCollection;
                for (int i = 0; i < bdmCollection.Count; i++)
                {
                    // Every stored parameter must implement IArrayElement, or this cast throws an
                    // InvalidCastException.
                    bdmArrayElementCollection.Add((IArrayElement)bdmCollection[i]);
                }
                return bdmArrayElementCollection;
            }
        }

        /// <summary>
        /// Indication that this instance is an array type, return always
        /// <see cref="DataType.Array"/>.
        /// </summary>
        public DataType Datatype
        {
            get { return DataType.Array; }
        }

        /// <summary>
        /// Specialization of <see cref="IArrayType.GetElementAt"/>.
        /// </summary>
        public IArrayElement GetElementAt(byte theSubIndex)
        {
            ParameterCollection bLParameterCollection = ParameterCollection;
            // The subindex is used as a position in the collection, not matched against the
            // elements' SubIndex. Valid positions are 0 to Count - 1; an empty array always
            // throws.
            if (theSubIndex >= bLParameterCollection.Count)
            {
                throw new ArgumentOutOfRangeException("theSubIndex");
            }
            return (IArrayElement)bLParameterCollection[theSubIndex];
        }

        /// <summary>
        /// Specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IArrayType.SubIndexAccessSupported"/>, which 
        /// specifies whether the index or the index plus subindex is used for the access.
        /// </summary>
        public bool SubIndexAccessSupported
        {
            // Subindex access is on by default until a caller switches it off.
            get { return _subIndexSupported; }
            set { _subIndexSupported = value; }
        }

        /// <summary>
        /// Specialization of <see cref="IDataItem.Type"/>, which returns that this
        /// IArrayType object itself represents a data type.
        /// </summary>
        IType IDataItem.Type
        {
            // The array is its own type description.
            get { return this; }
        }
        #endregion
    }
}
