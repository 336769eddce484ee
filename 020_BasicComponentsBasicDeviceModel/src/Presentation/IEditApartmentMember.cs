using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// The member is joined to at most the one apartment exposed by EditApartment. Join reports
    /// failure with false rather than by throwing, and Leave detaches the member. The underlying
    /// item is the data source that TriggerAccessorRefresh reads again.
    /// </summary>
    [System.CLSCompliant(false)]
    internal interface IEditApartmentMember
    {
        /// <summary>
        /// Gets the edit apartment this object is containd in.
        /// </summary>
        IEditApartment EditApartment { get; }

        /// <summary>
        /// Called by infrastructure to join an edit apartment
        /// </summary>
        /// <param name="editApartment">the edit apartment to join</param>
        /// <returns>true on join success, otherwise false</returns>
        bool Join(IEditApartment editApartment);

        /// <summary>
        /// Called by infrastructure to exit an edit apartment
        /// </summary>
        void Leave();

        /// <summary>
        /// Called by the infrastructure to trigger a refresh procedure for all data associated
        /// to the object passed, e.g. eventually triggered by an SynchronizeAccessRights event; retrieves all
        /// properties again, like name, value, ... and triggers a refresh of the presentation.
        /// </summary>
        void TriggerAccessorRefresh();

        /// <summary>
        /// Access to the underlying data item whose value is filled into a widget
        /// </summary>
        IDataPackageItemAdministration UnderlyingDataPackageItem { get; }
    }
}
