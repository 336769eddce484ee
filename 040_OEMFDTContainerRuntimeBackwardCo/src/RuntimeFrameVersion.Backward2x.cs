using System;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using OEMFDTContainer.Runtime.BackwardCompatible;
using OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x;
using Fdt;

namespace OEMFDTContainer.Runtime.BackwardCompatible {
    /// <summary>
    /// The version enumeration.
    /// </summary>
    public enum EngineeringDataVersions {

        /// <summary>
        /// Version 2x.
        /// </summary>
        V2X = 200,

        /// <summary>
        /// Version 3.0.0.
        /// </summary>
        V300 = 300,

        /// <summary>
        /// Version 3.1.0.
        /// </summary>
        V310 = 310,

        /// <summary>
        /// Version 3.2.0.
        /// </summary>
        V320 = 320,

        /// <summary>
        /// Version 4.0.0.
        /// </summary>
        V400 = 400
    }
}
