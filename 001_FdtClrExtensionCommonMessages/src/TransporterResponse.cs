namespace Fdt.ClrExtension.Common.Messages
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// This is the basic class for the communication response message from surrogate to producer
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "SerializableObject doesn't need special features")]
    public abstract class TransporterResponse : TransporterMessage 
    {
    }
}
