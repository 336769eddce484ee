using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// An integer variable.
    /// </summary>
    public class UIntegerVariable : UIntegerType, IVariable
    {
        /// <summary>
        /// All variable members except Index, IsExcludedFromDataStorage and Protected are read from
        /// and written to this instance itself, because the Variable is built over it.
        /// </summary>
        private readonly Variable _variable;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIntegerVariable"/> class.
        /// </summary>
        public UIntegerVariable()
        {
            // Passing this makes the shared Variable read and write name, description, access
            // rights and dynamic flag on this parameter, so both views always agree.
            _variable = new Variable(this);

            // Set after the Variable is built; write accesses then use Value rather than leaving
            // the parameter without a default.
            HasDefaultValue = true; // indicates that Value shall be used for write accesses
        }

        /// <summary>
        /// Gets or sets the access right of the variable.
        /// </summary>
        public AccessRight AccessRight
        {
            get { return _variable.AccessRight; }
            set { _variable.AccessRight = value; }
        }

        /// <summary>
        /// Gets the proper text of the description of the variable, depending on the selected UI
        /// language. The text can vary between multiple languages. If there is no translation for
        /// the selected UI language, a translation for the main UI language is delivered.
        /// </summary>
        public string DescriptionTxt
        {
            get { return _variable.DescriptionTxt; }
        }

        /// <summary>
        /// Index of Variable in ISDU.
        /// </summary>
        /// <remarks>
        /// XSD type: UInt16
        /// </remarks>
        public ushort Index
        {
            // Index is held only by the Variable and not by the parameter base, so it is kept
            // apart from the parameter's own state.
            get { return _variable.Index; }
            set { _variable.Index = value; }
        }

        /// <summary>
        /// value changeable by device
        /// </summary>
        /// <remarks>
        /// XSD type: boolean
        /// </remarks>
        public bool IsDynamic
        {
            get { return _variable.IsDynamic; }
            set { _variable.IsDynamic = value; }
        }

        /// <summary>
        /// Gets or sets the is excluded from data storage.
        /// </summary>
        /// <value>The is excluded from data storage.</value>
        public IsExcludedFromDataStorage IsExcludedFromDataStorage
        {
            // Like Index, this value is held only in the Variable, not in the parameter base.
            get { return _variable.IsExcludedFromDataStorage; }
            set { _variable.IsExcludedFromDataStorage = value; }
        }

        /// <summary>
        /// Gets the proper text of the name of the variable, depending on the selected UI
        /// language. The text can vary between multiple languages. If there is no translation for
        /// the selected UI language, a translation for the main UI language is delivered.
        /// </summary>
        public string NameTxt
        {
            get { return _variable.NameTxt; }
        }
    }
}
