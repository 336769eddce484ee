namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// One selectable value: the text that can be entered again, and the text that is shown.
    /// </summary>
    public class DiscreteValue : IDiscreteValue
    {
        public DiscreteValue(string engineeringValue, string displayValue)
        {
            EngineeringValue = engineeringValue;
            DisplayValue = displayValue;
        }

        public string DisplayValue { get; private set; }

        public string EngineeringValue { get; private set; }
    }
}
