namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// The display format for a bool parameter
    /// </summary>
    public enum BooleanDisplayFormat
    {
        /// <summary>
        /// Numbers (True=0x01, False=0x00) 
        /// </summary>
        Dec,
        /// <summary>
        /// Strings (True="On", False="Off")
        /// </summary>
        Text,
        OnOff,
        UseTextOrIndicatorElement,
        YesNo,
        // Other spellings of the members above.
        BinaryDecimal = Dec,
        TrueFalse = Text
    }
}
