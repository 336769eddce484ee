namespace OEMFDTContainer.Runtime
{
    using System;

    /// <summary>
    /// Well-known semantic identifiers, given as application domain plus semantic id.
    /// </summary>
    public static class Fdt3Semantics
    {
        /// <summary>
        /// Get the semantic info for the device address properyt name.
        /// </summary>
        public static Fdt.SemanticInfo SlaveAddress { get { 
                // Each getter returns a new instance on every call, so compare results with
                // Matching and not by reference.
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.communication", "SlaveAddress"); 
                } }
        /// <summary>
        /// Get the semantic info for the the bus address property name.
        /// </summary>
        public static Fdt.SemanticInfo BusAddress { get { 
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.communication", "BusAddress"); 
                } }        
        /// <summary>
        /// Get the semantic info for the bus master configuration part.
        /// </summary>
        public static Fdt.SemanticInfo BusMasterConfigurationPart { get { 
                // The communication semantics use the ".communication" domain, and the description
                // and image semantics below use ".descriptions".
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.communication", "BusMasterConfigurationPart");
                } }
        /// <summary>
        /// Gets the product manufacturer semantic.
        /// </summary>
        public static Fdt.SemanticInfo ProductManufacturer { get { 
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "ProductManufacturer"); 
                } }
        /// <summary>
        ///  Gets the conceptual image semantic.
        /// </summary>        
        public static Fdt.SemanticInfo ConceptualImage { get { 
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "ConceptualImage"); 
                } }
        /// <summary>
        ///  Gets the photo realistic image semantic.
        /// </summary>        
        public static Fdt.SemanticInfo PhotoRealisticImage { get { 
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "PhotoRealisticImage"); 
                } }
         /// <summary>
        ///  Gets the E-Class reference data semantic.
        /// </summary>        
        public static Fdt.SemanticInfo EClass { get { 
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "EClass"); 
                } }
        /// <summary>
        ///  Gets the ETIM reference data semantic.
        /// </summary>        
        public static Fdt.SemanticInfo Etim { get { 
                // The semantic id string is "ETIM" in upper case, even though the property is
                // named Etim. Matching ignores case, so either form compares equal.
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "ETIM"); 
                } }
        /// <summary>
        ///  Gets the BMECat reference data semantic.
        /// </summary>        
        public static Fdt.SemanticInfo BmeCat { get { 
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "BMECat"); 
                } }
        /// <summary>
        ///  Gets the ProList reference data semantic.
        /// </summary>        
        public static Fdt.SemanticInfo ProList { get { 
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "ProList"); 
                } }
        /// <summary>
        ///  Gets the description file semantic.
        /// </summary>        
        public static Fdt.SemanticInfo DescriptionFile { get { 
                // The three file semantics carry a "DTM" prefix and a "File" suffix, unlike their
                // property names. NetworkConfigurationManual has neither.
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "DTMDescriptionDataFile"); 
                } }
        /// <summary>
        ///  Gets the user manual file semantic.
        /// </summary>        
        public static Fdt.SemanticInfo UserManual { get { 
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "DTMUserManualFile"); 
                } }
        /// <summary>
        ///  Gets the installation manual file semantic.
        /// </summary>        
        public static Fdt.SemanticInfo InstallationManual { get { 
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "DTMInstallationManualFile"); 
                } }        
        /// <summary>
        ///  Gets the network configuration manual semantic.
        /// </summary>        
        public static Fdt.SemanticInfo NetworkConfigurationManual { get { 
                return new Fdt.SemanticInfo("org.fdtgroup.frames.fdt.descriptions", "NetworkConfigurationManual"); 
                } }        

        /// <summary>
        /// Performs a semantic id and id match for the specified SemanticInfo and 
        /// compares all semantic information.
        /// </summary>
        /// <param name="a">The SemanticInfo a.</param>
        /// <param name="b">The SemanticInfo b.</param>
        public static bool Matching(this Fdt.SemanticInfo a, Fdt.SemanticInfo b){
            // A null on either side counts as no match, so two nulls also give false and no
            // exception is thrown.
            if (a == null || b == null){
                return false;
            }
            // Only ApplicationDomain and SemanticId are compared, both ignoring case with the
            // invariant culture. For example, ("org.fdtgroup.frames.fdt.descriptions", "etim")
            // matches Etim. Any other members of SemanticInfo are ignored.
            return String.Equals(a.ApplicationDomain, b.ApplicationDomain, StringComparison.InvariantCultureIgnoreCase) && String.Equals(a.SemanticId, b.SemanticId, StringComparison.InvariantCultureIgnoreCase);
        }

    }
}
