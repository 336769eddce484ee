namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Result of change culture request
    /// </summary>
    [DataContract]
    public class ChangeCultureResponse : TransporterResponse
    {
        // This class doesn't contain any other members at the moment.
    }
}
