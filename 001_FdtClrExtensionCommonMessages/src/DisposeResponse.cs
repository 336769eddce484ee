namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This message is only for internal usage
    /// </summary>
    [DataContract]
    public class DisposeResponse : TransporterResponse
    {
        // This class doesn't contain any other members at the moment.
    }
}
