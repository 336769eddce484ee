using System;
using System.Runtime.Serialization;

namespace Fdt.ClrExtension
{
    /// <summary>
    /// Reference identifying a host window handle.
    /// </summary>
    [DataContract]
    public class HostWindowReference : FdtDatatype<HostWindowReference>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HostWindowReference"/> class.
        /// </summary>
        public HostWindowReference()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HostWindowReference"/> class.
        /// </summary>
        /// <param name="reference">The unique reference to the window handle.</param>
        public HostWindowReference(Guid reference)
            : this()
        {
            // Chained to the parameterless constructor so any setup added there also runs here.
            // The Guid is stored as given, and Guid.Empty is not rejected.
            this.Reference = reference;
        }

        /// <summary>
        /// Gets or sets the reference, describing the window handle.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Reference { get; set; }
    }
}
