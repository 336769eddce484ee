using System;
using System.Runtime.Serialization;

using Fdt.Dtm;
using Fdt.Dtm.Functions;

namespace Fdt.ClrExtension
{
    /// <summary>
    /// Data required to load an Object from a <see cref="IClrExtensionManager"/>.
    /// </summary>
    [DataContract]
    public class DtmObjectLoadingInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DtmObjectLoadingInfo"/> class.
        /// </summary>
        public DtmObjectLoadingInfo()
        {
            // Guid.Empty marks "no type requested" until a caller sets it; the same holds for the
            // system tag below. DtmObjectRef and DtmRootPath stay null, so a caller that needs
            // them must fill them in before passing this object to a loader.
            this.DtmTypeId = Guid.Empty;
            // Set explicitly so that a freshly built instance reads the same as one deserialized
            // with this member absent.
            this.DtmSystemTag = Guid.Empty;
        }

        /// <summary>
        /// Gets or sets the ID of the requested DTM implemented type.
        /// </summary>
        /// <remarks>
        /// Defaults to <see cref="Guid.Empty"/>.
        /// </remarks>
        [DataMember]
        public Guid DtmTypeId { get; set; }

        /// <summary>
        /// Gets or sets the Reference to the additional stateful DTM information
        /// required by the Proxy to perform communications.
        /// </summary>
        [DataMember]
        public DynamicClassReference DtmObjectRef { get; set; }

        /// <summary>
        /// Gets or sets the System DTM unique Identifier for the created DTM
        /// object.
        /// </summary>
        [DataMember]
        public Guid DtmSystemTag { get; set; }

        /// <summary>
        /// Gets or sets the fully qualified path of the file providing the DTM
        /// implementation.
        /// </summary>
        [DataMember]
        public string DtmRootPath { get; set; }
    }
}
