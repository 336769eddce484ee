namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Allows the attached user interface to customize the identification area.
    /// </summary>
    /// <remarks>Methods of this interface may be called by the user interface.</remarks>
    public interface IIdentificationAreaCustomization
    {
        /// <summary>
        /// Gets or sets a boolean value indicating if animation effect is used.
        /// </summary>
        bool OfferAnimationEffect { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating if identification info is offered or not.
        /// </summary>
        bool Visible { get; set; }
    }
}
