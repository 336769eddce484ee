/*
 * Adapts a BasicComponents ParameterBase to the IVariable and ICondition interfaces so that typed
 * variables can delegate to it. Name, description, the dynamic flag and the access right are read
 * from or written to the wrapped parameter. Index and IsExcludedFromDataStorage are kept only in
 * this adapter. Protected is the inverse of the parameter's Active flag.
 */
using System;
using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    internal class Variable : IVariable, ICondition
    {
        private readonly BasicComponents.BasicDeviceModel.Parameter.ParameterBase _parameterBase;

        public Variable(BasicComponents.BasicDeviceModel.Parameter.ParameterBase parameterBase)
        {
            _parameterBase = parameterBase;
        }

        public ISimpleType Condition
        {
            // Yields the wrapped parameter itself when it is an ISimpleType, otherwise null.
            get { return _parameterBase as ISimpleType; }
        }
        
        /// <summary>
        /// Gets or sets the Active property of the _parameterBase.
        /// </summary>
        public bool Protected
        {
            // Protected reads true exactly when Active is false.
            get
            {
                if (_parameterBase.Active)
                    return false;
                else
                    return true;
            }
            set
            {
                if (value)
                {
                    _parameterBase.Active = false;
                }
                else
                {
                    _parameterBase.Active = true;
                }
            }
        }

        public AccessRight AccessRight
        {
            get
            {
                // An AccessRights value outside the three mapped cases reads back as
                // default(AccessRight).
                switch (_parameterBase.AccessRights)
                {
                    case ParameterAccessRights.ReadOnly:
                        return AccessRight.ReadOnly;
                    case ParameterAccessRights.WriteOnly:
                        return AccessRight.WriteOnly;
                    case ParameterAccessRights.ReadWrite:
                        return AccessRight.ReadWrite;
                    default:
                        return default(AccessRight);
                }
            }
            set
            {
                // An AccessRight value outside the three cases leaves the parameter's AccessRights
                // unchanged.
                switch (value)
                {
                    case AccessRight.ReadOnly:
                        _parameterBase.AccessRights = ParameterAccessRights.ReadOnly;
                        break;
                    case AccessRight.ReadWrite:
                        _parameterBase.AccessRights = ParameterAccessRights.ReadWrite;
                        break;
                    case AccessRight.WriteOnly:
                        _parameterBase.AccessRights = ParameterAccessRights.WriteOnly;
                        break;
                }
            }
        }

        public string DescriptionTxt
        {
            get { return _parameterBase.Description; }
        }

        /// <summary>
        /// Id and the IDataItem Type below are implemented explicitly and return null, so this
        /// adapter exposes neither through an IDataItem reference.
        /// </summary>
        string IDataItem.Id
        {
            get { return null; }
        }

        public ushort Index { get; set; }

        public bool IsDynamic
        {
            get { return _parameterBase.ValueChangeableByDevice; }
            // The setter is internal, so only code in this assembly can change
            // ValueChangeableByDevice through the variable.
            internal set { _parameterBase.ValueChangeableByDevice = value; }
        }

        public IsExcludedFromDataStorage IsExcludedFromDataStorage { get; set; }

        public string NameTxt
        {
            get { return _parameterBase.Name; }
        }

        IType IDataItem.Type
        {
            get { return null; }
        }
    }
}
