namespace OEMFDTContainer.Runtime
{
    /// <summary>
    /// Implemented by frames that support FDT 3. It gives access to the FDT 3 factory.
    /// </summary>
    public interface IRuntimeFrameFdt3
    {
        /// <summary>
        /// Reference to the FDT 3 RuntimeFactory
        /// </summary>
        IRuntimeFactoryFdt3 RuntimeFactoryFdt3 { get; }
    }
}
