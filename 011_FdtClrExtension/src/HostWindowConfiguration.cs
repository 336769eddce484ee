using System;
using System.Runtime.Serialization;

using Fdt.Dtm.Functions;

namespace Fdt.ClrExtension
{
    /// <summary>
    /// Configuration containing information to open and associate a new HostWindow.
    /// </summary>
    [DataContract]
    public class HostWindowConfiguration
    {
        /// <summary>
        /// Gets or sets the id of the HostWindow.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string SystemGuiLabel { get; set; }

        /// <summary>
        /// Gets or sets the function describing the HostWindow.
        /// </summary>
        [DataMember(IsRequired = true)]
        public UiFunction UiFunction { get; set; }

        /// <summary>
        /// Gets or sets the systemtag to which the HostWindow belongs.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid DtmSystemTag { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the window is to be opened modal.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsModal { get; set; }
    }
}
