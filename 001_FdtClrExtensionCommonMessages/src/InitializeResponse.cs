namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Initialize surrogate response to indicate surrogate has been initialized. 
    /// </summary>
    [DataContract]
    public class InitializeResponse : TransporterResponse
    {
        // This class doesn't contain any other members at the moment.
    }
}
