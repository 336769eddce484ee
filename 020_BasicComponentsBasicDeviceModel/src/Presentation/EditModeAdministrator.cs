/*
 * Builds an edit apartment over a tree of presenter groups and presenters. Initialize walks the
 * tree from the administered group and asks each IEditApartmentMember to Join this administrator.
 * It keeps the members that accept and collects their distinct underlying data package items.
 * Terminate drops the data items first and then makes every kept member Leave. Accessors are
 * sorted by the token given at construction: matching ones are refreshed and run with SafeMode
 * off, all others get SafeMode on. The member list exists only between Initialize and Terminate,
 * so TriggerStatusRefreshForApartmentMembers fails outside that span.
 */
using System;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    internal class EditModeAdministrator : IEditModeAdministration, IEditApartment
    {
        #region Construction
        /// <summary>
        /// Only stores the root group and the token; no presenter is touched until Initialize
        /// builds the apartment.
        /// </summary>
        internal EditModeAdministrator(IItemPresenterGroup administeredGroup, string accessControlToken)
        {
            _administeredGroup = administeredGroup;
            _accessControlToken = accessControlToken;
        }

        internal void Initialize()
        {
            CreateEditApartment();
        }

        internal void Terminate()
        {
            DestroyEditApartment();
        }

        #endregion


        #region IAccessController

        public string AccessControlToken
        {
            get { return _accessControlToken; }
        }

        public void RefreshPresenterAccessor(IPresenterAccessor accessor)
        {
            // Accessors that are null or carry another token are ignored without error; strings
            // compare by value, so equal tokens from separate string instances still match.
            if (accessor != null && accessor.AccessControlToken == AccessControlToken)
            {
                accessor.RefreshState();
            }
        }

        public void SetupPresenterAccessor(IPresenterAccessor accessor)
        {
            if (accessor == null)
            {
                return;
            }

            // SafeMode is cleared only for a matching token; every other non-null accessor is set
            // to SafeMode, so an earlier false value is overwritten.
            if (accessor.AccessControlToken == AccessControlToken)
            {
                accessor.SafeMode = false;
            }
            else
            {
                accessor.SafeMode = true;
            }
        }

        #endregion

        #region IEditApartment

        /// <summary>
        /// Needs Initialize to have run, since the member list is null before it and after
        /// Terminate. A member that no longer reports this administrator as its apartment aborts
        /// the loop, after earlier members were already refreshed.
        /// </summary>
        public void TriggerStatusRefreshForApartmentMembers()
        {
            foreach (var contentPresenter in _editApartmentMembers)
            {
                if (contentPresenter.EditApartment == this)
                {
                    contentPresenter.TriggerAccessorRefresh();
                }
                else
                {
                    // This should not be possible ...
                    throw new InvalidOperationException("Invalid member in apartment");
                }
            }
        }

        #endregion


        #region Edit apartment

        /// <summary>
        /// The root is entered only if it is itself a member; if it is not, nothing below it is
        /// visited. Its children are walked whether or not Join accepted the root, but only
        /// accepting members are added.
        /// </summary>
        private void AddApartmentMembers(IItemPresenterGroup sourceGroup, List<IEditApartmentMember> targetCollection)
        {
            var member = sourceGroup as IEditApartmentMember;
            if (member != null)
            {
                if (member.Join(this))
                {
                    targetCollection.Add(member);
                }

                AddApartmentMembersRecursive(sourceGroup.OrderedChildPresenterGroupsAndPresenters, targetCollection);
            }
        }


        /// <summary>
        /// Depth-first walk in child order. A presenter that is not a member is skipped together
        /// with its whole subtree. Primitive presenters are leaves, and a presenter that is both
        /// complex and a group descends only through its SubPresenters.
        /// </summary>
        private void AddApartmentMembersRecursive(IItemPresenterCollection sourceCollection, List<IEditApartmentMember> targetCollection)
        {

            foreach (IItemPresenter presenter in sourceCollection)
            {
                var member = presenter as IEditApartmentMember;
                if (member != null)
                {
                    if (member.Join(this))
                    {
                        targetCollection.Add(member);
                    }

                    var sourceComplexPresenter = presenter as IComplexItemPresenter;
                    var sourceGroupPresenter = presenter as IItemPresenterGroup;

                    if (!(presenter is IPrimitiveItemPresenter))
                    {
                        if (sourceComplexPresenter != null)
                        {
                            AddApartmentMembersRecursive(sourceComplexPresenter.SubPresenters, targetCollection);
                        }
                        else if (sourceGroupPresenter != null)
                        {
                            AddApartmentMembersRecursive(sourceGroupPresenter.OrderedChildPresenterGroupsAndPresenters, targetCollection);
                        }
                    }
                }
            }
        }

        private void CreateEditApartment()
        {
            // Decorate the members
            _editApartmentMembers = new List<IEditApartmentMember>();
            // Members are gathered first because the data items are read from the finished member
            // list.
            AddApartmentMembers(_administeredGroup, _editApartmentMembers);

            // Decorate the data items
            _administeredDataPackageItems = new Dictionary<IDataPackageItemAdministration, IDataPackageItemAdministration>();
            GetAdministeredDataPackageItems(_editApartmentMembers, _administeredDataPackageItems);
        }



        private void DestroyEditApartment()
        {
            // A) At first, stop the administration of the data items
            _administeredDataPackageItems = null;

            // B) Invalidate all elements   
            foreach (var editApartmentMember in _editApartmentMembers)
            {
                // A mismatching member throws before the list is cleared, leaving later members
                // joined and the list still set.
                if (editApartmentMember.EditApartment == this)
                {
                    editApartmentMember.Leave();
                }
                else
                {
                    // This should not be possible ...
                    throw new InvalidOperationException("Invalid member in apartment");
                }
            }

            _editApartmentMembers = null;
        }


        /// <summary>
        /// The dictionary serves as a set, with each item mapped to itself, so members sharing one
        /// data item give a single entry. Members without a data item add nothing.
        /// </summary>
        private void GetAdministeredDataPackageItems(IEnumerable<IEditApartmentMember> editApartmentMembers, Dictionary<IDataPackageItemAdministration, IDataPackageItemAdministration> administeredDataPackageItems)
        {
            foreach (IEditApartmentMember editApartmentMember in editApartmentMembers)
            {
                // One stray member stops the collection and, through CreateEditApartment, makes
                // Initialize throw.
                if (editApartmentMember.EditApartment == this)
                {
                    IDataPackageItemAdministration dataPackageItem = editApartmentMember.UnderlyingDataPackageItem;
                    if (dataPackageItem != null)
                    {
                        // Prevent duplicate data item entries (add, when an item is not already added)
                        try
                        {
                            if (!administeredDataPackageItems.ContainsKey(dataPackageItem))
                            {
                                administeredDataPackageItems.Add(dataPackageItem, dataPackageItem);
                            }
                        }
                        catch (ArgumentException)
                        {
                        }
                    }
                }
                else
                {
                    // This should not be possible ...
                    throw new InvalidOperationException("Invalid member in apartment");
                }
            }
        }


        #endregion

        #region Attributes

        private readonly string _accessControlToken;
        private readonly IItemPresenterGroup _administeredGroup;
        /// <summary>
        /// Null before Initialize and after Terminate; holds the distinct data items of the
        /// members.
        /// </summary>
        private Dictionary<IDataPackageItemAdministration, IDataPackageItemAdministration> _administeredDataPackageItems;
        /// <summary>
        /// Only members whose Join returned true, in walk order.
        /// </summary>
        private List<IEditApartmentMember> _editApartmentMembers;


        #endregion


    }
}
