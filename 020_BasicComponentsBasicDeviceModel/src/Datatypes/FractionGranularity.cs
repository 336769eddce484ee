namespace BasicComponents.BasicDeviceModel.Datatypes
{
    /// <summary>
    /// specifies up to which digit fractions of seconds should be taken into account.
    /// </summary>
    public enum FractionGranularity
    {
        /// <summary>
        /// take no fraction of second into account
        /// </summary>
        None = 0,

        /// <summary>
        /// take fraction down to nanoseconds into account
        /// </summary>
        Nanosecond = 1,

        /// <summary>
        /// take fraction down to 10 nanoseconds into account
        /// </summary>
        TenNanoseconds = 10,

        /// <summary>
        /// take fraction down to 100 nanoseconds into account
        /// </summary>
        HundredNanoseconds = 100,

        /// <summary>
        /// take fraction down to microseconds into account
        /// </summary>
        Microseconds = 1000,

        /// <summary>
        /// take fraction down to 10 microseconds into account
        /// </summary>
        TenMicroseconds = 10000,

        /// <summary>
        /// take fraction down to 100 microseconds into account
        /// </summary>
        HundredMicroseconds = 100000,

        /// <summary>
        /// take fraction down to milliseconds into account
        /// </summary>
        Millisecond = 1000000,

        /// <summary>
        /// take fraction down to 10 milliseconds into account
        /// </summary>
        TenMilliseconds = 10000000,

        /// <summary>
        /// take fraction down to 100 milliseconds into account
        /// </summary>
        HundredMilliseconds = 100000000
    }
}
