using System;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
  /// <summary>
  /// Default implementation for a presenter group.
  /// </summary>
  public class ItemPresenterGroup : IItemPresenterGroup, IItemPresenter, IEditApartmentMember
  {
    /// <summary>
    /// Occurs if the state of the presenter changed.
    /// </summary>
    public event EventHandler StateChanged;

    public ItemPresenterGroup(IDeviceModelInfrastructure infrastructure)
    : this(infrastructure, true)
    {
    }

    public ItemPresenterGroup(IDeviceModelInfrastructure infrastructure, bool registerEvents)
    {
      _infrastructure = infrastructure;
      ChildPresenterGroupsInternal = new ItemPresenterGroupCollection();
      if (registerEvents)
      {
        this.ChildPresenterGroupsInternal.ValueAdded += OnChildPresenterGroupAdded;
      }
      this.PresentersInternal = new ItemPresenterCollection();
      if (registerEvents)
      {
        this.PresentersInternal.ValueAdded += OnPresenterAdded;
      }
      this.OrderedChildPresenterGroupsAndPresentersInternal = new ItemPresenterCollection();
      this.NameKey = string.Empty;
    }

    /// <summary>
    /// The key of the name of the group.
    /// </summary>
    public string NameKey
    {
      get;
      set;
    }

    #region IEditApartmentMember Interface implementation

    IEditApartment IEditApartmentMember.EditApartment
    {
      get
      {
        return null;
      }
    }

    bool IEditApartmentMember.Join(IEditApartment editApartment)
    {
      return false;
    }

    void IEditApartmentMember.Leave()
    {
    }

    void IEditApartmentMember.TriggerAccessorRefresh()
    {
    }

    public IDataPackageItemAdministration UnderlyingDataPackageItem
    {
      get
      {
        return null;
      }
    }
    #endregion

    #region IItemPresenter Interface implementation

    public ItemAccessRights AccessRights
    {
      get
      {
        return ItemAccessRights.ReadOnly;
      }
    }

    public string GetAdditionalInfo(string infoId)
    {
      throw new NotImplementedException();
    }

    public string GetHelpText(HelpScope helpScope)
    {
      throw new NotImplementedException();
    }

    public string Id
    {
      get;
      set;
    }

    public bool IsAccessLocked
    {
      get
      {
        return false;
      }
    }

    public string Name
    {
      get
      {
        return _infrastructure.LanguageService.GetText(NameKey);
      }
    }

    public void RegisterAccessor(IPresenterAccessor accessor)
    {
      throw new NotImplementedException();
    }

    public void RegisterPresenterNotificationListener(IPresenterNotificationListener listener)
    {
      _notificationListeners.Add(listener, listener);
    }

    /// <summary>
    /// The group state is Inactive whenever the group itself was switched off, regardless of its
    /// children.
    /// </summary>
    public ItemState State
    {
      get
      {
        if (ExplicitState == ItemState.Inactive)
        {
          return this.ExplicitState;
        }
        else
        {
          bool test1 = false;
          bool test2 = false;
          bool test3 = false;
          bool test4 = false;
          bool finalTest1 = true;
          bool finalTest2 = true;
          bool finalTest3 = true;

          // Aggregates the child states: any error, communication or execution flag wins in the
          // order checked below; otherwise the finalTest flags remain true only if every child
          // shared one state. For example, children ActiveUnchanged and ActiveNoValueAvailable clear finalTest2
          // and finalTest3 and fall through to ActiveUnchanged.
          foreach (IItemPresenter curPresenter in this.OrderedChildPresenterGroupsAndPresentersInternal)
          {
            ItemState itemState = curPresenter.State;

            switch (itemState)
            {
              case ItemState.ActiveNoValueAvailable:
                finalTest1 = finalTest2 = false;
                break;
              case ItemState.ActiveUnchanged:
              case ItemState.ActiveDifferentFromDevice:
              case ItemState.ActiveDynamic:
                finalTest1 = finalTest3 = false;
                break;
              case ItemState.ActiveChanged:
                test1 = true;
                finalTest1 = finalTest3 = finalTest2 = false;
                break;
              case ItemState.ActiveInvalid:
                test2 = true;
                finalTest1 = finalTest3 = finalTest2 = false;
                break;
              case ItemState.Inactive:
                finalTest2 = finalTest3 = false;
                break;
              case ItemState.CommunicationRunning:
                test3 = true;
                finalTest1 = finalTest2 = finalTest3 = false;
                break;
              case ItemState.LossOfConnection:
                test4 = true;
                finalTest1 = finalTest3 = false;
                break;
              // Any ItemState value not listed here makes the whole group state throw.
              default:
                throw new ArgumentException("itemState");
            }
          }

          // Priority order: ActiveInvalid, then CommunicationRunning, ActiveChanged,
          // LossOfConnection. A single child in one of these states decides the group state.
          if (test2)
          {
            return ItemState.ActiveInvalid;
          }
          if (test3)
          {
            return ItemState.CommunicationRunning;
          }
          if (test1)
          {
            return ItemState.ActiveChanged;
          }
          if (test4)
          {
            return ItemState.LossOfConnection;
          }
          // finalTest2 stays true only if every child is ActiveUnchanged or LossOfConnection. No flags
          // have been set at this point, so every child is ActiveUnchanged.
          if (finalTest2)
          {
            return ItemState.ActiveUnchanged;
          }
          if (finalTest3)
          {
            return ItemState.ActiveNoValueAvailable;
          }
          // finalTest1 stays true only if every child is Inactive. An empty group keeps all three
          // flags true and returns ActiveUnchanged at finalTest2 first.
          if (finalTest1)
          {
            return ItemState.Inactive;
          }
          return ItemState.ActiveUnchanged;
        }
      }
    }

    public void UnregisterAccessor(IPresenterAccessor accessor)
    {
      throw new NotImplementedException();
    }

    public void UnregisterPresenterNotificationListener(IPresenterNotificationListener listener)
    {
      this._notificationListeners.Remove(listener);
    }

    public bool IsWritableItemWithInvalidState
    {
      get
      {
        // True as soon as any direct child or child group reports it; the children's own
        // implementations decide how deep the check goes.
        bool retVal = false;

        foreach (IItemPresenter curPresenter in this.OrderedChildPresenterGroupsAndPresentersInternal)
        {
          if (curPresenter.IsWritableItemWithInvalidState)
          {
            retVal = true;
            break;
          }
        }
        return retVal;
      }
    }

    public bool IsItemWithValueDifferentFromDevice
    {
      get
      {
        var retVal = false;
        
        foreach (IItemPresenter presenter in OrderedChildPresenterGroupsAndPresentersInternal)
        {
          if (presenter.IsItemWithValueDifferentFromDevice)
          {
            retVal = true;
            break;
          }
        }

        return retVal;
      }
    }
    #endregion

    #region IItemPresenterGroup Interface implementation

    /// <summary>
    /// Returns true if the group is active.
    /// </summary>
    public bool Active
    {
      get
      {
        return (this.State != ItemState.Inactive);
      }
      set
      {
        // Dummy implementation
        this.ExplicitState = (value ? ItemState.ActiveUnchanged : ItemState.Inactive);
        // The state is recomputed after the change, so listeners receive the aggregated state and
        // not the value just set.
        SignalStatusChanged(this.State);
      }
    }

    /// <summary>
    /// Returns the collection of child groups.
    /// </summary>
    public IItemPresenterGroupCollection ChildPresenterGroups
    {
      get
      {
        return this.ChildPresenterGroupsInternal;
      }
    }

    /// <summary>
    /// Searches the ordered collection, which is the one the aggregated state also uses, and not
    /// Presenters or ChildPresenterGroups.
    /// </summary>
    public bool HasItemsWithCyclicReadRecommendation()
    {
      return HasItemsWithCyclicReadRecommendationRecursive(OrderedChildPresenterGroupsAndPresenters);
    }

    /// <summary>
    /// Returns the collection of all child groups and items.
    /// </summary>
    public IItemPresenterCollection OrderedChildPresenterGroupsAndPresenters
    {
      get
      {
        return this.OrderedChildPresenterGroupsAndPresentersInternal;
      }
    }

    /// <summary>
    /// The parent group.
    /// </summary>
    public IItemPresenterGroup ParentPresenterGroup
    {
      get
      {
        throw new NotImplementedException();
      }
    }

    /// <summary>
    /// Returns the collection of child items.
    /// </summary>
    public IItemPresenterCollection Presenters
    {
      get
      {
        return this.PresentersInternal;
      }
    }
    #endregion

    #region Protected Members

    /// <summary>
    /// The collection of child groups.
    /// </summary>
    protected ItemPresenterGroupCollection ChildPresenterGroupsInternal
    {
      get;
      private set;
    }

    /// <summary>
    /// Creates the administrator only once. Later calls return the existing instance and ignore a
    /// different token.
    /// </summary>
    protected IEditModeAdministration CreateEditModeAdministrator(string accessControlToken)
    {
      if (_editModeAdministrator == null)
      {
        _editModeAdministrator = new EditModeAdministrator(this, accessControlToken);
        _editModeAdministrator.Initialize();
      }
      return _editModeAdministrator;
    }

    /// <summary>
    /// Terminate runs before the field is cleared, so a later Create builds a new, initialized
    /// administrator.
    /// </summary>
    protected void DestroyEditModeAdministrator()
    {
      if (_editModeAdministrator != null)
      {
        _editModeAdministrator.Terminate();
        _editModeAdministrator = null;
      }
    }

    /// <summary>
    /// The collection of the child groups and items.
    /// </summary>
    protected ItemPresenterCollection OrderedChildPresenterGroupsAndPresentersInternal
    {
      get;
      private set;
    }

    /// <summary>
    /// The collection of the child items.
    /// </summary>
    protected ItemPresenterCollection PresentersInternal
    {
      get;
      private set;
    }

    /// <summary>
    /// Publishes the specified access rights to the editors of the current group and all the psarameters contained in.
    /// </summary>
    protected void PublishAccessRights(ItemAccessRights accessRights)
    {
      PublishAccessRights(accessRights, this);
    }

    /// <summary>
    /// Publishes the specified access rights to the editors of the provided group and all the psarameters contained in.
    /// </summary>
    protected void PublishAccessRights(ItemAccessRights accessRights, ItemPresenterGroup group)
    {
      if (group == null)
      {
        throw new ArgumentNullException("group");
      }
      // Only the ordered collection is walked, so items added only to Presenters or
      // ChildPresenterGroups receive no access rights.
      PublishAccessRightsRecursive(group.OrderedChildPresenterGroupsAndPresenters, accessRights);
    }
    #endregion

    #region Private Members

    private EditModeAdministrator _editModeAdministrator;

    private ItemState _explicitState = ItemState.ActiveUnchanged;

    private readonly IDeviceModelInfrastructure _infrastructure;

    private readonly System.Collections.Generic.IDictionary<IPresenterNotificationListener, IPresenterNotificationListener> _notificationListeners =
      new System.Collections.Generic.Dictionary<IPresenterNotificationListener, IPresenterNotificationListener>();

    private ItemState ExplicitState
    {
      get
      {
        return _explicitState;
      }
      set
      {
        _explicitState = value;
      }
    }

    private bool HasItemsWithCyclicReadRecommendationRecursive(IItemPresenterCollection itemPresenterCollection)
    {
      foreach (var presenter in itemPresenterCollection)
      {
        var complexPresenter = presenter as IComplexItemPresenter;
        var groupPresenter = presenter as IItemPresenterGroup;

        // A primitive presenter that is not an IParameterAccessor is skipped and never counts as
        // recommending a cyclic read.
        if (presenter is IPrimitiveItemPresenter)
        {
          var parameterAccessor = presenter as IParameterAccessor;

          if (parameterAccessor == null || !parameterAccessor.Parameter.IsCyclicReadRecommended)
          {
            continue;
          }
          
          return true;
        }

        if (complexPresenter != null)
        {
          if (!HasItemsWithCyclicReadRecommendationRecursive(complexPresenter.SubPresenters))
          {
            continue;
          }

          return true;
        }

        if (groupPresenter != null && HasItemsWithCyclicReadRecommendationRecursive(groupPresenter.OrderedChildPresenterGroupsAndPresenters))
        {
          return true;
        }
      }

      return false;
    }

    private void OnChildGroupStateChanged(object sender, EventArgs e)
    {
      SignalStatusChanged(this.State);
    }

    /// <summary>
    /// Only ItemPresenterGroup senders are hooked. Groups of other types added here do not cause
    /// this group to re-signal its state.
    /// </summary>
    private void OnChildPresenterGroupAdded(object sender, EventArgs e)
    {
      ItemPresenterGroup childPresenter = (sender as ItemPresenterGroup);
      if (childPresenter != null)
      {
        childPresenter.StateChanged += OnChildGroupStateChanged;
      }
    }

    /// <summary>
    /// Only PresenterBase senders are hooked for state changes.
    /// </summary>
    private void OnPresenterAdded(object sender, EventArgs e)
    {
      PresenterBase presenter = (sender as PresenterBase);
      if (presenter != null)
      {
        presenter.StateChanged += OnPresenterStateChanged;
      }
    }

    private void OnPresenterStateChanged(object sender, EventArgs e)
    {
      SignalStatusChanged(this.State);
    }

    private void PublishAccessRightsRecursive(IItemPresenterCollection itemPresenterCollection, ItemAccessRights accessRights)
    {
      foreach (IItemPresenter curItem in itemPresenterCollection)
      {
        // Dereference curItem into a complex item presenter which refers to a node or
        // each curItem directly into a group presenter
        IComplexItemPresenter complexPresenter = curItem as IComplexItemPresenter;
        IItemPresenterGroup groupPresenter = curItem as IItemPresenterGroup;

        // Test for general presenter
        if (curItem is IPrimitiveItemPresenter)
        {
          // Cast to PresenterBase, since the access rights have to be set up
          PresenterBase presenter = (curItem as PresenterBase);

          // Check if presenter is available
          if (presenter == null)
          {
            continue;
          }
          // Test for read/write
          switch (((IParameterAccessor)presenter).Parameter.AccessRights)
          {
            case ParameterAccessRights.ReadOnly:
              {
                if (accessRights == ItemAccessRights.ReadOnly)
                {
                  presenter.AccessRights = accessRights;
                }
                break;
              }
            case ParameterAccessRights.ReadWrite:
              {
                presenter.AccessRights = accessRights;
                break;
              }
            case ParameterAccessRights.WriteOnly:
              {
                if (accessRights == ItemAccessRights.WriteOnly)
                {
                  presenter.AccessRights = accessRights;
                }
                break;
              }
          }
        }
        else if (complexPresenter != null)
        {
          PublishAccessRightsRecursive(complexPresenter.SubPresenters, accessRights);
        }
        else if (groupPresenter != null)
        {
          PublishAccessRightsRecursive(groupPresenter.OrderedChildPresenterGroupsAndPresenters, accessRights);
        }
      }
    }

    private void SignalStatusChanged(ItemState newState)
    {
      try
      {
        if (StateChanged != null)
        {
          ItemStateChangedEventArgs eventArgs = new ItemStateChangedEventArgs(newState);
          StateChanged.Invoke(this, eventArgs);
        }
        foreach (IPresenterNotificationListener curListener in this._notificationListeners.Values)
        {
          // Listeners are kept in a dictionary keyed by the listener itself, so registering the
          // same listener twice throws.
          curListener.OnItemStateChanged(newState, null);
        }
      }
      catch (Exception exception)
      {
        _infrastructure.LoggingService.LogException(exception, GetType().FullName);
      }
    }

    #endregion
  }
}
