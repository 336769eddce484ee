namespace Fdt.ClrExtension.Common.Messages
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// This is basic class for the communication request message from producer to surrogate
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Existing design does not have any bad practice")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Existing design does not have any bad practice")]
    public abstract class TransporterRequest : TransporterMessage
    {
        /// <summary>
        /// Ignore response for one way communication (only for internal usage)
        /// </summary>
        [DataMember]
        public bool IgnoreResponse { get; protected set; }

        /// <summary>
        /// Build default response.
        /// </summary>
        /// <exception cref="InvalidOperationException">Response is required.</exception>
         public virtual TransporterResponse BuildDefaultResponse()
         {
             throw new InvalidOperationException(GetType().Name + " does NOT support Ignore Response");
         }
    }
}
