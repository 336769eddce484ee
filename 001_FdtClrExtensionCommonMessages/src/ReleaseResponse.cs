namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Result of release request
    /// </summary>
    [DataContract]
    public class ReleaseResponse : TransporterResponse
    {
        // This class doesn't contain any other members at the moment.
    }
}
