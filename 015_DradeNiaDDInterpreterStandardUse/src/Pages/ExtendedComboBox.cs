using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages {
	/// <summary>
	/// The default ComboBox has no support for a read-only mode. This class adds this.
	/// Note that the normal Control.Enabled = true implies being editable, while otherwise you want an control 
	/// showing everything for itself, but you want some restrictions that make it read-only.
	/// </summary>
	public class ExtendedComboBox : ComboBox {
		private Color _lastBackColor;
		private ContextMenuStrip _oldMenuStrip;
		private bool _readOnly;

		public ExtendedComboBox() {
			_lastBackColor = base.BackColor;
			DropDownStyle = ComboBoxStyle.DropDown;
		}

		public override Color BackColor {
			get {
				return base.BackColor;
			}
			// While read-only, the color is only remembered, and it is applied when ReadOnly is
			// switched off.
			set {
				if (_readOnly) {
					_lastBackColor = value;
				} else {
					base.BackColor = value;
					_lastBackColor = value;
				}
			}
		}

		public bool ReadOnly {
			get {
				return _readOnly;
			}
			set {
				if (_readOnly == value) {
					return;
				}

				_readOnly = value;
				if (_readOnly) {
					_lastBackColor = base.BackColor;
					_oldMenuStrip = ContextMenuStrip;
					base.BackColor = SystemColors.Control;
					// Disable ContextMenuStripe (if there is one).
					ContextMenuStrip = new ContextMenuStrip();
					if (DroppedDown && Enabled) {
						// Close the open drop-down list.
						Enabled = false;
						Enabled = true;
					}
				} else {
					base.BackColor = _lastBackColor;
					// Enable back saved ContextMenuStripe.
					ContextMenuStrip = _oldMenuStrip;
				}
			}
		}

		/// <summary>
		/// Return a Windows message that selects the value portion of the text in the edit field.
		/// </summary>
		protected Message MakeSelectValuePortionMessage(ushort selectionLength) {
			// With a start of 0, the end position equals the length. For example, length 5 gives
			// lParam 0x00050000, which selects characters 0 to 5.
			var parameter = MakeDWordForSetEditSel(0, selectionLength);
			return new Message {
				HWnd = Handle,
				LParam = new IntPtr(parameter),
				Msg = 0x0142 // CB_SETEDITSEL
			};
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (ReadOnly) {
				// Block all keys that can be used in readonly mode.
				e.SuppressKeyPress = true;
			} else {
				base.OnKeyDown(e);
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (ReadOnly) {
				// Block all keys that can be used in readonly mode.
				e.Handled = true;
			} else {
				base.OnKeyPress(e);
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m) {
			if (ReadOnly) {
				if (m.Msg == 0x201 || // Mouse click.
				    m.Msg == 0x203 || // Mouse double click.
				    m.Msg == 0x20A || // Mouse wheel.
				    m.Msg == 0x302) // Paste.
				{
					// Only focus our control.
					if (!Focused && CanFocus) {
						Focus();
					}
					return;
				}
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Both halves are 16-bit, so the result always fits in 32 bits without overflow.
		/// </summary>
		private static uint MakeDWordForSetEditSel(ushort selectionStart, ushort selectionLen) {
			// The low word is the zero-based starting position of the selection.
			// The high word is the zero-based ending position of the selection.
			// If the starting position is specified and the ending position is -1, all text from that point to the end of the edit-control text is selected.
			return selectionStart + ((uint) selectionLen << 16);
		}
	}
}
