using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Base class of the integer presenters: the input pattern per number system and the bit-length
    /// checks and postfixes of binary ("0000 0101 b") and hexadecimal ("05 h") texts.
    /// </summary>
    public abstract class IntegerPresenter : NumericPresenter
    {
        private const string BinPostfix = " b";
        private const string HexPostfix = " h";
        private const string Rest = @"(([ ][\w\W]*)?)$";

        private readonly IntegerParameter _integerParameter;

        protected IntegerPresenter(NumericParameter parameter)
            : base(parameter)
        {
            _integerParameter = parameter as IntegerParameter;
        }

        public static string DecimalSeparator
        {
            get { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }

        /// <summary>
        /// The "value" group holds the number without postfix or unit. Values shown through a value
        /// transformer or with decimal places are floating point texts.
        /// </summary>
        public override string GetInputValidationRegExp
        {
            get
            {
                switch (NumberSystem)
                {
                    case NumberSystem.Binary:
                        return @"^(?<value>[01]+([ ][01]+)*)" + Rest;
                    case NumberSystem.Hexadecimal:
                        return @"^(?<value>[0-9a-fA-F]+)" + Rest;
                }
                if (HasValueTransformer() || NumberSystemHelper.IsDecimalWithPrecision(NumberSystem))
                {
                    return @"^(?<value>[+-]?\d+(\" + DecimalSeparator + @"\d+)?([eE][+-]?\d+)?)" + Rest;
                }
                return @"^(?<value>[+-]?\d+)" + Rest;
            }
        }

        protected int CalculateBitLength()
        {
            return _integerParameter != null ? _integerParameter.BitLength : 64;
        }

        /// <summary>
        /// Throws when the binary digits (spaces removed) are more than the bit length.
        /// </summary>
        protected void VerifyBinaryBitLength(string binaryString)
        {
            if (binaryString.Length > CalculateBitLength())
            {
                throw new ArgumentOutOfRangeException("binaryString", binaryString, Resources.InvalidBitlengthSpecified);
            }
        }

        /// <summary>
        /// Throws when the hexadecimal digits, leading zeros left out, need more places than the
        /// bit length gives.
        /// </summary>
        protected void VerifyHexadecimalBitlength(string hexString)
        {
            int places = (CalculateBitLength() + 3) / 4;
            if (hexString.TrimStart('0').Length > places)
            {
                throw new ArgumentOutOfRangeException("hexString", hexString, Resources.InvalidBitlengthSpecified);
            }
        }

        protected string FillBinaryStringWithZeroUpToBitLength(string binaryString)
        {
            return binaryString.PadLeft(CalculateBitLength(), '0');
        }

        protected static string AppendBinPostfix(string value)
        {
            return value + BinPostfix;
        }

        protected static string AppendHexPostfix(string value)
        {
            return value + HexPostfix;
        }
    }
}
