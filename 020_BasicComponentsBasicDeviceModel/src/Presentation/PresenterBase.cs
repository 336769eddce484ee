/*
 * Adapts one ParameterBase to the presenter interfaces. The constructor subscribes to the
 * parameter's state, value and device-replication events; the handlers forward them to registered
 * notification listeners, and state changes also go to StateChanged. State comes from an explicit
 * Inactive override or from mapping the parameter's activity, transmitter and ParameterState, with
 * WriteOnly rights collapsing the result. Edit apartment membership depends on access rights and
 * the parameter's access-control token: Join claims or matches the token, Leave releases it, and
 * accessors registered while joined are set up through the apartment.
 */
using System;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
  /// <summary>
  /// Base class for PresenterBase implementations.
  /// </summary>
  public abstract class PresenterBase : IItemPresenter, IEditApartmentMember, IParameterAccessor
  {
    protected PresenterBase(ParameterBase parameterBase)
    {
      // The check must come first, because the following lines read the parameter's infrastructure
      // and subscribe to its events.
      if (parameterBase == null)
      {
        throw new ArgumentNullException("parameterBase");
      }

      Infrastructure = parameterBase.DeviceModelInfrastructure;
      this._parameterBase = parameterBase;
      // These subscriptions are what make parameter changes reach StateChanged and the listeners
      // through the Signal methods below.
      this._parameterBase.StateChanged += OnParameterStateChanged;
      this._parameterBase.ValueChanged += OnParameterValueChanged;
      this._parameterBase.DeviceReplicationValueChanged += OnParameterDeviceReplicationValueChanged;
    }

    protected IDeviceModelInfrastructure DeviceModelInfrastructure
    {
      get
      {
        return Infrastructure;
      }
    }

    /// <summary>
    /// Defaults to ActiveUnchanged. State only looks for Inactive here, so any other value lets the
    /// parameter mapping decide the state.
    /// </summary>
    protected ItemState ExplicitState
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

    /// <summary>
    /// Null or empty names yield an empty string. In raw mode the name passes through unchanged.
    /// Otherwise a localized format is looked up under the PresenterBase type name plus
    /// ".NameStringFormat", so every subclass shares one format. For example, a format text "{0} *"
    /// turns "Speed" into "Speed *".
    /// </summary>
    protected string FormatName(string nameTxt, bool raw)
    {
      string retVal = string.Empty;

      if (!string.IsNullOrEmpty(nameTxt))
      {
        if (raw)
        {
          retVal = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", nameTxt);
        }
        else
        {
          String key = typeof(PresenterBase).FullName + ".NameStringFormat";
          String nameStringFormat = DeviceModelInfrastructure.LanguageService.GetText(key);
          retVal = string.Format(System.Globalization.CultureInfo.InvariantCulture, nameStringFormat, nameTxt);
        }
      }
      return retVal;
    }

    protected IDeviceModelInfrastructure Infrastructure
    {
      get;
      private set;
    }

    protected bool IsWriteOnlyPresenter()
    {
      return (this.AccessRights == ItemAccessRights.WriteOnly);
    }

    /// <summary>
    /// Maps the current state of the parameter to the item state enumeration.
    /// </summary>
    private ItemState MapCurrentParameterStateToItemState()
    {
      // An inactive parameter maps to Inactive regardless of access rights or transmitter.
      if (this._parameterBase.Active)
      {
        ParameterState state;

        // Transmission progress is reported only for presenters without WriteOnly rights. With
        // WriteOnly rights the state is reduced to ActiveNoValueAvailable or ActiveUnchanged.
        if (AccessRights != ItemAccessRights.WriteOnly)
        {
          ITransmitter parameterTransmitter = this._parameterBase.Transmitter;
          // All three conditions are needed for CommunicationRunning. With progress events
          // disabled, the parameter state is reported even while a transmission runs.
          if ((parameterTransmitter != null) && (parameterTransmitter.TransmissionInProgressChangedEventsEnabled) && (parameterTransmitter.TransmissionInProgress))
          {
            return ItemState.CommunicationRunning;
          }

          state = this._parameterBase.State;
        }
        else
        {
          // For WriteOnly presenters every state except NoValueAvailable, including Changed and
          // Invalid, is reported as ActiveUnchanged.
          state = this._parameterBase.State;
          if (state == ParameterState.NoValueAvailable)
          {
            return ItemState.ActiveNoValueAvailable;
          }

          return ItemState.ActiveUnchanged;
        }

        switch (state)
        {
          case ParameterState.NoValueAvailable:
          {
            return ItemState.ActiveNoValueAvailable;
          }
          case ParameterState.Unchanged:
          {
            return ItemState.ActiveUnchanged;
          }
          case ParameterState.Changed:
          {
            return ItemState.ActiveChanged;
          }
          case ParameterState.Invalid:
          {
            return ItemState.ActiveInvalid;
          }
          case ParameterState.DifferentFromDevice:
          {
            return ItemState.ActiveDifferentFromDevice;
          }
          case ParameterState.LossOfConnection:
          {
            return ItemState.LossOfConnection;
          }
          default:
          {
            // A ParameterState not handled above throws, and the exception reaches whoever reads
            // State.
            throw new System.InvalidOperationException();
          }
        }
      }
      else
      {
        return ItemState.Inactive;
      }
    }

    /// <summary>
    /// Maps only Unchanged, Changed and Invalid. NoValueAvailable, LossOfConnection and any other state
    /// throw while the parameter is active.
    /// </summary>
    protected static ItemState TestItemState(bool isParameterActive, ParameterState parameterState)
    {
      if (isParameterActive)
      {
        switch (parameterState)
        {
          case ParameterState.Unchanged:
          {
            return ItemState.ActiveUnchanged;
          }
          case ParameterState.Changed:
          {
            return ItemState.ActiveChanged;
          }
          case ParameterState.Invalid:
          {
            return ItemState.ActiveInvalid;
          }
          default:
          {
            throw new System.InvalidOperationException();
          }
        }
      }
      else
      {
        return ItemState.Inactive;
      }
    }

    /// <summary>
    /// StateChanged subscribers run before the listeners. The first exception stops the remaining
    /// notifications and is logged under the runtime type name rather than rethrown.
    /// </summary>
    protected void SignalStatusChanged(ItemState newState)
    {
      try
      {
        if (StateChanged != null)
        {
          ItemStateChangedEventArgs eventArgs = new ItemStateChangedEventArgs(newState);
          StateChanged(this, eventArgs);
        }
        foreach (IPresenterNotificationListener curListener in this._notificationListeners.Values)
        {
          curListener.OnItemStateChanged(newState, null);
        }
      }
      catch (Exception exception)
      {
        Infrastructure.LoggingService.LogException(exception, GetType().FullName);
      }
    }

    /// <summary>
    /// Value changes go to listeners only, not to StateChanged. An exception skips the remaining
    /// listeners and is logged.
    /// </summary>
    protected void SignalValueChanged()
    {
      try
      {
        foreach (IPresenterNotificationListener curListener in this._notificationListeners.Values)
        {
          curListener.OnItemValueChanged(null);
        }
      }
      catch (Exception exception)
      {
        Infrastructure.LoggingService.LogException(exception, GetType().FullName);
      }
    }

    /// <summary>
    /// Same delivery rules as SignalValueChanged, for device replication value changes.
    /// </summary>
    protected void SignalDeviceReplicationValueChanged()
    {
      try
      {
        foreach (IPresenterNotificationListener curListener in _notificationListeners.Values)
        {
          curListener.OnItemDeviceReplicationValueChanged(null);
        }
      }
      catch (Exception exception)
      {
        Infrastructure.LoggingService.LogException(exception, GetType().FullName);
      }
    }

    #region IEditApartmentMember implementations

    IEditApartment IEditApartmentMember.EditApartment
    {
      get
      {
        return this._editApartment;
      }
    }

    /// <summary>
    /// ReadOnly presenters and presenters already in an apartment refuse, even the same apartment
    /// again. If the parameter has a token, the apartment's token must equal it. If not, the
    /// apartment's token is written to the parameter. Example: an empty token and apartment token
    /// "A" succeed and set the token to "A"; while it stays "A", an apartment with "B" is refused.
    /// </summary>
    bool IEditApartmentMember.Join(IEditApartment editApartment)
    {
      if (AccessRights == ItemAccessRights.ReadOnly)
      {
        return false;
      }
      bool success = false;
      if (_editApartment == null)
      {
        if (!string.IsNullOrEmpty(_parameterBase.AccessControlToken))
        {
          if (_parameterBase.AccessControlToken == editApartment.AccessControlToken)
          {
            success = true;
            _editApartment = editApartment;
          }
        }
        else
        {
          success = true;
          _parameterBase.AccessControlToken = editApartment.AccessControlToken;
          _editApartment = editApartment;
        }
      }
      return success;
    }

    /// <summary>
    /// Throws when not joined. A mismatching token throws before _editApartment is cleared, so the
    /// presenter stays joined. An empty token just detaches.
    /// </summary>
    void IEditApartmentMember.Leave()
    {
      if (this._editApartment == null)
      {
        throw new InvalidOperationException("No apartment to leave");
      }
      if (!string.IsNullOrEmpty(_parameterBase.AccessControlToken))
      {
        if (_parameterBase.AccessControlToken == _editApartment.AccessControlToken)
        {
          _parameterBase.AccessControlToken = null;
        }
        else
        {
          throw new InvalidOperationException("Access control token mismatch");
        }
      }
      this._editApartment = null;
    }

    /// <summary>
    /// Outside an apartment this does nothing; inside, every registered accessor is refreshed.
    /// </summary>
    void IEditApartmentMember.TriggerAccessorRefresh()
    {
      if (this._editApartment != null)
      {
        foreach (IPresenterAccessor curAccessor in this._accessors.Values)
        {
          this._editApartment.RefreshPresenterAccessor(curAccessor);
        }
      }
    }

    IDataPackageItemAdministration IEditApartmentMember.UnderlyingDataPackageItem
    {
      get
      {
        // The as-cast yields null when the data package item does not implement the administration
        // interface.
        return this._parameterBase.DataPackageItem as IDataPackageItemAdministration;
      }
    }
    #endregion

    #region IItemPresenter implementations

    /// <summary>
    /// Setting this raises no notification, although State, Join, RegisterAccessor and
    /// IsWritableItemWithInvalidState all read it.
    /// </summary>
    public ItemAccessRights AccessRights
    {
      get
      {
        return _accessRights;
      }
      set
      {
        _accessRights = value;
      }
    }

    public virtual string GetAdditionalInfo(string infoId)
    {
      return string.Empty;
    }

    /// <summary>
    /// Returns the value help text for the specified help scope.
    /// </summary>
    public abstract string GetHelpText(HelpScope helpScope);

    public string Id
    {
      get
      {
        return this._parameterBase.Id;
      }
    }

    public bool IsAccessLocked
    {
      get
      {
        return this._parameterBase.IsAccessLocked;
      }
    }

    public string Name
    {
      get
      {
        return this._parameterBase.Name;
      }
    }

    /// <summary>
    /// Dictionary.Add throws on registering the same accessor twice. While joined, the apartment
    /// configures the accessor. Otherwise writable presenters put it into SafeMode.
    /// </summary>
    public void RegisterAccessor(IPresenterAccessor accessor)
    {
      if (accessor == null)
      {
        throw new ArgumentNullException("accessor");
      }
      this._accessors.Add(accessor, accessor);
      if (this._editApartment != null)
      {
        this._editApartment.SetupPresenterAccessor(accessor);
      }
      else
      {
        if (this.AccessRights != ItemAccessRights.ReadOnly)
        {
          accessor.SafeMode = true;
        }
      }
    }

    /// <summary>
    /// Registering the same listener twice throws from Dictionary.Add.
    /// </summary>
    public void RegisterPresenterNotificationListener(IPresenterNotificationListener listener)
    {
      this._notificationListeners.Add(listener, listener);
    }

    /// <summary>
    /// Returns the state of the PresenterBase.
    /// </summary>
    public virtual ItemState State
    {
      // Computed on each read, so it reflects the parameter and transmitter at that moment.
      get
      {
        if (ExplicitState == ItemState.Inactive)
        {
          return ExplicitState;
        }
        else
        {
          return MapCurrentParameterStateToItemState();
        }
      }
    }

    /// <summary>
    /// Removing an accessor that was never registered is ignored.
    /// </summary>
    public void UnregisterAccessor(IPresenterAccessor accessor)
    {
      this._accessors.Remove(accessor);
    }

    public void UnregisterPresenterNotificationListener(IPresenterNotificationListener listener)
    {
      this._notificationListeners.Remove(listener);
    }

    /// <summary>
    /// Returns true if the presenter is a writable item with an invalid state.
    /// The write state is used as a flag to determine if the state is caused due to
    /// the writable value and not because the parameter may be inactive.
    /// </summary>
    public virtual bool IsWritableItemWithInvalidState
    {
      get
      {
        // Reads the virtual State, so subclass overrides such as input-check validation decide
        // whether ActiveInvalid is reported.
        if (this.AccessRights == ItemAccessRights.ReadOnly)
        {
          return false;
        }
        else if (this.State == ItemState.ActiveInvalid)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    }

    public virtual bool IsItemWithValueDifferentFromDevice
    {
      get
      {
        // Without a data package item this reports false.
        var dataPackageItem = _parameterBase.DataPackageItem;

        return dataPackageItem != null && dataPackageItem.IsDeviceReplicationValueDifferent;
      }
    }
    #endregion

    #region IParameterAccessor implementation

    IParameter IParameterAccessor.Parameter
    {
      get
      {
        return this._parameterBase;
      }
    }
    #endregion

    #region Internal Members

    /// <summary>
    /// Returns true if the item is active.
    /// </summary>
    internal virtual bool Active
    {
      get
      {
        return (this.State != ItemState.Inactive);
      }
      // True stores ActiveUnchanged, which does not force that state but lets the parameter
      // mapping decide again. The signal then carries the recomputed State.
      set
      {
        // Dummy implementation
        this.ExplicitState = (value ? ItemState.ActiveUnchanged : ItemState.Inactive);
        SignalStatusChanged(this.State);
      }
    }
    #endregion

    #region Private Members

    private ItemAccessRights _accessRights;

    /// <summary>
    /// The dictionary is used as a set keyed by the accessor instance. _notificationListeners works
    /// the same way for listeners.
    /// </summary>
    private readonly IDictionary<IPresenterAccessor, IPresenterAccessor> _accessors = new Dictionary<IPresenterAccessor, IPresenterAccessor>();

    private IEditApartment _editApartment;

    private ItemState _explicitState = ItemState.ActiveUnchanged;

    private readonly IDictionary<IPresenterNotificationListener, IPresenterNotificationListener> _notificationListeners =
      new Dictionary<IPresenterNotificationListener, IPresenterNotificationListener>();

    /// <summary>
    /// The StateChanged event occurs, if the state of the control or presenter has been changed.
    /// </summary>
    public event EventHandler StateChanged;

    private readonly ParameterBase _parameterBase;

    /// <summary>
    /// State is recomputed at event time rather than taken from the event arguments.
    /// </summary>
    private void OnParameterStateChanged(object sender, EventArgs e)
    {
      SignalStatusChanged(this.State);
    }

    private void OnParameterValueChanged(object sender, EventArgs e)
    {
      SignalValueChanged();
    }

    private void OnParameterDeviceReplicationValueChanged(object sender, EventArgs e)
    {
      SignalDeviceReplicationValueChanged();
    }
    #endregion
  }
}
