using System;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// The administration interface of the EditApartment service.
    /// </summary>
    /// <remarks>
    /// Instances of this interface are used by the infrastructure to accomplish the EditApartment concept (see "presentable objects in edit mode concept")
    /// for joining/leaving edit apartment members. On starting/stopping edit mode representations of instances of the presentable
    /// objects interfaces (e.g. IPrimitiveParameter, IParameterGroup, ...) are instantiated. Every representation gets the current edit apartment as a parameter
    /// to communicate with others.
    /// </remarks>
    [CLSCompliant(false)]
    internal interface IEditApartment
    {
        /// <summary>
        /// Gets a token which is used to identify access rights of widgets
        /// </summary>
        string AccessControlToken { get; }

        /// <summary>
        /// Called by the infrastructure to configure presenter accessor updaters running in the edit apartment;
        /// this is executed if the intra-apartment conditions change (e.g. any object joins/leaves).
        /// </summary>
        /// <param name="accessor">the accessor data or null if it should be ignored</param>
        void RefreshPresenterAccessor(IPresenterAccessor accessor);

        /// <summary>
        /// Called by the infrastructure to re-configure presenter accessor updaters running in the edit apartment;
        /// this is executed if the inter-apartment conditions change (e.g. selection of a new device model instance)
        /// </summary>
        /// <param name="accessor">the accessor data or null if it should be ignored</param>
        void SetupPresenterAccessor(IPresenterAccessor accessor);
    }
}
