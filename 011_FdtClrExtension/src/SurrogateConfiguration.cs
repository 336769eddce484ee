using System.Runtime.Serialization;

using OEMFDTContainer.DtmRuntime;

namespace Fdt.ClrExtension
{
    /// <summary>
    /// Configuration parameters for an instance of a FDT RuntimeFrame Surrogate.
    /// </summary>
    [DataContract]
    public class SurrogateConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SurrogateConfiguration"/> class.
        /// </summary>
        public SurrogateConfiguration()
        {
            // Forced termination is the default for a plain new instance. DataContract
            // deserialization does not run this constructor, so a payload that omits ForceShutdown
            // yields false instead.
            this.ForceShutdown = true;
        }

        /// <summary>
        /// Gets or sets the configuration data used to establish communications
        /// with the interaction manager.
        /// </summary>
        [DataMember]
        public string InteractionManagerConfiguration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the RuntimeFrame Surrogate
        /// process should be forcibly terminated.
        /// </summary>
        /// <remarks>
        /// Defaults to <see langword="true"/>.
        /// </remarks>
        [DataMember]
        public bool ForceShutdown { get; set; }

        /// <summary>
        /// Gets or sets a reference to the <see cref="IChildProcessManager"/>.
        /// </summary>
        /// <remarks>
        /// This property is not serialized.
        /// </remarks>
        public IChildProcessManager ChildProcessManager { get; set; }
    }
}
