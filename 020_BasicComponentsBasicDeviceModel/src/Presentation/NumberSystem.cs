namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// A enumeration value for the algorithm to convert between raw and display data
    /// </summary>
    public enum NumberSystem
    {
        /// <summary>
        /// Binary number system
        /// </summary>
        Binary,

        /// <summary>
        /// Octal number system
        /// </summary>
        Octal,

        /// <summary>
        /// Decimal number system
        /// </summary>
        Decimal,

        /// <summary>
        /// Decimal number system displayed exponentially
        /// </summary>
        DecimalE5,

        /// <summary>
        /// Decimal number system with 0 digits after decimal point
        /// </summary>
        Decimal0,

        /// <summary>
        /// Decimal number system with 1 digits after decimal point
        /// </summary>
        Decimal1,

        /// <summary>
        /// Decimal number system with 2 digits after decimal point
        /// </summary>
        Decimal2,

        /// <summary>
        /// Decimal number system with 3 digits after decimal point
        /// </summary>
        Decimal3,

        /// <summary>
        /// Decimal number system with 4 digits after decimal point
        /// </summary>
        Decimal4,

        /// <summary>
        /// Decimal number system with 5 digits after decimal point
        /// </summary>
        Decimal5,

        /// <summary>
        /// Decimal number system with 6 digits after decimal point
        /// </summary>
        Decimal6,

        /// <summary>
        /// Decimal number system with 7 digits after decimal point
        /// </summary>
        Decimal7,

        /// <summary>
        /// Decimal number system with 8 digits after decimal point
        /// </summary>
        Decimal8,

        /// <summary>
        /// Decimal number system with 9 digits after decimal point
        /// </summary>
        Decimal9,

        /// <summary>
        /// Hexadecimal number system
        /// </summary>
        Hexadecimal,

        /// <summary>
        /// Custom conversion algorithm
        /// </summary>
        Custom,
        Unknown,
        // Other spellings of the members above.
        Bin = Binary,
        Dec = Decimal,
        Dec0 = Decimal0,
        Dec1 = Decimal1,
        Dec2 = Decimal2,
        Dec3 = Decimal3,
        Dec4 = Decimal4,
        Dec5 = Decimal5,
        Dec6 = Decimal6,
        Dec7 = Decimal7,
        Dec8 = Decimal8,
        Dec9 = Decimal9,
        DecINF = DecimalE5,
        HEXADECIMAL = Hexadecimal,
        Hex = Hexadecimal
    }
}
