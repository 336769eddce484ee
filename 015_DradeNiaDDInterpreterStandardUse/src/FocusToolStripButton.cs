using System;

using System.Drawing;
using System.Windows.Forms;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
	/// <summary>
	/// Represents the FocusToolStripButton control that allows to focus it when performed mouse-down action over it. It implements the toolstrip-based button on which you can click to perform a command.
	/// </summary>
	public class FocusToolStripButton : System.Windows.Forms.ToolStripButton
	{
		#region Constructor...

		/// <summary>
		/// Initializes a new instance of the FocusToolStripButton class.
		/// </summary>
		public FocusToolStripButton()
		{
			// no other code goes here
		}

		/// <summary>
		/// Initializes a new instance of the ToolStripButton class with the specified image to display.
		/// </summary>
		/// <param name="image">An Image to display.</param>
		public FocusToolStripButton(Image image)
			: base(image)
		{
			// no other code goes here
		}

		/// <summary>
		/// Initializes a new instance of the ToolStripButton class with the specified text to display.
		/// </summary>
		/// <param name="text">The text to display.</param>
		public FocusToolStripButton(String text)
			: base(text)
		{
			// no other code goes here
		}

		/// <summary>
		/// Initializes a new instance of the ToolStripButton class with the specify nametext and image.
		/// </summary>
		/// <param name="text">The specified text.</param>
		/// <param name="image">An Image that represents the contents of this ToolStripButton.</param>
		public FocusToolStripButton(String text, Image image)
			: base(text, image)
		{
			// no other code goes here
		}

		/// <summary>
		/// Initializes a new instance of the ToolStripButton class with the specified text, image, and event handler
		/// that is raised when the ToolStripButton.Click is called.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="image">An Image that represents the contents of this ToolStripButton.</param>
		/// <param name="onClick">The event handler that is raised when the ToolStripButton.Click is called.</param>
		public FocusToolStripButton(String text, Image image, EventHandler onClick)
			: base(text, image, onClick)
		{
			// no other code goes here
		}

		/// <summary>
		/// Initializes a new instance of the ToolStripButton class using the specified name, text, image, and event handler
		/// that is raised when the ToolStripButton.Click event is called.
		/// </summary>
		/// <param name="text">The text to display on the FocusToolStripButton control.</param>
		/// <param name="image">The image to display on the FocusToolStripButton control</param>
		/// <param name="onClick">The event handler that is raised when the ToolStripButton.Click is called.</param>
		/// <param name="name">The name of the item.</param>
		public FocusToolStripButton(String text, Image image, EventHandler onClick, String name)
			: base(text, image, onClick, name)
		{
			// no other code goes here
		}

		#endregion

		#region Control event handlers ...

		/// <summary>
		/// Raises the mouse down event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// if the parent control exists and doesn't have the focus
			if (Parent != null && !Parent.Focused)
			{
				// A ToolStripButton does not take focus itself. Asking the owning strip for focus
				// lets focus leave the control that had it before the click is handled. Parent is
				// null while the item is not placed on a strip.
				Parent.Focus();
			}

			// Called after the focus request, so MouseDown handlers and the following click
			// already see focus moved away from the previous control.
			base.OnMouseDown(e);
		}

		#endregion
	}
}
