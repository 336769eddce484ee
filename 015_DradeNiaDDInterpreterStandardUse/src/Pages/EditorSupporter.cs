/*
 * Keeps an editor's Enabled and Readonly flags in step with a presenter's access rights and the
 * item's state, and pulls a value out of input text. SafeMode and RefreshState first hop onto the
 * synchronizer's thread when called from elsewhere, and only then touch the editor. Setting safe
 * mode disables the editor, and after that RefreshState leaves the editor alone.
 */
using System;
using System.Text.RegularExpressions;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
	internal class EditorSupporter
	{
		private readonly IEditor _editor;
	    private readonly IUserInterfaceInfrastructure _infrastructure;
	    private readonly IPrimitiveItemPresenter _presenter;
		private bool _safeMode;

        internal EditorSupporter(IEditor editor, IUserInterfaceInfrastructure infrastructure, IPrimitiveItemPresenter presenter)
		{
            _editor = editor;
            _infrastructure = infrastructure;
	        _presenter = presenter;
		}

		#region Properties

        internal string AccessControlToken
        {
            get { return _infrastructure.AccessControlScope; }
        }
	    internal IUserInterfaceInfrastructure Infrastructure
	    {
	        get { return _infrastructure; }
	    }
	    internal IPrimitiveItemPresenter Presenter
	    {
	        get { return _presenter; }
	    }
		internal bool SafeMode
		{
			get { return _safeMode; }
			set
			{
			    // With no infrastructure the setter does nothing, so safe mode cannot be switched
			    // on.
			    if (_infrastructure == null) return;
                if (_infrastructure.Synchronizer.InvokeRequired)
                {
                    // Re-enters this setter asynchronously on the synchronizer's thread, so the
                    // flag is not yet set when the call returns here.
                    _infrastructure.Synchronizer.BeginInvoke(new Action<bool>(b => SafeMode = b), new object[] { value });
                    return;
                }
                // Only a false-to-true change acts; assigning false is ignored, so safe mode stays
                // on once set.
                if (!_safeMode && value)
				{
					_safeMode = true;
					_editor.Enabled = false;
				}
			}
		}

		#endregion
        
		#region Methods

        /// <summary>
        /// Enables the editor first; Denied and Read both make it read-only and RW makes it
        /// editable, while any other value leaves Readonly unchanged.
        /// </summary>
        internal void AdaptToAccessRights()
        {
            _editor.Enabled = true;
            switch (_presenter.AccessRights)
            {
                case ItemAccessRights.Denied:
                    _editor.Readonly = true;
                    break;
                case ItemAccessRights.Read:
                    _editor.Readonly = true;
                    break;
                case ItemAccessRights.RW:
                    _editor.Readonly = false;
                    break;
            }
        }
        internal void RefreshState(ItemState newState)
        {
            if (_infrastructure == null) return;
            if (_infrastructure.Synchronizer.InvokeRequired)
            {
                _infrastructure.Synchronizer.BeginInvoke(new Action<ItemState>(RefreshState), new object[]{newState});
                return;
            }
            // Skipped in safe mode so the editor stays disabled whatever state arrives.
            if (_safeMode) return;
            // A locked item disables the editor before its state is considered.
            if (_presenter.IsAccessLocked)
            {
                _editor.Enabled = false;
                return;
            }
            switch (newState)
            {
                case ItemState.Deleted:
                    _editor.Enabled = false;
                    break;
                case ItemState.Device:
                case ItemState.Neutral:
                case ItemState.New:
                case ItemState.Modified:
                    _editor.Enabled = true;
                    if (_presenter.AccessRights == ItemAccessRights.Denied) _editor.Readonly = true;
                    else if (_presenter.AccessRights == ItemAccessRights.Read) _editor.Readonly = true;
                    else if (_presenter.AccessRights == ItemAccessRights.RW) _editor.Readonly = false;
                    break;
                // Local is treated the same as the states above.
                case ItemState.Local:
                    _editor.Enabled = true;
                    if (_presenter.AccessRights == ItemAccessRights.Denied) _editor.Readonly = true;
                    else if (_presenter.AccessRights == ItemAccessRights.Read) _editor.Readonly = true;
                    else if (_presenter.AccessRights == ItemAccessRights.RW) _editor.Readonly = false;
                    break;
                case ItemState.NoIODD:
                    _editor.Enabled = false;
                    break;
                default:
                    // Thrown for an unlisted state, after marshalling, so on the synchronizer's
                    // thread.
                    throw new ArgumentOutOfRangeException("newState");
            }
        }
        /// <summary>
        /// Returns the capture of the named group "value" from the presenter's validation pattern;
        /// for example pattern ^(?&lt;value&gt;\d+) mA$ with text "20 mA" gives "20". Gives an
        /// empty string when there is no presenter, no match, or the group took no part.
        /// </summary>
        internal string TryGetValuePortion(string text)
        {
            if(_presenter!=null)
            {
                var r=new Regex(_presenter.GetInputValidationRegExp);
                var m = r.Match(text);
                var grp = m.Groups["value"];
                if (grp.Success)
                    return grp.Value;
            }
            return string.Empty;
        }
	    #endregion
	}
}
