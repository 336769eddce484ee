/*
 * Shows a list of catalogue items in a DevExpress grid whose columns are all unbound:
 * CustomUnboundColumnData reads each cell from the item and its Node, and CustomDrawCell paints
 * the device cell as an icon followed by the name. SetDeviceList binds the list to the grid and
 * keeps the same reference in m_List, which the SelectedItem setter searches under the same lock.
 * Grid events are turned into the control's own events: a focus change raises ItemSelected, a
 * double-click raises ItemDblClicked, a right-click on a row raises ItemShowContextMenu, and a row
 * count change raises ItemCountChanged. A checkbox edit is posted straight to the data, which
 * raises ItemCheckedChanged. SetMode decides whether the check column is shown and whether rows
 * can be dragged.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Interfaces;
using IxmeLix.Catalogue.Classes;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace IxmeLix.Catalogue.Controls
{
    public partial class ctrlDeviceList : UserControl
    {
        /// <summary>
        /// Set only by SetMode, and true only when dragging was requested together with Catalogue
        /// mode; gridDataView_MouseMove reads it before starting a drag.
        /// </summary>
        private bool m_DragAllowed = false;
        /// <summary>
        /// Same reference as the grid's DataSource, and null until SetDeviceList is called;
        /// positions in it are data-source indexes, not view row handles.
        /// </summary>
        private IList<clsCatalogueItem> m_List = null;
        /// <summary>
        /// Guards the swap of m_List in SetDeviceList against the search over m_List in the
        /// SelectedItem setter.
        /// </summary>
        private object m_LockObject = new object();
        private enumCtrlMode m_Mode = enumCtrlMode.Catalogue;

        public ctrlDeviceList()
        {
            InitializeComponent();
            // Copies the family and point size of the system menu font into the control, then into
            // the cell appearance of every column, so the grid text matches the menus.
            Font = new Font(SystemInformation.MenuFont.FontFamily, SystemInformation.MenuFont.SizeInPoints, FontStyle.Regular, GraphicsUnit.Point);
            foreach (GridColumn column in gridDataView.Columns)
            {
                column.AppearanceCell.Font = Font;
            }
        }

        public event EventHandler ItemCheckedChanged;

        public event EventHandler ItemCountChanged;


        public event EventHandler ItemDblClicked;

        public event EventHandler ItemSelected;


        public event EventHandler<MouseEventArgs> ItemShowContextMenu;

        /// <summary>
        /// Counts the whole bound list, ignoring any find-panel filter, and gives 0 when no list is
        /// bound.
        /// </summary>
        public int AllItemCount
        {
            get
            {
                int totalItemCount = 0;
                if (m_List != null)
                {
                    totalItemCount = m_List.Count;
                }

                return totalItemCount;
            }
        }

        /// <summary>
        /// Counts the rows the view currently shows, so it falls below AllItemCount while a find
        /// filter hides rows; for example, 10 items with 3 matches give 10 and 3.
        /// </summary>
        public int ItemCount
        {
            get
            {
                return gridDataView.RowCount;
            }
        }

        public bool SearchPanelVisible
        {
            get
            {
                return gridDataView.OptionsFind.AlwaysVisible;
            }

            set
            {
                gridDataView.OptionsFind.AlwaysVisible = value;
            }
        }

        /// <summary>
        /// Gives null when no row is focused or the focused row is not a clsCatalogueItem; any
        /// exception from the lookup is swallowed and the VB error state is set and then cleared.
        /// </summary>
        public clsCatalogueItem SelectedCatalogueItem
        {
            get
            {
                clsCatalogueItem selItem = null;
                try
                {
                    selItem = gridDataView.GetRow(gridDataView.FocusedRowHandle) as clsCatalogueItem;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                return selItem;
            }
        }

        /// <summary>
        /// Uses the same focused-row lookup as SelectedCatalogueItem but hands back the item's
        /// Node, or null when there is no item.
        /// </summary>
        public IQuaneVelCatalogueNode SelectedItem
        {
            get
            {
                IQuaneVelCatalogueNode result = default;
                clsCatalogueItem catalogueItem = null;
                try
                {
                    catalogueItem = gridDataView.GetRow(gridDataView.FocusedRowHandle) as clsCatalogueItem;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                if (catalogueItem != null)
                {
                    result = catalogueItem.Node;
                }

                return result;
            }

            // A null value selects the first item's node when the list is not empty. Nothing
            // changes when the node is already selected or is not in the list. The linear search
            // finds the data-source index, and GetRowHandle turns it into the view's row handle,
            // which can differ from the index because the view sorts by device.
            set
            {
                int selectedRow = -1;
                lock (m_LockObject)
                {
                    if (m_List != null)
                    {
                        if (value == null && m_List.Count > 0)
                        {
                            value = m_List[0].Node;
                        }

                        // Compares by reference, and reads the current selection while the lock is
                        // held.
                        if (value != null && value != SelectedItem)
                        {
                            int loopTo = m_List.Count - 1;
                            for (int indexRow = 0; indexRow <= loopTo; indexRow++)
                            {
                                if (m_List[indexRow].Node == value)
                                {
                                    selectedRow = gridDataView.GetRowHandle(indexRow);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Focus is moved outside the lock, so the FocusedRowChanged handler, and with it
                // ItemSelected, runs without the lock held.
                if (selectedRow >= 0)
                {
                    try
                    {
                        gridDataView.FocusedRowHandle = selectedRow;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        PWDebug.ShowException(ex);
                        ProjectData.ClearProjectError();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the find-panel text, which removes the filter it applied.
        /// </summary>
        public void ResetFilter()
        {
            gridDataView.ApplyFindFilter("");
        }

        /// <summary>
        /// Saves the active filter before loading the layout from the registry and puts it back
        /// afterwards, so a stored layout cannot replace the current filter. A failed load is shown
        /// through PWDebug, and the filter is still restored.
        /// </summary>
        public void RestoreLayout(string path)
        {
            var activeFilterCriteria = gridDataView.ActiveFilterCriteria;
            try
            {
                gridDataView.RestoreLayoutFromRegistry(path);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                PWDebug.ShowException(ex);
                ProjectData.ClearProjectError();
            }

            gridDataView.ActiveFilterCriteria = activeFilterCriteria;
        }

        /// <summary>
        /// Writes the view layout to the given registry path; a failure is shown through PWDebug
        /// and is not rethrown.
        /// </summary>
        public void SaveLayout(string path)
        {
            try
            {
                gridDataView.SaveLayoutToRegistry(path);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                PWDebug.ShowException(ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// The second argument of each lookup is the caption used when no translation exists; the
        /// check column has no caption to set.
        /// </summary>
        public void SetLanguage(clsControlLanguageHelper lang)
        {
            gridColDevice.Caption = lang.GetString("flxModuleDevName", "Device");
            gridColProtocol.Caption = lang.GetString("flxModuleProtocol", "Protocol");
            gridColVendor.Caption = lang.GetString("flxModuleVendor", "Vendor");
            gridColGroup.Caption = lang.GetString("flxModuleGroup", "Group");
            gridColDeviceVersion.Caption = lang.GetString("flxModuleDevVersion", "Device version");
            gridColFDTVersion.Caption = lang.GetString("flxModuleFDTVersion", "FDT version");
            gridColDtmVersion.Caption = lang.GetString("flxModuleDTMVersion", "DTM version");
        }

        /// <summary>
        /// Columns[0] is the check column, shown only in CatalogueAdmin mode, while dragging is
        /// only possible in Catalogue mode, so both are never on together.
        /// </summary>
        public void SetMode(enumCtrlMode mode, bool dragallowed)
        {
            gridDataView.Columns[0].Visible = mode == enumCtrlMode.CatalogueAdmin;
            m_DragAllowed = dragallowed && mode == enumCtrlMode.Catalogue;
        }

        /// <summary>
        /// The list is swapped and the grid refreshed under the lock. ItemSelected is raised for
        /// any non-null list, even an empty one, so listeners may find SelectedItem null; passing
        /// null clears the grid without raising it.
        /// </summary>
        public void SetDeviceList(IList<clsCatalogueItem> list)
        {
            lock (m_LockObject)
            {
                m_List = list;
                gridData.DataSource = list;
                gridData.RefreshDataSource();
            }

            if (list != null)
            {
                ItemSelected?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Only the device column is drawn by hand: a square icon as wide as the cell is high sits
        /// at the left, and the name fills the rest, one pixel to the right, on a single line
        /// trimmed with an ellipsis. For a 154 by 20 cell, the icon is 20 by 20 and the text starts
        /// at X+21 with a width of 132. Setting Handled stops the default text from being drawn
        /// over it.
        /// </summary>
        private void gridDataView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.AbsoluteIndex == CCOL_DEVICE)
            {
                var catalogItem = gridDataView.GetRow(e.RowHandle) as clsCatalogueItem;
                if (catalogItem is object)
                {
                    var imageRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Height, e.Bounds.Height);
                    var format = new StringFormat();
                    e.Graphics.DrawIcon(catalogItem.Node.Icon, imageRect);
                    var txtRect = new Rectangle(e.Bounds.X + e.Bounds.Height + 1, e.Bounds.Y, e.Bounds.Width - e.Bounds.Height - 2, e.Bounds.Height);
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    e.Graphics.DrawString(catalogItem.Node.Name, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), txtRect, format);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Every column is unbound, and AbsoluteIndex matches the CCOL constants because the
        /// designer adds the columns in that order; rows that are not clsCatalogueItem get no
        /// value.
        /// </summary>
        private void gridDataView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            var catalogItem = e.Row as clsCatalogueItem;
            if (catalogItem is object)
            {
                var node = catalogItem.Node;
                if (e.IsGetData)
                {
                    int argIndex = e.Column.AbsoluteIndex;
                    switch (argIndex)
                    {
                        case CCOL_CHECKED:
                            {
                                e.Value = catalogItem.Checked;
                                break;
                            }
                        case CCOL_DEVICE:
                            {
                                e.Value = node.Name;
                                break;
                            }

                        case CCOL_PROTOCOL:
                            {
                                // Required protocols are joined with "; ", then " - " comes before
                                // the supported ones, but only if some text already exists. For
                                // example, required A, B and supported C, D give "A; B - C; D",
                                // and no required protocols give "C; D".
                                string protoString = "";
                                int loopTo = node.RequiredProtocols.Count - 1;
                                for (int indexProto = 0; indexProto <= loopTo; indexProto++)
                                {
                                    if (indexProto > 0)
                                    {
                                        protoString += "; ";
                                    }

                                    protoString += node.RequiredProtocols[indexProto].Name;
                                }

                                int loopTo1 = node.SupportedProtocols.Count - 1;
                                for (int indexProto = 0; indexProto <= loopTo1; indexProto++)
                                {
                                    if (indexProto > 0)
                                    {
                                        protoString += "; ";
                                    }
                                    else if (!string.Equals(protoString, "", StringComparison.Ordinal))
                                    {
                                        protoString += " - ";
                                    }

                                    protoString += node.SupportedProtocols[indexProto].Name;
                                }

                                e.Value = protoString;
                                break;
                            }

                        case CCOL_VENDOR:
                            {
                                e.Value = node.Vendor;
                                break;
                            }

                        case CCOL_GROUP:
                            {
                                e.Value = node.Group;
                                break;
                            }

                        case CCOL_DEVVERSION:
                            {
                                e.Value = node.DeviceTypeVersionDisplayString();
                                break;
                            }

                        case CCOL_FDTVERSION:
                            {
                                e.Value = node.SpecVersion;
                                break;
                            }

                        case CCOL_DTMVERSION:
                            {
                                e.Value = node.DTMVersionDisplayString();
                                break;
                            }
                    }
                }

                // Only the check column accepts edits. ItemCheckedChanged is raised only when the
                // stored flag really changes, and the grid's event args are passed on unchanged.
                if (e.IsSetData)
                {
                    switch (e.Column.AbsoluteIndex)
                    {
                        case CCOL_CHECKED:
                            {
                                bool value = (bool)e.Value;
                                if (catalogItem.Checked != value)
                                {
                                    catalogItem.Checked = value;
                                    ItemCheckedChanged?.Invoke(this, e);
                                }

                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// The double-click is passed on only when the focused row holds a catalogue item, which
        /// skips clicks while no data row is focused.
        /// </summary>
        private void gridDataView_DoubleClick(object sender, EventArgs e)
        {
            if (gridDataView.GetRow(gridDataView.FocusedRowHandle) is clsCatalogueItem)
            {
                ItemDblClicked?.Invoke(this, e);
            }
        }

        /// <summary>
        /// ItemSelected is raised only when the newly focused row is a catalogue item.
        /// </summary>
        private void gridDataView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (gridDataView.GetRow(gridDataView.FocusedRowHandle) is clsCatalogueItem)
            {
                ItemSelected?.Invoke(this, e);
            }
        }

        /// <summary>
        /// A right-click on a data row focuses that row first, so SelectedItem already returns the
        /// clicked row when ItemShowContextMenu handlers run; right-clicks outside data rows are
        /// ignored.
        /// </summary>
        private void gridDataView_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    {
                        var hi = gridDataView.CalcHitInfo(e.Location);
                        if (hi.InDataRow)
                        {
                            if (hi.RowHandle != gridDataView.FocusedRowHandle)
                            {
                                gridDataView.FocusedRowHandle = hi.RowHandle;
                            }

                            ItemShowContextMenu?.Invoke(this, e);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// A drag starts as soon as the mouse moves over a data row with the left button held. Only
        /// the node's Id is carried as the drag data, with the Move effect, and DoDragDrop does not
        /// return until the drop ends.
        /// </summary>
        private void gridDataView_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_DragAllowed && e.Button == MouseButtons.Left)
            {
                var hi = gridDataView.CalcHitInfo(e.Location);
                if (hi.InDataRow)
                {
                    var catalogItem = gridDataView.GetRow(hi.RowHandle) as clsCatalogueItem;
                    if (catalogItem is object)
                    {
                        gridData.DoDragDrop(catalogItem.Node.Id, DragDropEffects.Move);
                    }
                }
            }
        }

        /// <summary>
        /// Fires whenever the view's row count changes, such as when the find filter is changed or
        /// a new list is bound.
        /// </summary>
        private void gridDataView_RowCountChanged(object sender, EventArgs e)
        {
            ItemCountChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Posts the checkbox value to the data source at once, without waiting for the editor to
        /// close, which runs the IsSetData path and raises ItemCheckedChanged.
        /// </summary>
        private void RepositoryItemCheckEdit_EditValueChanged(object sender, EventArgs e)
        {
            gridDataView.PostEditor();
        }
    }
}
