/*
 * Shows the kernel's clipboard nodes as a tree and lets the user paste the selected clipboard node
 * into the selected project node, or drag project nodes in to add them to the clipboard.
 * OnInitialized must run first, because it sets m_Source and m_SOLRIREL, fills the tree through
 * RefreshProject and subscribes to the clipboard's add and clear events. Those events are moved
 * onto the UI thread with BeginInvoke and end in AddProjectNode or ClearProject. Each tree node's
 * Tag holds its clipboard node Id, which GetNodeById searches and AfterSelect maps back to the
 * kernel. OnUnload removes the event subscriptions again.
 */
#pragma warning disable 1591

namespace PWClipboard
{
	using global::PWID.Enumerations;
	using global::PWID.EventArgs;
	using global::PWID.Interfaces;
	using global::IxmeLix5;
	using global::IxmeLix5.ButtonLibrary;
	using global::Microsoft.VisualBasic;
	using global::Microsoft.VisualBasic.CompilerServices;
	using global::System;
	using global::System.Collections;
	using global::System.ComponentModel;
	using global::System.Diagnostics;
	using global::System.Drawing;
	using global::System.Runtime.CompilerServices;
	using global::System.Windows.Forms;

	public class ctrlClipboard : ctrlPWBase
	{		// Fields
		/// <summary>
		/// The values 0 to 5 match the six images keyed in InitializeComponent; AddProjectNode uses
		/// the same numbers as literals for its fallback icons, and ClearProject keeps exactly
		/// those six.
		/// </summary>
		private const int CINTERFACE = 0;
		private const int CDEVICE = 1;
		private const int CGATEWAY = 2;
		private const int CBLOCK = 3;
		private const int CROOT = 4;
		private const int CEMPTY = 5;
		private const int CMAXIMAGE = 6;
		private const int CTYPE_INTERFACE = 0;
		private const int CTYPE_DEVICE = 1;
		private const int CTYPE_GATEWAY = 2;
		private const int CTYPE_BLOCK = 3;
		private const int CTYPE_GROUP = 4;
		private const int CTYPE_COMPANY = 5;
		private string m_HostPcStr;
		private string m_NameStr;
		private string m_DriverStr;
		private string m_DeviceStr;
		private string m_GatewayStr;
		private string[] m_TypeDescriptionStr;
		private clsAddin m_Source;
		/// <summary>
		/// Kernel reference, set in OnInitialized; every handler that reads it assumes
		/// initialization has already run.
		/// </summary>
		private IQuaneVelKernel m_SOLRIREL;
		/// <summary>
		/// Maps a clipboard node Id (the key) to the index of the icon appended for it;
		/// ClearProject replaces it with a new Collection, and RefreshProject calls ClearProject
		/// before the first AddProjectNode.
		/// </summary>
		private Collection m_ImageMapCol;
		private Int32 m_SortedColumn;
		private Boolean m_Connected;
		/// <summary>
		/// Set in Dispose so that work queued by BeginInvoke before disposal does nothing to the
		/// tree.
		/// </summary>
		private Boolean m_Disposed;
		private AddProjectNodeDelegate m_AddProjectNodeDelegate;
		private ClearProjectDelegate m_ClearProjectDelegate;
		private clsControlLanguageHelper m_Language;
		/// <summary>
		/// Area around the last left mouse-down point, one system drag size wide; Rectangle.Empty
		/// means no drag is pending.
		/// </summary>
		private Rectangle m_DragBox;
		/// <summary>
		/// DoubleClick carries no button information, so MouseDown records the button here.
		/// </summary>
		private MouseButtons m_LastMouseButton;
		/// <summary>
		/// Role thresholds filled in OnInitialized at indices 0 to 4; index 2 gates dropping and
		/// index 3 gates starting a drag.
		/// </summary>
		private Boolean[] m_UserFlags;
		
		private System.ComponentModel.IContainer components;
		
		[AccessedThroughProperty("imgTree")]
		private ImageList _imgTree;
		
		[AccessedThroughProperty("btPaste")]
		private CommandButton _btPaste;
		
		[AccessedThroughProperty("treeProject")]
		private ctrlTreeView _treeProject;
		
		[AccessedThroughProperty("picButtons")]
		private ButtonBar _picButtons;

		// Methods
		public ctrlClipboard()
		{
			// Seven slots, indices 0 to 6.
			this.m_TypeDescriptionStr = new String[6 + 1];
			this.m_SortedColumn = -1;
			this.m_LastMouseButton = MouseButtons.None;
			this.m_UserFlags = new Boolean[5 + 1];
			this.InitializeComponent();
			this.m_Disposed = false;
			// Created once so the kernel event handlers can pass the same instances to BeginInvoke
			// on every event.
			this.m_AddProjectNodeDelegate = new AddProjectNodeDelegate(this.AddProjectNode);
			this.m_ClearProjectDelegate = new ClearProjectDelegate(this.ClearProject);
		}
		
		/// <summary>
		/// Setting m_Disposed turns later BeginInvoke calls into AddProjectNode, DeleteProjectNode,
		/// ClearProject or RefreshProject into no-ops.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
				this.m_Disposed = true;
				this.m_Language = null;
			}
			base.Dispose(disposing);
		}

		internal virtual ImageList imgTree
		{
			get
			{
				return this._imgTree;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._imgTree = value;
			}
		}
		
		internal virtual CommandButton btPaste
		{
			get
			{
				return this._btPaste;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// A new delegate instance can still unsubscribe, because delegate equality
				// compares the target and the method; reassigning the button moves the Click
				// handler from the old instance to the new one.
				EventHandler value2 = new EventHandler(this.btPaste_Click);
				if ( this._btPaste != null ) 
				{
					this._btPaste.Click  -=  value2;
				}
				this._btPaste = value;
				if ( this._btPaste != null ) 
				{
					this._btPaste.Click  +=  value2;
				}
			}
		}
		
		internal virtual ctrlTreeView treeProject
		{
			get
			{
				return this._treeProject;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Same pattern for the eight tree events: detach from the old tree, then attach to
				// the new one.
				KeyEventHandler value2 = new KeyEventHandler(this.treeProject_KeyDown);
				TreeViewEventHandler value3 = new TreeViewEventHandler(this.treeProject_AfterSelect);
				MouseEventHandler value4 = new MouseEventHandler(this.treeProject_MouseMove);
				MouseEventHandler value5 = new MouseEventHandler(this.treeProject_MouseUp);
				MouseEventHandler value6 = new MouseEventHandler(this.treeProject_MouseDown);
				DragEventHandler value7 = new DragEventHandler(this.treeProject_DragOver);
				DragEventHandler value8 = new DragEventHandler(this.treeProject_DragDrop);
				EventHandler value9 = new EventHandler(this.treeProject_DoubleClick);
				if ( this._treeProject != null ) 
				{
					this._treeProject.KeyDown  -=  value2;
					this._treeProject.AfterSelect  -=  value3;
					this._treeProject.MouseMove  -=  value4;
					this._treeProject.MouseUp  -=  value5;
					this._treeProject.MouseDown  -=  value6;
					this._treeProject.DragOver  -=  value7;
					this._treeProject.DragDrop  -=  value8;
					this._treeProject.DoubleClick  -=  value9;
				}
				this._treeProject = value;
				if ( this._treeProject != null ) 
				{
					this._treeProject.KeyDown  +=  value2;
					this._treeProject.AfterSelect  +=  value3;
					this._treeProject.MouseMove  +=  value4;
					this._treeProject.MouseUp  +=  value5;
					this._treeProject.MouseDown  +=  value6;
					this._treeProject.DragOver  +=  value7;
					this._treeProject.DragDrop  +=  value8;
					this._treeProject.DoubleClick  +=  value9;
				}
			}
		}
		
		internal virtual ButtonBar picButtons
		{
			get
			{
				return this._picButtons;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._picButtons = value;
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlClipboard));
			this.imgTree = new System.Windows.Forms.ImageList(this.components);
			this.btPaste = new IxmeLix5.ButtonLibrary.CommandButton();
			this.treeProject = new ctrlTreeView();
			this.picButtons = new IxmeLix5.ButtonLibrary.ButtonBar();
			this.picButtons.SuspendLayout();
			this.SuspendLayout();
			//
			//imgTree
			//
			this.imgTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTree.ImageStream")));
			this.imgTree.TransparentColor = System.Drawing.Color.Transparent;
			this.imgTree.Images.SetKeyName(0, "");
			this.imgTree.Images.SetKeyName(1, "");
			this.imgTree.Images.SetKeyName(2, "");
			this.imgTree.Images.SetKeyName(3, "");
			this.imgTree.Images.SetKeyName(4, "");
			this.imgTree.Images.SetKeyName(5, "");
			//
			//btPaste
			//
			this.btPaste.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btPaste.Enabled = false;
			this.btPaste.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btPaste.Location = new System.Drawing.Point(308, 6);
			this.btPaste.Name = "btPaste";
			this.btPaste.Size = new System.Drawing.Size(80, 22);
			this.btPaste.TabIndex = 0;
			this.btPaste.Text = "&Einfügen";
			//
			//treeProject
			//
			this.treeProject.AllowDrop = true;
			this.treeProject.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right);
			this.treeProject.HideSelection = false;
			this.treeProject.ImageIndex = 0;
			this.treeProject.ImageList = this.imgTree;
			this.treeProject.Location = new System.Drawing.Point(0, 0);
			this.treeProject.Name = "treeProject";
			this.treeProject.SelectedImageIndex = 0;
			this.treeProject.Size = new System.Drawing.Size(396, 352);
			this.treeProject.TabIndex = 0;
			//
			//picButtons
			//
			this.picButtons.Controls.Add(this.btPaste);
			this.picButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.picButtons.Location = new System.Drawing.Point(0, 347);
			this.picButtons.Name = "picButtons";
			this.picButtons.Size = new System.Drawing.Size(394, 33);
			this.picButtons.TabIndex = 2;
			this.picButtons.UseMaxLeftOffset = false;
			//
			//ctrlClipboard
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.picButtons);
			this.Controls.Add(this.treeProject);
			this.Name = "ctrlClipboard";
			this.Size = new System.Drawing.Size(394, 380);
			this.picButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Used by DoubleClick to queue AddNode for after the current event.
		/// </summary>
		public delegate void AddNodeDelegate();
		
		/// <summary>
		/// Pastes by passing a fresh GUID, the kernel's selected project node and its selected
		/// clipboard node to ProjectAddClipboardNode; with no clipboard node selected it does
		/// nothing.
		/// </summary>
		private void AddNode()
		{
			try 
			{
				PWDebug.TraceIn();
				// Roles are compared by their underlying enum numbers, so any role numbered at or
				// above FitterRole may paste.
				if ((int)this.m_SOLRIREL.UserRole < (int)QuaneVelEnumUserRole.FitterRole)
				{
					return;
				}
				if ((this.m_SOLRIREL.SelectedClipboardNode != null))
				{
					this.m_SOLRIREL.UserInterface.Action.ProjectAddClipboardNode(clsGuid.GetGuid(), this.m_SOLRIREL.SelectedProjectNode, this.m_SOLRIREL.SelectedClipboardNode);
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

				// Restores the default cursor after an error has been shown.
				Cursor.Current = Cursors.Default;

			}
		}
		
		public delegate void AddProjectNodeDelegate(IQuaneVelClipboardNode node);
		
		/// <summary>
		/// Reads the control's display name, keyed by its type name with "Clipboard" as fallback,
		/// sets the window caption keyed by the control Name, then has the language helper update.
		/// m_Source and m_Language must already be set.
		/// </summary>
		private void SetLanguage()
		{
			String TYPENAME;
			
			TYPENAME = Information.TypeName(this);
			this.m_NameStr = this.m_Source.MainLanguage.GetString(TYPENAME, TYPENAME, "Clipboard");
			
			Wnd.BeginSetCaption(clsGuid.GetGuid(), m_Source.MainLanguage.GetString(this.Name, this.Name, "Clipboard"), null, null);
			
			this.m_Language.Update();
		}
		
		/// <summary>
		/// Depth-first, pre-order search that returns the first node whose Tag, as a string, equals
		/// id, or null. A null node starts at the tree's root collection without testing any node
		/// itself.
		/// </summary>
		private TreeNode GetNodeById(TreeNode node, String id)
		{
			TreeNode functionReturnValue = default(TreeNode);
			IEnumerator nodes_enumerator = default(IEnumerator);
			TreeNodeCollection nodes = default(TreeNodeCollection);
			
			if ( node != null ) 
			{
				if (Conversions.ToString(node.Tag) == id) 
				{
					functionReturnValue = node;
					return functionReturnValue;
				}
			
				nodes = node.Nodes;
			}
			else
			{
				nodes = this.treeProject.Nodes;
			}
			
			try 
			{
		
				nodes_enumerator = nodes.GetEnumerator();
				while (nodes_enumerator.MoveNext()) 
				{
					TreeNode subnode = (TreeNode)nodes_enumerator.Current;
					node = this.GetNodeById(subnode, id);
					if ( node != null ) 
					{
						functionReturnValue = node;
						return functionReturnValue;
					}
				}
			}
			finally 
			{
				if (nodes_enumerator is IDisposable) 
				{
					(nodes_enumerator as IDisposable).Dispose();
				}
			}
			
			functionReturnValue = null;
			return functionReturnValue;
		}

		/// <summary>
		/// Replaces the text taken from the catalogue object's name with the clipboard node's
		/// Caption.
		/// </summary>
		private void SetNodeCaption(TreeNode node, IQuaneVelClipboardNode clipnode)
		{
			String caption = "";
			
			caption = clipnode.Caption;
			node.Text = caption;
		}
		
		/// <summary>
		/// Adds a tree node only for a visible clipboard node. It attaches under the nearest
		/// visible ancestor already in the tree and picks an icon from the node's own Icon or from
		/// its protocol counts. Any failure is shown and not rethrown.
		/// </summary>
		private void AddProjectNode(IQuaneVelClipboardNode clipnode)
		{
			Int32 idx;
			String parentnode;
			try 
			{

				PWDebug.TraceIn();
				if (!this.m_Disposed)
				{
					TreeNode parent;
					TreeNode node;
					
					parentnode = "";
		
					if ( clipnode.Visible ) 
					{
						if ( clipnode.Parents.Count > 0 ) 
						{
							// Follows only the first-parent chain and skips hidden ancestors; for
							// example, C with hidden parent B and visible grandparent A goes under
							// A.
							IQuaneVelClipboardNode parentclip = clipnode.Parents[0];
							while (true)
							{
								if ( parentclip.Visible ) 
								{
									parentnode = parentclip.Id;
									break;
								}
								if ( parentclip.Parents.Count <= 0 ) 
								{
									break;
								}
								parentclip = parentclip.Parents[0];
							}
						}

						// When no visible ancestor exists, parentnode keeps its initial value, and
						// a null result from this lookup puts the node at root level.
						parent = this.GetNodeById(null, parentnode);
		
						if ( clipnode.Icon != null ) 
						{
							// A custom icon is appended after the six fixed images, so its index
							// is 6 or higher; ClearProject trims these off again.
							this.imgTree.Images.Add(clipnode.Icon);
							idx = this.imgTree.Images.Count - 1;
							// Collection keys must be unique, so a repeated Id makes this Add
							// throw, and the outer catch shows the error.
							this.m_ImageMapCol.Add(idx, clipnode.Id, null, null);
						}
						else
						{
							// Fallback by protocol counts: required 0 and supported 3 gives 0,
							// required 2 and supported 0 gives 1, required 2 and supported 1 gives
							// 2, and both 0 gives 5.
							idx = 2; //gateway
							if (clipnode.CatalogueObject.RequiredProtocols.Count == 0)
							{
								if (clipnode.CatalogueObject.SupportedProtocols.Count == 0)
								{
									idx = 5; //empty
								}
								else
								{
									idx = 0;
								}
							}
							else if ( clipnode.CatalogueObject.SupportedProtocols.Count == 0 ) 
							{
								idx = 1;
							}
						}

						if ( parent != null ) 
						{
							node = parent.Nodes.Add(clipnode.CatalogueObject.Name);
						}
						else
						{
							node = this.treeProject.Nodes.Add(clipnode.CatalogueObject.Name);
						}
						// The Id stored in Tag is how GetNodeById and AfterSelect find the
						// clipboard node again.
						node.Tag = clipnode.Id;
						node.ImageIndex = idx;
						node.SelectedImageIndex = idx;
						this.SetNodeCaption(node, clipnode);
						
						if ( parent != null ) 
						{
							parent.Expand();
							this.treeProject.SortChildNodes(parent);
						}
						
						// Nodes[0] always exists here, because a node was just added at root level
						// or under a root. When this changes the selection, AfterSelect reports it
						// to the kernel.
						this.treeProject.SelectedNode = this.treeProject.Nodes[0];
						this.btPaste.Enabled = (int)this.m_SOLRIREL.UserRole > (int)QuaneVelEnumUserRole.FitterRole;
					}
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				
				PWDebug.ShowException(ex);
			}
		}
		
		/// <summary>
		/// Removes the tree node with the given Id if one is found, ignoring errors from the
		/// removal, then disables paste when the root collection is empty.
		/// </summary>
		private void DeleteProjectNode(String id)
		{
			try 
			{
				TreeNode node;
				Boolean nonodes;
				PWDebug.TraceIn();
				if (!this.m_Disposed )
				{
					IEnumerator nodes_enumerator = default(IEnumerator);
		
					nonodes = false;
		
					node = this.GetNodeById(null, id);
					if (node != null)
					{
						try 
						{
							this.treeProject.Nodes.Remove(node);
						}
						catch (System.Exception)
						{
						}
					}
					
					try 
					{
						nodes_enumerator = this.treeProject.Nodes.GetEnumerator();
						while (nodes_enumerator.MoveNext()) 
						{
							node = (TreeNode)nodes_enumerator.Current;
							// Becomes true as soon as one root node exists; the loop only checks
							// for a first element.
							nonodes = true;
							break;
						}
					}
					finally 
					{
						if (nodes_enumerator is IDisposable) 
						{
							(nodes_enumerator as IDisposable).Dispose();
						}
					}
					if (nonodes == false) 
					{
						this.btPaste.Enabled = false;
					}
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

			}
		}
		
		/// <summary>
		/// Rebuilds the tree from the kernel's clipboard in collection order. A child listed before
		/// its parent finds no parent node and lands at root level.
		/// </summary>
		private void RefreshProject()
		{
			try 
			{
				Int32 I;
				PWDebug.TraceIn();
				if( !this.m_Disposed )
				{
		
					this.ClearProject();
					
					System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelClipboardNode> clipnodes = this.m_SOLRIREL.Clipboard.Collection;
					Int32 last = clipnodes.Count - 1;
					for (I = 0; I <= last; I++)
					{
						this.AddProjectNode(clipnodes[I]);
					}
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

			}
		}
		
        public delegate void RefreshProjectDelegate();

		public delegate void ClearProjectDelegate();
		
		/// <summary>
		/// Empties the tree, drops every appended icon beyond the six fixed images and starts a new
		/// Id-to-index map.
		/// </summary>
		private void ClearProject()
		{
			try 
			{

				PWDebug.TraceIn();
				if ( !this.m_Disposed)
				{
					this.treeProject.Nodes.Clear();
					// With 9 images, this removes indices 8, 7 and 6, leaving 6.
					while (this.imgTree.Images.Count > ( 5 + 1 ) ) 
					{
						this.imgTree.Images.RemoveAt(this.imgTree.Images.Count - 1);
					}
					
					this.m_ImageMapCol = new Collection();
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

			}
		}
		
		protected override string IQuaneVelDescriptor_Id
		{
			get
			{
				return "{9CC55696-5F1F-4144-A5A4-304883C72708}";
			}
		}
		
		public override string IQuaneVelInfomation_Name
		{
			get
			{
				return this.m_NameStr;
			}
		}
		
		public override System.Drawing.Icon IQuaneVelInfomation_Icon
		{
			get
			{
				// Loads the icon from the resource named CLIPBOARD.ICO, scoped by this type's
				// namespace, and returns a new instance on each call.
				return new Icon(this.GetType(), "CLIPBOARD.ICO");
			}
		}
		
		/// <summary>
		/// Sets up the source, registers this window's Id, creates the language helper and kernel
		/// reference, fills the tree, then subscribes to clipboard events. Returns false if any
		/// step throws.
		/// </summary>
		protected override Boolean OnInitialized()
		{
			Boolean functionReturnValue = false;
			try 
			{

				PWDebug.TraceIn();
				this.m_Source = (clsAddin)this.Source;
				m_Source.ClipboardWndId = Wnd.Id;
		
				this.m_Language = new clsControlLanguageHelper(m_Source.MainLanguage, this, null);
				this.m_SOLRIREL = this.m_Source.PWPOUiKernel.QuaneVelKernel;
		
				this.RefreshProject();
		
				this.m_SOLRIREL.Clipboard.AddClipboardNodeEvent += this.Clipboard_AddClipboardtNode;

				this.m_SOLRIREL.Clipboard.ClearEvent += this.Clipboard_Clear;

				// Get user flags.
				this.m_UserFlags[0] = (int)this.m_SOLRIREL.UserRole >= (int)QuaneVelEnumUserRole.ServiceRole;
				this.m_UserFlags[1] = (int)this.m_SOLRIREL.UserRole >= (int)QuaneVelEnumUserRole.SpecialistRole;
				this.m_UserFlags[2] = (int)this.m_SOLRIREL.UserRole >= (int)QuaneVelEnumUserRole.FitterRole;
				this.m_UserFlags[3] = (int)this.m_SOLRIREL.UserRole >= (int)QuaneVelEnumUserRole.EngineerRole;
				this.m_UserFlags[4] = (int)this.m_SOLRIREL.UserRole >= (int)QuaneVelEnumUserRole.ExpertRole;
		
				this.SetLanguage();
		
				functionReturnValue = true;
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

			}
			return functionReturnValue;
		}

		/// <summary>
		/// Runs its cleanup only when the base allows unloading: unsubscribes both kernel events so
		/// they no longer reach this control, then clears the registered window Id.
		/// </summary>
		protected override Boolean OnUnload()
		{
			Boolean functionReturnValue = false;
			try 
			{

				PWDebug.TraceIn();
				if ( base.OnUnload() )
				{
					this.m_SOLRIREL.Clipboard.AddClipboardNodeEvent -= this.Clipboard_AddClipboardtNode;

					this.m_SOLRIREL.Clipboard.ClearEvent -= this.Clipboard_Clear;

					this.m_Source.ClipboardWndId = "";
					this.m_Source = null;
		
					functionReturnValue = true;
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

			}
			return functionReturnValue;
		}
		
		/// <summary>
		/// Sets the main language to this control's LCID before SetLanguage, so the lookups use the
		/// new language.
		/// </summary>
		protected override void OnLanguage()
		{
			try 
			{
				PWDebug.TraceIn();
				base.OnLanguage();
				this.m_Source.MainLanguage.SetLanguageLcid(this.Language);
				this.SetLanguage();
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

			}
		}
		
		/// <summary>
		/// May be called off the UI thread, so it queues AddProjectNode through BeginInvoke without
		/// waiting; unsuccessful actions are ignored.
		/// </summary>
		private void Clipboard_AddClipboardtNode(Object sender, QuaneVelEventActionClipboardNodeArgs e)
		{
			try 
			{
				PWDebug.TraceIn();
				if ( e.Success ) 
				{
					this.BeginInvoke(this.m_AddProjectNodeDelegate, e.ClipboardNode);
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

			}
		}
		
		/// <summary>
		/// Queues ClearProject on the UI thread, but only for a successful clear.
		/// </summary>
		private void Clipboard_Clear(Object sender, QuaneVelEventActionBaseArgs e)
		{
			try 
			{
				PWDebug.TraceIn();
				if ( e.Success ) 
				{
				this.BeginInvoke(this.m_ClearProjectDelegate);
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

			}
		}
		
		/// <summary>
		/// Ctrl+V counts only when neither Alt nor Shift is held; setting Handled stops further
		/// processing of the key.
		/// </summary>
		private void treeProject_KeyDown(Object sender, KeyEventArgs e)
		{
			try 
			{
				PWDebug.TraceIn();
				Boolean ctrl = false;
				if ( !e.Alt & !e.Shift ) 
				{
					ctrl = e.Control;
				}
		
				if (ctrl)
				{
					switch (e.KeyCode) 
					{
						case Keys.V:
							if ((int)this.m_SOLRIREL.UserRole >= (int)QuaneVelEnumUserRole.FitterRole)
							{
								this.AddNode();
								e.Handled = true;
							}
							
							break;
					}
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)

			{
				PWDebug.ShowException(ex);

				Cursor.Current = Cursors.Default;

			}
		}
		
		/// <summary>
		/// Looks up the clipboard node whose Id is in the selected node's Tag and passes it, or
		/// null, to the kernel as the selected clipboard node, which AddNode later reads.
		/// </summary>
		private void treeProject_AfterSelect(Object sender, TreeViewEventArgs e)
		{
			try 
			{

				PWDebug.TraceIn();
				IQuaneVelClipboardNode node = null;
				String nodeId = Conversions.ToString(this.treeProject.SelectedNode.Tag);
				if ( nodeId != "" ) 
				{
					node = this.m_SOLRIREL.Clipboard.GetClipboardNode(nodeId);
				}
				this.m_SOLRIREL.BeginSetSelectedClipboardNode(clsGuid.GetGuid(), node, null, null);
				PWDebug.TraceOut();

			}

			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

			}
		}
		
		/// <summary>
		/// Starts a drag only for users with flag 3 who hold the left button and have moved outside
		/// m_DragBox. It drags the node's Tag (its Id) as data with the Move effect.
		/// </summary>
		private void treeProject_MouseMove(Object sender, MouseEventArgs e)
		{
			TreeNode node;
			
			if (this.m_UserFlags[3] && e.Button == MouseButtons.Left && this.m_DragBox != Rectangle.Empty & this.m_DragBox.Contains(e.X, e.Y) == false) 
			{
				node = this.treeProject.GetNodeAt(new Point(e.X, e.Y));
				if (node != null) 
				{
					this.treeProject.DoDragDrop(node.Tag, DragDropEffects.Move);
				}
			}
		}
		
		private void treeProject_MouseUp(Object sender, MouseEventArgs e)
		{
			this.m_DragBox = Rectangle.Empty;
		}
		
		/// <summary>
		/// Selects the node under the pointer for any button, then centres the drag box on a left
		/// click. Example: with a 4x4 drag size, a click at (100,50) gives a box from (98,48);
		/// moving to (103,50) leaves it and starts a drag.
		/// </summary>
		private void treeProject_MouseDown(Object sender, MouseEventArgs e)
		{
			this.m_LastMouseButton = e.Button;
			TreeNode node = this.treeProject.GetNodeAt(new Point(e.X, e.Y));
			if ( node != null ) 
			{
				this.treeProject.SelectedNode = node;
			}
			if (e.Button == MouseButtons.Left) 
			{
				this.m_DragBox = new Rectangle(new Point(e.X - (Int32)System.Math.Round((Double)SystemInformation.DragSize.Width / 2), e.Y - (Int32)System.Math.Round((Double)SystemInformation.DragSize.Height / 2)), SystemInformation.DragSize);
				return;
			}
			this.m_DragBox = Rectangle.Empty;
		}
		
		/// <summary>
		/// Allows Move only for text data naming a known project node that is not
		/// BusesLogicalNodeTyp. A failing lookup is swallowed and treated as an unknown node.
		/// </summary>
		private void treeProject_DragOver(Object sender, DragEventArgs e)
		{
			try 
			{
				PWDebug.TraceIn();
				if (e.Data.GetDataPresent(DataFormats.Text))
				{
					String sid = Conversions.ToString(e.Data.GetData(DataFormats.Text));
		
					IQuaneVelProjectNode projectnode = null;
					try 
					{
						projectnode = this.m_SOLRIREL.Project.GetProjectNode(sid);
					}
					catch (System.Exception)
					{
				
					}
					if (projectnode != null && projectnode.NodeTyp != QuaneVelEnumProjectNodeTyp.BusesLogicalNodeTyp)
					{
						e.Effect = DragDropEffects.Move;
		
					}
		
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				
				PWDebug.ShowException(ex);
			}
		}
		
		/// <summary>
		/// For users with flag 2, adds the dropped project node to the clipboard through the UI
		/// action, but only if its catalogue object supports ParameterUseCase; lookup errors count
		/// as no node.
		/// </summary>
		private void treeProject_DragDrop(Object sender, DragEventArgs e)
		{
			try 
			{
				PWDebug.TraceIn();
				if (this.m_UserFlags[2])
				{
		
					if (e.Data.GetDataPresent(DataFormats.Text))
					{
						String sid;
						IQuaneVelProjectNode projectnode = null;
						sid = Conversions.ToString(e.Data.GetData(DataFormats.Text));
		
						try 
						{
							projectnode = this.m_SOLRIREL.Project.GetProjectNode(sid);
						}
						catch (System.Exception)
						{

						}
						if (projectnode != null && projectnode.CatalogueObject.UseCaseSupported(QuaneVelEnumDeviceUseCase.ParameterUseCase))
						{
						this.m_SOLRIREL.UserInterface.Action.ClipboardAddProjectNode(clsGuid.GetGuid(), projectnode);
		
						}
		
					}
				}
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

				Cursor.Current = Cursors.Default;

			}
		}
		
		/// <summary>
		/// Acts only when MouseDown recorded the left button, and queues AddNode through
		/// BeginInvoke so it runs after this handler returns.
		/// </summary>
		private void treeProject_DoubleClick(Object sender, EventArgs e)
		{
			try 
			{

				PWDebug.TraceIn();
				if (this.m_LastMouseButton == MouseButtons.Left)
				{
					this.BeginInvoke(new AddNodeDelegate(this.AddNode));				
				}
				PWDebug.TraceOut();

			}

			catch(System.Exception ex)
			{

				PWDebug.ShowException(ex);

				Cursor.Current = Cursors.Default;

			}
		}
		
		/// <summary>
		/// Same paste path as Ctrl+V, but without the role check in the key handler; AddNode's own
		/// role check still applies.
		/// </summary>
		private void btPaste_Click(Object sender, EventArgs e)
		{
			try 
			{
				PWDebug.TraceIn();
				this.AddNode();
				PWDebug.TraceOut();

			}
			catch(System.Exception ex)
			{
				PWDebug.ShowException(ex);

				Cursor.Current = Cursors.Default;

			}
		}

	}
}
#pragma warning restore 1591
