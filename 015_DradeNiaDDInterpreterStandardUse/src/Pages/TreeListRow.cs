/*
 * Wraps one item presenter as a row of a tree list, exposing its name, limits, defaults and help
 * texts as strings and optionally owning a WinForms editor chosen by the presenter's editor type.
 * Init must run before any property is read: it stores the infrastructure, presenter and optional
 * state mapper, builds the editor, then registers a notification listener and, if the editor
 * supports it, the editor as accessor with the presenter. In the COM scenario both are wrapped in
 * proxies before registration; otherwise the row and the editor register themselves. Presenter
 * callbacks may arrive off the UI thread; they are re-posted through the infrastructure's
 * Synchronizer, then raise StateChanged or ItemDeviceReplicationValueChanged and refresh the
 * editor. Terminate unregisters the same objects, terminates the editor and clears references,
 * after which callbacks return early.
 */
using System;
using System.Windows.Forms;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.StandardUserInterfaces;



namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    /// <summary>
    /// Implements IPresenterNotificationListener so the row itself can be registered with the
    /// presenter outside the COM scenario.
    /// </summary>
    internal class TreeListRow : IPresenterNotificationListener
	{
		internal TreeListRow()
		{
			// A fresh GUID string per row, passed to every editor constructor in CreateEditor.
			this._id = System.Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Binary length of the parameter. 
		/// </summary>
		internal string BitLengthValue
		{
            get
            {
				// The lookup key is the enum member's name, e.g. "BitLength"; _presenter is read
				// directly, so this needs Init to have run and Terminate not yet to have cleared
				// it.
				return _presenter.GetAdditionalInfo(GetAdditionalInfoId.BitLength.ToString());
            }
		}

		/// <summary>
		/// Bit offset of the parameter.
		/// </summary>
		internal string BitOffsetValue
		{
            get
            {
				return _presenter.GetAdditionalInfo(GetAdditionalInfoId.BitOffset.ToString());
            }
		}

        /// <summary>
		/// The default value.
		/// </summary>
        internal string DefaultValue
        {
            get
            {
                // Only primitive presenters carry defaults and limits; for any other presenter
                // this, MinValue, MaxValue and DeviceReplicationValue return null.
                if (this._presenter is BasicComponents.BasicDeviceModel.Presentation.IPrimitiveItemPresenter)
                {
                    return (this._presenter as IPrimitiveItemPresenter).DefaultValue;  
                }
                return null;
            }
        }

        /// <summary>
        /// The default value helptext.
        /// </summary>
        internal string DefaultValueHelptext
		{
            get
            {				
				// Goes through GetHelptext, which logs presenter exceptions and yields null
				// instead of throwing.
				return GetHelptext(HelpScope.DefaultValue);
			}
		}

		internal string DeviceReplicationValue
		{
			get
			{
				if (this._presenter is IPrimitiveItemPresenter)
				{
					return (this._presenter as IPrimitiveItemPresenter).DeviceReplicationValue;
				}
				return null;
			}
		}


        /// <summary>
		/// The editor.
		/// </summary>
        internal Control Editor
        {
            get
            {
                // Null unless Init ran with createEditor true for a primitive presenter whose
                // editor type CreateEditor handles; Terminate sets it back to null.
                return _editControl;
            }
        }

        /// <summary>
		/// The unique id.
		/// </summary>
        internal string Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Initializes the row.
        /// </summary>
        /// <param name="infrastructure">The infrastructure.</param>
        /// <param name="presenter">The presenter.</param>
		/// <param name="createEditor">True, if an editor should be created.</param>
		internal void Init(IUserInterfaceInfrastructure infrastructure, IItemPresenter presenter, bool createEditor, StateMapper stateMapper)
		{
            // Any exception here is logged and the remaining steps are skipped, so the row can end
            // up without an editor or without being registered.
            try
            {
                _infrastructure = infrastructure;
                _presenter = presenter;
				_stateMapper = stateMapper;
                // The editor must exist before the listener and accessor are chosen, since only an
                // editor implementing IPresenterAccessor is registered as accessor.
                if (createEditor)
                {
                    CreateEditor();
                }
                // In the COM scenario the presenter receives proxies initialised with this row and
                // with the editor, not the objects themselves.
                if (_infrastructure.Settings.InterpreterScenario == InterpreterScenario.Com)
                {
                    PresenterNotificationComProxy proxy = new PresenterNotificationComProxy();
                    proxy.Init(this);
                    _presenterNotificationListener = proxy;
                    if (_editor is IPresenterAccessor)
                    {
                        IPresenterAccessor accessor = _editor as IPresenterAccessor;
                        PresenterAccessorComProxy proxy2 = new PresenterAccessorComProxy();
                        proxy2.Init(accessor);
                        _presenterAccessor = proxy2;
                    }
                }
                else
                {
                    _presenterNotificationListener = this;
                    if (_editor is IPresenterAccessor)
                    {
                        IPresenterAccessor accessor2 = _editor as IPresenterAccessor;
                        _presenterAccessor = accessor2;
                    }
                }
                // The listener and accessor are kept in fields so Terminate unregisters the same
                // pair that is registered here.
                ConnectToPresenter(_presenterNotificationListener, _presenterAccessor);
            }
            catch (System.Exception exception)
            {
                _infrastructure.LoggingService.LogException(exception, this.GetType().FullName);
            }

		}

        /// <summary>
        /// Gets raised, when the presenter has a new replication value.
        /// </summary>
        internal event ItemValueChangedEventHandler ItemDeviceReplicationValueChanged;

        /// <summary>
        /// The max value.
        /// </summary>
        internal string MaxValue
        {
            get
            {
                if (this._presenter is BasicComponents.BasicDeviceModel.Presentation.IPrimitiveItemPresenter)
                {
                    return (this._presenter as IPrimitiveItemPresenter).MaxValue;
                }
                return null;
            }
        }

        /// <summary>
        /// The max value helptext.
        /// </summary>
        internal string MaxValueHelptext
        {
            get
            {				
				return GetHelptext(HelpScope.MaxValue);
			}
        }

        /// <summary>
        /// The min value.
        /// </summary>
        internal string MinValue
        {
            get
            {
                if (this._presenter is BasicComponents.BasicDeviceModel.Presentation.IPrimitiveItemPresenter)
                {
                    return (this._presenter as IPrimitiveItemPresenter).MinValue;
                }
                return null;
            }
        }

        /// <summary>
        /// The min value helptext.
        /// </summary>
        internal string MinValueHelptext
        {
            get
            {				
				return GetHelptext(HelpScope.MinValue);
			}
        }

        /// <summary>
        /// The name.
        /// </summary>
        internal string Name
        {
            get
            {
                var result = _presenter.Name;

                // if we need to represent Command.Read/Readx definitions, replace the (variable-) name by the commands result.
                var primitive = _presenter as IPrimitiveItemPresenter;
                if (primitive == null)
                {
                    return result;
                }

                // The mode is read from the additional settings on each call, so a settings change
                // takes effect at the next read.
                var readCommandsRepresentationMode = Constants.TreeListRow.ReadCommandsRepresentationMode(_infrastructure.Settings.AdditionalSettings);

                if (readCommandsRepresentationMode != (uint)ReadCommandsRepresentationMode.AsValue)
                {
                    return result;
                }

                // Example: with mode AsValue and a primitive Trigger item whose Id is
                // "V_SystemCommand", the row shows the presenter's DisplayValue instead of its
                // name; every other combination returns the name.
                if (primitive.EditorType != EditorType.Trigger ||
                    primitive.Id != "V_SystemCommand")
                {
                    return result;
                }

                return primitive.DisplayValue;
            }
        }

        /// <summary>
        /// The name helptext.
        /// </summary>
        internal string NameHelptext
        {
			get
			{
				// While the accessor is in safe mode, the name help text is replaced by a language
				// text looked up under this type's full name plus ".HelptextSafeMode".
				if (_presenterAccessor != null && _presenterAccessor.SafeMode)
				{
					return _infrastructure.LanguageService.GetText(GetType().FullName + ".HelptextSafeMode");
				}

				return GetHelptext(HelpScope.Name);
			}
        }

	    /// <summary>
		/// The prementation object.
		/// </summary>
		internal IItemPresenter Presenter
		{
            get
            {
                return _presenter;
            }
        }

        /// <summary>
		/// Gets raised whenever the state has been changed.
		/// </summary>
        internal event EventHandler StateChanged;

        /// <summary>
		/// The state.
		/// </summary>
        internal ItemState State
        {
            get
			{
				// The raw state passes through the same optional mapper as OnItemStateChanged, so
				// both report states on one scale; with StateCompressor a Focused item reads as
				// Unselected.
				var mappedState = _presenter.State;
				if (_stateMapper != null)
				{
					mappedState = _stateMapper.State(mappedState);
				}
                return mappedState;
            }
        }
        
        /// <summary>
		/// Terminates the row.
		/// </summary>
		internal void Terminate()
		{
            try
            {
                // Uses the listener and accessor stored by Init, so the objects removed are the
                // ones that were registered.
                DisconnectFromPresenter(_presenterNotificationListener, _presenterAccessor);
                if (_editor != null)
                {
                    // The editor is terminated before its references are dropped.
                    _editor.Terminate();
                    _editor = null;
                    _editControl = null;
                }
            }
            catch (System.Exception exception)
            {
                _infrastructure.LoggingService.LogException(exception, this.GetType().FullName);
            }
            // These are cleared even if disconnecting failed; a null _infrastructure makes any
            // later callback return at once.
            _presenterNotificationListener = null;
            _presenter = null;
            _infrastructure = null;

		}

        /// <summary>
        /// The value helptext.
        /// </summary>
        internal string ValueHelptext
        {
            get
            {				
				return GetHelptext(HelpScope.DisplayValue);
			}
      

        }


        #region Private

        private void ConnectToPresenter(IPresenterNotificationListener notificationListener, IPresenterAccessor editor)
        {
            try
            {
                _presenter.RegisterPresenterNotificationListener(notificationListener);
                if (editor != null)
                {
                    _presenter.RegisterAccessor(editor);

                    // Safe mode is forced only after registration and only when an accessor
                    // exists.
                    if (_infrastructure.ForceSafeMode)
                    {
                        editor.SafeMode = true;
                    }
                }
            }
            catch (System.Exception exception)
            {
                _infrastructure.LoggingService.LogException(exception, this.GetType().FullName);
            }
		}

        private void CreateEditor()
        {
            // Only primitive presenters get an editor; any other presenter leaves the editor
            // fields as they are.
            IPrimitiveItemPresenter presenter = this._presenter as IPrimitiveItemPresenter;

            if (presenter != null)
            {
                _editControl = null;
                bool forcedReadonlyTextEditor = Constants.TreeListRow.ReadForceTextEditorForReadonlyVariables(_infrastructure.Settings.AdditionalSettings);
                // Read-only items with the force-text setting on get a TextEditor instead of a
                // selection editor, while Trigger keeps TriggerEditor. Example: a read-only
                // Selection item gets a TextEditor here, but with other access rights it gets a
                // SelectionEditor below.
                if ((presenter.AccessRights == ItemAccessRights.Read) && forcedReadonlyTextEditor)
                {
                    switch (presenter.EditorType)
                    {
                        case EditorType.TextOnly:
                        case EditorType.Selection:
                        case EditorType.SelectionOrText:
                            TextEditor textEditor = new TextEditor(_id);
                            _editor = textEditor;
                            _editControl = textEditor;
                            break;
                        case EditorType.Trigger:
                            TriggerEditor editor2 = new TriggerEditor(_id);
                            _editor = editor2;
                            _editControl = editor2;
                            break;
                    }
                }
                else
                {
                    switch (presenter.EditorType)
                    {
                        case EditorType.TextOnly:
                            TextEditor textEditor = new TextEditor(_id);
                            _editor = textEditor;
                            _editControl = textEditor;
                            break;

                        case EditorType.Selection:
                            SelectionEditor editor3 = new SelectionEditor(_id);
                            _editor = editor3;
                            _editControl = editor3;
                            break;

                        case EditorType.SelectionOrText:
                            SelectionOrTextEditor editor4 = new SelectionOrTextEditor(_id);
                            _editor = editor4;
                            _editControl = editor4;
                            break;

                        case EditorType.Trigger:
                            TriggerEditor editor5 = new TriggerEditor(_id);
                            _editor = editor5;
                            _editControl = editor5;
                            break;
                    }
                }
                // Editor types not handled by the switches leave _editor null, so no Init call and
                // no accessor registration follow.
                if (_editor != null)
                {
                    _editor.Init(_infrastructure, presenter);
                }
            }
        }

        private void DisconnectFromPresenter(IPresenterNotificationListener notificationListener, IPresenterAccessor editor)
        {
            try
            {
                _presenter.UnregisterPresenterNotificationListener(notificationListener);
                if (editor != null)
                {
                    _presenter.UnregisterAccessor(editor);
                }
            }
            catch (System.Exception exception)
            {
                _infrastructure.LoggingService.LogException(exception, this.GetType().FullName);
            }

		}

		private string GetHelptext(HelpScope helpScope)
		{
			// Stays null when the presenter throws, so callers receive null instead of an
			// exception.
			string result = null;
			try
			{
				result = this._presenter.GetHelpText(helpScope);
			}
			catch (System.Exception exception)
			{
				_infrastructure.LoggingService.LogException(exception, this.GetType().FullName);
			}
			return result;
		}
        
		public void OnItemDeviceReplicationValueChanged(string details)
        {
            try
            {
                // After Terminate the infrastructure is null, so late notifications are ignored.
                if (_infrastructure == null)
                {
                    return;
                }
                // When called off the UI thread, the method re-posts itself through BeginInvoke
                // with the same argument and returns; the re-posted call then takes the else
                // branch.
                if (_infrastructure.Synchronizer.InvokeRequired)
                {
					_infrastructure.Synchronizer.BeginInvoke(new OnItemDeviceReplicationValueChangedDelegate(OnItemDeviceReplicationValueChanged), new object[] { details });
                }
                else
                {
                    ///raise value changed event
                    if (ItemDeviceReplicationValueChanged != null)
                    {
						ItemDeviceReplicationValueChanged(this, details);
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Logs only while the infrastructure is still set, since Terminate may have
                // cleared it.
                if (_infrastructure != null)
                {
                    _infrastructure.LoggingService.LogException(exception, this.GetType().FullName);
                }
            }
        }

        /// <summary>
        /// Implements IPresenterNotificationListener.
		/// Gets called, whion the Presenterstate has changed
        /// </summary>
		public void OnItemStateChanged(ItemState newState, string details)
		{
			try
			{
				if (_infrastructure == null)
				{
					return;
				}

				if (_infrastructure.Synchronizer.InvokeRequired)
				{
					_infrastructure.Synchronizer.BeginInvoke(new OnItemStateChangedDelegate(OnItemStateChanged), new object[] { newState, details });
				}
				else
				{
					// Mapping happens before the duplicate check, so states that map alike count
					// as no change. Example: with StateCompressor, Selected followed by Focused
					// both map to Unselected, so the second call returns without an event.
					if (_stateMapper != null)
					{
						newState = _stateMapper.State(newState);
					}

					// _lastState starts as the enum's default value, so a first notification that
					// maps to that value raises nothing.
					if (_lastState == newState)
					{
						return;
					}

					_lastState = newState;

					if (StateChanged != null)
					{
						// Subscribers receive an ItemStateChangedEventArgs carrying the mapped
						// state, although the event is declared as a plain EventHandler.
						ItemStateChangedEventArgs e = new ItemStateChangedEventArgs(newState);
						StateChanged(this, e);
					}

					if (_editor != null)
					{
						// An editor failure is logged on its own; _lastState is already updated,
						// so the same state will not be passed to the editor again.
						try
						{
							_editor.RefreshState(newState);
						}
						catch (System.Exception exception)
						{
							_infrastructure.LoggingService.LogException(exception, this.GetType().FullName);
						}
					}
				}
			}
			catch (System.Exception exception)
			{
				if (_infrastructure != null)
				{
					_infrastructure.LoggingService.LogException(exception, this.GetType().FullName);
				}
			}
		}

        /// <summary>
        /// Implements IPresenterNotificationListener.
        /// Gets called, when the Presentervalue has changed.
        /// </summary>
        public void OnItemValueChanged(string details)
        {
            try
            {
                if (_infrastructure == null)
                {
                    return;
                }
                if (_infrastructure.Synchronizer.InvokeRequired)
                {
					_infrastructure.Synchronizer.BeginInvoke(new OnItemValueChangedDelegate(OnItemValueChanged), new object[] { details });
                }
                else
                {
					if (_editor != null)
					{
						try
						{
							// Value changes only make the editor reload its content; no row event
							// is raised for them.
							_editor.RefreshContent();
						}
						catch (System.Exception exception)
						{
							_infrastructure.LoggingService.LogException(exception, this.GetType().FullName);
						}
					}
                }
            }
            catch (System.Exception exception)
            {
                if (_infrastructure != null)
                {
                    _infrastructure.LoggingService.LogException(exception, this.GetType().FullName);
                }
            }
        }

        /// <summary>
        /// Other notifications are ignored.
        /// </summary>
        public void OnNotify(string notificationCode, string details)
        {
            ///do nothing ...
        }


        /// <summary>
        /// Signature of ItemDeviceReplicationValueChanged: the sending row and the details string
        /// from the presenter.
        /// </summary>
        internal delegate void ItemValueChangedEventHandler(TreeListRow row, string details);
        /// <summary>
        /// This and the next two delegates let each callback re-post itself through the
        /// Synchronizer with its original arguments.
        /// </summary>
        private delegate void OnItemDeviceReplicationValueChangedDelegate(string details);
        private delegate void OnItemStateChangedDelegate(ItemState newState, string details);
        private delegate void OnItemValueChangedDelegate(string details);
        private Control _editControl;
        /// <summary>
        /// When set, _editor and _editControl reference the same object, one as the editor
        /// interface and one as the WinForms control.
        /// </summary>
        private IEditor _editor;
        private readonly string _id;
        private IUserInterfaceInfrastructure _infrastructure;
        /// <summary>
        /// Last mapped state that raised StateChanged; used to drop repeated notifications.
        /// </summary>
        private ItemState _lastState;
		private IItemPresenter _presenter;
        /// <summary>
        /// Either the editor itself or its COM proxy; null when the editor does not implement
        /// IPresenterAccessor.
        /// </summary>
        private IPresenterAccessor _presenterAccessor;
        /// <summary>
        /// Either this row or its COM proxy, whichever Init registered.
        /// </summary>
        private IPresenterNotificationListener _presenterNotificationListener;
		/// <summary>
		/// Optional; when null, states are passed through unmapped.
		/// </summary>
		private StateMapper _stateMapper;

        #endregion
    }
}
