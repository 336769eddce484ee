namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Engineering value = raw value * ScalingFactor + Offset.
    /// </summary>
    public class LinearTransformer : IValueTransformer
    {
        public LinearTransformer()
        {
            ScalingFactor = decimal.One;
            Offset = decimal.Zero;
        }

        public decimal ScalingFactor { get; set; }

        public decimal Offset { get; set; }

        public double ToEngineeringValue(double rawValue)
        {
            return rawValue * (double)ScalingFactor + (double)Offset;
        }

        /// <summary>
        /// A scaling factor of zero maps every engineering value to raw value zero.
        /// </summary>
        public double ToRawValue(double engineeringValue)
        {
            if (ScalingFactor == decimal.Zero)
            {
                return 0;
            }
            return (engineeringValue - (double)Offset) / (double)ScalingFactor;
        }
    }
}
