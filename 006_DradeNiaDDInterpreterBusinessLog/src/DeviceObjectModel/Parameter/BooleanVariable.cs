using System;
using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Specialized <see cref="BooleanType"/>, which is also a <see cref="IVariable"/>.
    /// </summary>
    public class BooleanVariable: BooleanType, IVariable
    {
        #region Member

        /// <summary>
        /// Specialized <see cref="Variable"/> instance.
        /// </summary>
        private readonly Variable _variable;
        #endregion

        /// <summary>
        /// The helper receives this instance, so index, access right and the name texts refer to
        /// this parameter.
        /// </summary>
        public BooleanVariable()
        {
            // The field is readonly, so the helper is never replaced.
            _variable = new Variable(this);

            // A boolean variable always reports a default value; without this line the inherited
            // flag would apply.
            HasDefaultValue = true;
        }

        #region IVariable Members

        /// <summary>
        /// Not nullable specialization of <see cref="IVariable.AccessRight"/>.
        /// </summary>
        public AccessRight AccessRight
        {
            // The access right is stored only in the helper.
            get { return _variable.AccessRight; }
            set { _variable.AccessRight = value; }
        }

        /// <summary>
        /// Readonly specialization of <see cref="IVariable.DescriptionTxt"/>.
        /// </summary>
        public string DescriptionTxt
        {
            // Read-only: the description text comes from the helper.
            get { return _variable.DescriptionTxt; }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="IVariable.Index"/>.
        /// </summary>
        public ushort Index
        {
            // The index is stored in the helper, not in the parameter.
            get { return _variable.Index; }
            set { _variable.Index = value; }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="IVariable.IsDynamic"/>.
        /// </summary>
        public bool IsDynamic
        {
            // The dynamic flag is stored in the helper.
            get { return _variable.IsDynamic; }
            set { _variable.IsDynamic = value; }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="IVariable.IsExcludedFromDataStorage"/>.
        /// </summary>
        public IsExcludedFromDataStorage IsExcludedFromDataStorage
        {
            // The data storage exclusion is stored in the helper.
            get { return _variable.IsExcludedFromDataStorage; }
            set { _variable.IsExcludedFromDataStorage = value; }
        }

        /// <summary>
        /// Readonly specialization of <see cref="IVariable.NameTxt"/>.
        /// </summary>
        public string NameTxt
        {
            // Read-only: the name text comes from the helper.
            get { return _variable.NameTxt; }

        }
        #endregion
    }
}
