using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
	/// <summary>
	/// The user interface control which consists of a dependable presentation tree and one or more dependable pages.
	/// </summary>
	/// <remarks>
	/// The control raises an event <see cref="SelectedPageChanged"/> when the current page has been changed by calling the method
	/// <see cref="SelectPage(IPage)"/>.
	/// </remarks>
	internal partial class ApplicationAreaControl : UserControl, IApplicationArea, IPageControlProvider
	{
		#region Fields...

		/// <summary>
		/// The list of pages which are available.
		/// </summary>
		private List<IPage> _availablePages;

		/// <summary>
		/// Sink for commands, i.e. the content of the area.
		/// </summary>
		private IApplicationAreaCommandSink _commandSink;

		/// <summary>
		/// Currently shown page.
		/// </summary>
		private UserControl _currentPage;

		/// <summary>
		/// Infrastructure.
		/// </summary>
		private IUserInterfaceInfrastructure _infrastructure;

		/// <summary>
		/// Item state image list holding the different image lists to indicate the state of an item.
		/// </summary>
		private readonly ItemStateImageList _itemStateImageList;

		/// <summary>
		/// The provider of the presentation objects.
		/// </summary>
		private DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.IPresentationProvider _presentationProvider;

		/// <summary>
		/// The status provider.
		/// </summary>
		private IApplicationAreaStatusProvider _statusProvider;

		#endregion

		#region Internals...

		/// <summary>
		/// Rebuilds all pages.
		/// </summary>
		public void Rebuild()
		{
			// Remove all existing pages
			RemovePages();
			// AvailablePages stays null until the first Rebuild. Rebuild needs Init to have run,
			// because it reads the presentation provider.
			_availablePages = new List<IPage>();

			// Build a page for each page type
			AddVariablePage(_presentationProvider.IdentificationMenu, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction.Identification);
			// The order of these calls is the order of AvailablePages. A null menu, or one that is
			// not an IItemPresenterGroup, adds no page, so the list may be shorter or even empty.
			AddVariablePage(_presentationProvider.ParameterMenu, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction.ParameterSetting);
			AddVariablePage(_presentationProvider.ObservationMenu, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction.ObservationSetting);
			AddVariablePage(_presentationProvider.DiagnosisMenu, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction.Diagnosis);
			AddProcessDataPage(_presentationProvider.ProcessDataMenu);
			AddProcessDataInfoPage(_presentationProvider.ProcessDataInfoMenu);
			AddEventsPage(_presentationProvider.EventMenu);
			AddInfoPage(_presentationProvider.AboutInfoMenu);
			// Added only when the info exists and HasConnectionInfo is true.
			AddConnectionInfoPage(_presentationProvider.DeviceIdentificationInfo);
		}

		#endregion

		#region Interface IApplicationArea...

		/// <summary>
		/// Gets the list of pages which the control currently provides.
		/// </summary>
		/// <value>The list of pages which the control currently provides.</value>
		public IList<IPage> AvailablePages
		{
			get
			{
				return _availablePages;
			}
		}

		/// <summary>
		/// Selects another page to be shown.
		/// </summary>
		/// <param name="page">The page to be shown.</param>
		public void SelectPage(IPage page)
		{
			// If we have a page, remove the event handling for toolstrip button changes
			if (_currentPage is IExtendedPage)
			{
				((IExtendedPage)_currentPage).ToolStripButtonStateChanged -= OnToolStripButtonStateChanged;
			}

			// Now remove all controls which show the current user interface
			Controls.Clear();

			// Activate the new page, add it to the list of controls and adjust its size
			UserControl userControl = (UserControl)page;
			// The page must be a non-null UserControl. Otherwise the cast or the Size assignment
			// throws after the previous page has already been removed.
			_currentPage = userControl;
			// Takes the area's size at the moment of selection.
			userControl.Size = Size;
			Controls.Add(userControl);

			// Notify that the page has changed
			if (SelectedPageChanged != null)
			{
				// Raised before the new page is subscribed. Handlers already see the new page
				// through SelectedPage.
				SelectedPageChanged(this, new EventArgs());
			}

			// Do we have a page now?
			if (_currentPage is IExtendedPage)
			{
				((IExtendedPage)_currentPage).ToolStripButtonStateChanged += OnToolStripButtonStateChanged;
			}
		}

		/// <summary>
		/// Gets the as page selected page.
		/// </summary>
		/// <value>The as page selected page.</value>
		public IPage SelectedPage
		{
			get
			{
				return _currentPage as IPage;
			}
		}

		/// <summary>
		/// Event is raised when the selected page has changed.
		/// </summary>
		public event EventHandler SelectedPageChanged;

		#endregion

		#region Public interface...

		/// <summary>
		/// Creates a new instance of the class <see cref="ApplicationAreaControl"/>.
		/// </summary>
		internal ApplicationAreaControl()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates both image lists. Every page built by
			// Rebuild shares this one instance.
			_itemStateImageList = new ItemStateImageList(imageListSmallStatusImages, imageListLargeStatusImages);
		}

		/// <summary>
		/// Initializes the control.
		/// </summary>
		/// <param name="infrastructure">Infrastructure.</param>
		/// <param name="presentationProvider">Provider of the presentation objects.</param>
		/// <param name="statusProvider">Status provider.</param>
		/// <param name="commandSink">Command sink.</param>
		internal void Init(IUserInterfaceInfrastructure infrastructure, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.IPresentationProvider presentationProvider, IApplicationAreaStatusProvider statusProvider, IApplicationAreaCommandSink commandSink)
		{
			// Set parameters
			_infrastructure = infrastructure;
			// Only stores references. No page exists until Rebuild is called.
			_presentationProvider = presentationProvider;
			_statusProvider = statusProvider;
			_commandSink = commandSink;
		}

		/// <summary>
		/// Gets the object holding the state image lists.
		/// </summary>
		/// <value>
		/// Item state image list, i.e. the object holding the image lists
		/// to be displayed when the state of a page element (e.g. a textfield) displayed in the tree
		/// changes.
		/// </value>
		internal ItemStateImageList ItemStateImageList
		{
			get
			{
				return _itemStateImageList;
			}
		}

		/// <summary>
		/// Terminates the control.
		/// </summary>
		internal void Terminate()
		{
			// Pages are terminated while the providers are still set. The references are released
			// only afterwards.
			RemovePages();

			// Release references
			_infrastructure = null;
			_presentationProvider = null;
			_statusProvider = null;
			_commandSink = null;
		}

		#endregion

		#region Internals...

		/// <summary>
		/// Adds a page to show the connection information.
		/// </summary>
		/// <param name="info">Connection information.</param>
		private void AddConnectionInfoPage(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IDeviceIdentificationInfo info)
		{
			// Page only can be built if the info has any content
			if ((info != null) && info.HasConnectionInfo)
			{
				// Build page
				Pages.InfoPage page = new Pages.InfoPage();
				page.Init(_infrastructure, info, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction.ConnectionInformation, _statusProvider);

				// Now build the page
				page.Rebuild();

				// Add page to the list
				_availablePages.Add(page);
			}
		}

		/// <summary>
		/// Adds a page showing the events.
		/// </summary>
		/// <param name="menu">Events to be shown.</param>
		private void AddEventsPage(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IEventMenu menu)
		{
			// Build a page if existing
			if (menu != null)
			{
				// Build page
				Pages.EventMonitorPage page = new Pages.EventMonitorPage();
				// Unlike the other pages, the events page also gets the device identification
				// info.
				page.Init(_infrastructure, menu, _statusProvider, _commandSink, _presentationProvider.DeviceIdentificationInfo, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction.EventMonitoring);

				// Now build the page
				page.Rebuild();

				// Add page to the list
				_availablePages.Add(page);
			}
		}

		/// <summary>
		/// Adds a page showing the info texts.
		/// </summary>
		/// <param name="menu">Info to be shown.</param>
		private void AddInfoPage(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IAboutInfoMenu menu)
		{
			if (menu != null)
			{
				// Build page
				Pages.InfoPage page = new Pages.InfoPage();
				page.Init(_infrastructure, menu, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction.About);

				// Now build the page
				page.Rebuild();

				// Add page to the list
				_availablePages.Add(page);
			}
		}

		/// <summary>
		/// Adds a page showing the process data info.
		/// </summary>
		/// <param name="menu">Process data info to be shown.</param>
		private void AddProcessDataInfoPage(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IProcessDataInfoMenu menu)
		{
			// A menu that is not an IItemPresenterGroup is treated like a null menu, so no page is
			// added.
			IItemPresenterGroup group = menu as IItemPresenterGroup;
			if (group != null)
			{
				// Build page
				Pages.ProcessDataInfoPage page = new Pages.ProcessDataInfoPage();
				page.Init(_infrastructure, group, _statusProvider, _commandSink, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction.ProcessDataInfo, _itemStateImageList);

				// Now build the page
				page.Rebuild();

				// Add page to the list
				_availablePages.Add(page);
			}
		}

		/// <summary>
		/// Adds a page showing the process data.
		/// </summary>
		/// <param name="menu">Process data to be shown.</param>
		private void AddProcessDataPage(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IProcessDataMenu menu)
		{
			IItemPresenterGroup group = menu as IItemPresenterGroup;
			if (group != null)
			{
				// Build page
				Pages.ProcessDataPage page = new Pages.ProcessDataPage();
				page.Init(_infrastructure, group, _statusProvider, _commandSink, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction.ProcessData, _itemStateImageList);

				// Now build the page
				page.Rebuild();

				// Add page to the list
				_availablePages.Add(page);
			}
		}

		/// <summary>
		/// Adds a page showing the variables.
		/// </summary>
		/// <param name="menu">Variables to be shown.</param>
		/// <param name="function">Function of the page.</param>
		private void AddVariablePage(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenu menu, DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction function)
		{
			IItemPresenterGroup group = menu as IItemPresenterGroup;
			if (group != null)
			{
				// Build page
				Pages.VariablePage page = new Pages.VariablePage();
				page.Init(_infrastructure, group, _statusProvider, _commandSink, function, _itemStateImageList);

				// Now build the page
				page.Rebuild();

				// Add page to the list
				_availablePages.Add(page);
			}
		}

		/// <summary>
		/// Called when the state of a toolstrip button of the selected page has changed.
		/// Notifies all interested objects that there has been a change in the application area.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Parameters.</param>
		private void OnToolStripButtonStateChanged(object sender, EventArgs e)
		{
			// Toolstrip button changes are reported as SelectedPageChanged. Listeners refresh the
			// same way for either cause.
			if (SelectedPageChanged != null)
			{
				SelectedPageChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Removes all pages which are available.
		/// </summary>
		private void RemovePages()
		{
			// Null before the first Rebuild. In that case nothing is removed and no event is
			// raised.
			if (_availablePages != null)
			{
				// Terminate and dispose all pages
				foreach (Pages.PageBaseControl page in _availablePages)
				{
					// foreach casts every entry to PageBaseControl, so any page added to the list
					// must derive from it. Each page is terminated before it is disposed.
					page.Terminate();
					page.Dispose();
				}
				_availablePages.Clear();
				// Detaches the disposed current page from this control. SelectedPage still returns
				// it until another page is selected.
				Controls.Clear();

				// If we have a page, remove the event handling for toolstrip button changes
				if (_currentPage is IExtendedPage)
				{
					((IExtendedPage)_currentPage).ToolStripButtonStateChanged -= OnToolStripButtonStateChanged;
				}

				// Notify that the page has changed
				if (SelectedPageChanged != null)
				{
					// Raised whenever the list existed, even if it was already empty.
					SelectedPageChanged(this, new EventArgs());
				}
			}
		}

		#endregion
	}
}
