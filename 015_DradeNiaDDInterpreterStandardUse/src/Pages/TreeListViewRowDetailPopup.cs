/*
 * Builds a small read-only two-column grid that describes one tree list row's item: each row holds
 * a localized label and a value read from string-keyed additional info on the item presenter. The
 * constructor sets the widths, creates a LocalizationHelper and calls FillDetails. FillDetails
 * picks one of four builders by presenter kind (primitive or complex) and by the IsProcessData
 * flag, and each builder then branches on the IsRecord and IsArray flags. The resulting ListEntry
 * list is bound through a BindingSource, and the grid's RowsAdded and Paint handlers then fit the
 * control's height and width to the rows. Missing info is read as -1 for numbers and flags and as
 * "?" for text, and several rows are skipped on those values, while leaving the grid with the
 * mouse closes the hosting drop-down.
 */
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using Parameter = DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
	/// <summary>
	/// User control shown inside a ToolStripDropDown; it is filled once, at construction, and
	/// offers no editing.
	/// </summary>
	internal class TreeListViewRowDetailPopup : UserControl
	{
		/// <summary>
		/// Source of every label and format string; it must be set before any fill method runs,
		/// since each one reads it.
		/// </summary>
		private readonly TreeListViewRowDetailPopup.LocalizationHelper _loc;

		/// <summary>
		/// Drop-down that hosts this control; it is cleared after the first close so that later
		/// mouse-leave events do nothing.
		/// </summary>
		private ToolStripDropDown _popup;

		/// <summary>
		/// Owns the BindingSource created in FillDetails, so disposing the control also disposes
		/// the binding.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Grid showing the entries; its RowsAdded, Paint and MouseLeave events are wired in
		/// InitializeComponent.
		/// </summary>
		private DataGridViewDoubleBuffered dataGridViewDetails;

		/// <summary>
		/// Bound to ListEntry.Name through the DataPropertyName "Name" and shows the localized
		/// label.
		/// </summary>
		private DataGridViewTextBoxColumn NameColumn;

		/// <summary>
		/// Bound to ListEntry.Value through the DataPropertyName "Value" and shows the item's value
		/// text.
		/// </summary>
		private DataGridViewTextBoxColumn ValueColumn;

		/// <summary>
		/// The order of steps matters: InitializeComponent creates the grid and columns that the
		/// following lines configure, and FillDetails comes last because the fill methods read
		/// _loc. With Width 300 and NameColumn's minimum of 70, ValueColumn gets a minimum of 300 -
		/// 70 = 230, so the two minimums add up to the initial width.
		/// </summary>
		public TreeListViewRowDetailPopup(IItemPresenter presenter, ILanguageService languageService, ToolStripDropDown popup)
		{
			this.InitializeComponent();
			// Assigned after InitializeComponent, which does not touch it; this container later
			// receives the BindingSource from FillDetails.
			this.components = new Container();
			base.Width = 300;
			// Keeps the columns to the two designer-made ones; with generation on, the grid would
			// add further columns for the public ListEntry properties, such as FontStyle.
			this.dataGridViewDetails.AutoGenerateColumns = false;
			this.NameColumn.MinimumWidth = 70;
			this.ValueColumn.MinimumWidth = base.Width - 70;
			this._loc = new TreeListViewRowDetailPopup.LocalizationHelper(languageService);
			this._popup = popup;
			this.FillDetails(presenter);
		}

		/// <summary>
		/// Appends the transform, unit and number format rows for a primitive item to the given
		/// list in place. Every primitive branch calls it after its own rows and before its final
		/// raw data row. For example, a missing or unparseable transformer flag gives -1 and adds
		/// neither the flag row nor the transform rows.
		/// </summary>
		private void AddNumericPresenterInfo(IPrimitiveItemPresenter itemPresenter, List<TreeListViewRowDetailPopup.ListEntry> detailsList)
		{
			int valueTransformerSpecifiedFlag = this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.ValueTransformerSpecified);
			if (valueTransformerSpecifiedFlag != -1)
			{
				// The flag row is shown for 0 as well as 1, formatted through BoolValueFormat;
				// only 1 adds the three transform rows below.
				detailsList.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ValueTransformerSpecified, string.Format(this._loc.BoolValueFormat, valueTransformerSpecifiedFlag)));
				if (valueTransformerSpecifiedFlag == 1)
				{
					// These values are read as text and never parsed, so they appear exactly as
					// the presenter supplies them, or as "?" when absent.
					string valueTransformerOffset = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.ValueTransformerOffset);
					string valueTransformerScalingFactor = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.ValueTransformerScalingFactor);
					string notTransformedValue = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.NotTransformedValue);
					// Rows are added as not-transformed value, offset, scaling factor, whatever
					// order they were read in; calling ToString with a culture on a string yields
					// the same text.
					detailsList.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.NotTransformedValue, notTransformedValue.ToString(CultureInfo.InvariantCulture)));
					detailsList.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ValueTransformerOffset, valueTransformerOffset.ToString(CultureInfo.InvariantCulture)));
					detailsList.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ValueTransformerScalingFactor, valueTransformerScalingFactor.ToString(CultureInfo.InvariantCulture)));
				}
			}
			// The unit and number format rows are dropped when GetStringProperty yields "?". That
			// happens when the info is missing or empty, and also when the stored text really is
			// "?".
			string unit = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.Unit);
			if (!unit.Equals("?"))
			{
				detailsList.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Unit, unit.ToString(CultureInfo.InvariantCulture)));
			}
			string numberFormat = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.NumberFormat);
			if (!numberFormat.Equals("?"))
			{
				detailsList.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.NumberFormat, numberFormat));
			}
		}

		/// <summary>
		/// Builds the rows for a complex item, that is, a record or an array as a whole. Process
		/// data goes to FillComplexItemDetailsForProcessData. Otherwise the shared values are read
		/// first and then the record or array branch lays out its rows. A complex item that is
		/// neither a record nor an array returns an empty list, which leaves the grid with no rows.
		/// </summary>
		private List<TreeListViewRowDetailPopup.ListEntry> FillComplexItemDetails(IComplexItemPresenter itemPresenter)
		{
			List<TreeListViewRowDetailPopup.ListEntry> list = new List<TreeListViewRowDetailPopup.ListEntry>();
			List<TreeListViewRowDetailPopup.ListEntry> result;
			// Only an IsProcessData value that parses as true selects the process data layout;
			// false, missing or unparseable info all take the variable layout.
			if (this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.IsProcessData) == 1)
			{
				result = this.FillComplexItemDetailsForProcessData(itemPresenter);
			}
			else
			{
				// Values shared by both branches are read once, before the branch is known; each
				// read that fails gives -1, or "?" for text.
				string accessRights = itemPresenter.AccessRights.ToString();
				int dynamicFlag = this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.Dynamic);
				string id = itemPresenter.Id;
				string name = itemPresenter.Name;
				int index = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.Index);
				int subindexAccessSupportedFlag = this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.SubindexAccessSupported);
				// Text that does not parse becomes NotSpecified, which hides the data storage row
				// in both branches.
				Parameter.IsExcludedFromDataStorage excludedFromDataStorage = this.GetIsExcludedFromDataStorageProperty(itemPresenter, GetAdditionalInfoId.ExcludedFromDataStorage);
				int numberOfItems = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.NumberOfItems);
				string rawCommunicationData = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.RawCommunicationData);
				// Unlike the other flags, IsRecord and IsArray are tested here by comparing the
				// raw info string with true.ToString, which is "True", rather than through
				// GetBoolProperty.
				if (itemPresenter.GetAdditionalInfo(GetAdditionalInfoId.IsRecord.ToString()).Equals(true.ToString(CultureInfo.InvariantCulture)))
				{
					int bitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitLength);
					string dataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.DataType);
					// Record layout: the variable's name in bold, then the identification, type,
					// access and flag rows, and finally the item count.
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.VariableName, name, FontStyle.Bold));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.VariableId, id));
					// IndexFormat is a localized composite format that takes the index as argument
					// {0}; a missing index is formatted as -1.
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Index, string.Format(this._loc.IndexFormat, index)));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, dataType));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", bitLength)));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.AccessRights, accessRights));
					// BoolValueFormat receives the flag as an integer, so a missing Dynamic value
					// is formatted with -1 rather than 0 or 1.
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Dynamic, string.Format(this._loc.BoolValueFormat, dynamicFlag)));
					if (excludedFromDataStorage != Parameter.IsExcludedFromDataStorage.NotSpecified)
					{
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataStorage, this._loc.GetIsInDataStorageString(excludedFromDataStorage)));
					}
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.SubindexSupport, string.Format(this._loc.BoolValueFormat, subindexAccessSupportedFlag)));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.NoOfRecordItems, string.Format("{0}", numberOfItems)));
					// Raw data is listed only when subindex access parses as false. A flag of 1,
					// or the -1 from unparseable info, leaves it out.
					if (subindexAccessSupportedFlag == 0)
					{
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, rawCommunicationData));
					}
				}
				else
				{
					// Array layout: the same header rows as a record, but without the variable's
					// bit length, and followed by a section for the elements.
					if (itemPresenter.GetAdditionalInfo(GetAdditionalInfoId.IsArray.ToString()).Equals(true.ToString(CultureInfo.InvariantCulture)))
					{
						string dataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.DataType);
						string arrayElementDataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.ArrayElementDataType);
						int bitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitLength);
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.VariableName, name, FontStyle.Bold));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.VariableId, id));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Index, string.Format(this._loc.IndexFormat, index)));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, dataType));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.AccessRights, accessRights));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Dynamic, string.Format(this._loc.BoolValueFormat, dynamicFlag)));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.SubindexSupport, string.Format(this._loc.BoolValueFormat, subindexAccessSupportedFlag)));
						if (excludedFromDataStorage != Parameter.IsExcludedFromDataStorage.NotSpecified)
						{
							list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataStorage, this._loc.GetIsInDataStorageString(excludedFromDataStorage)));
						}
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.NumberOfItems, string.Format("{0}", numberOfItems)));
						if (subindexAccessSupportedFlag == 0)
						{
							list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, rawCommunicationData));
						}
						// An empty entry acts as a spacer row. It is followed by a bold heading
						// row with an empty value that opens the element section.
						list.Add(new TreeListViewRowDetailPopup.ListEntry(string.Empty, string.Empty));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ArrayElements, string.Empty, FontStyle.Bold));
						// The element section lists the element data type together with the
						// BitLength read from this presenter.
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, arrayElementDataType));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", bitLength)));
					}
				}
				result = list;
			}
			return result;
		}

		/// <summary>
		/// Process data counterpart of the complex layout. Name and id are labelled as process
		/// data, there are no index, Dynamic or subindex support rows, and raw communication data
		/// is always listed. Record and array are tested through GetBoolProperty here. A process
		/// data item that is neither a record nor an array returns an empty list.
		/// </summary>
		private List<TreeListViewRowDetailPopup.ListEntry> FillComplexItemDetailsForProcessData(IComplexItemPresenter itemPresenter)
		{
			List<TreeListViewRowDetailPopup.ListEntry> list = new List<TreeListViewRowDetailPopup.ListEntry>();
			string accessRights = itemPresenter.AccessRights.ToString();
			string id = itemPresenter.Id;
			string name = itemPresenter.Name;
			Parameter.IsExcludedFromDataStorage excludedFromDataStorage = this.GetIsExcludedFromDataStorageProperty(itemPresenter, GetAdditionalInfoId.ExcludedFromDataStorage);
			int numberOfItems = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.NumberOfItems);
			string rawCommunicationData = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.RawCommunicationData);
			if (this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.IsRecord) == 1)
			{
				int bitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitLength);
				string dataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.DataType);
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ProcessDataName, name, FontStyle.Bold));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ProcessDataId, id));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, dataType));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", bitLength)));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.AccessRights, accessRights));
				if (excludedFromDataStorage != Parameter.IsExcludedFromDataStorage.NotSpecified)
				{
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataStorage, this._loc.GetIsInDataStorageString(excludedFromDataStorage)));
				}
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.NoOfRecordItems, string.Format("{0}", numberOfItems)));
				// For process data records the raw data row has no subindex condition.
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, rawCommunicationData));
			}
			else
			{
				if (this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.IsArray) == 1)
				{
					string dataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.DataType);
					string arrayElementDataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.ArrayElementDataType);
					int bitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitLength);
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ProcessDataName, name, FontStyle.Bold));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ProcessDataId, id));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, dataType));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.AccessRights, accessRights));
					if (excludedFromDataStorage != Parameter.IsExcludedFromDataStorage.NotSpecified)
					{
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataStorage, this._loc.GetIsInDataStorageString(excludedFromDataStorage)));
					}
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.NumberOfItems, string.Format("{0}", numberOfItems)));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, rawCommunicationData));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(string.Empty, string.Empty));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ArrayElements, string.Empty, FontStyle.Bold));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, arrayElementDataType));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", bitLength)));
				}
			}
			return list;
		}

		/// <summary>
		/// Dispatches on the runtime presenter type, testing primitive before complex, so a
		/// presenter implementing both gets the primitive layout. Any other presenter, or null,
		/// leaves the list empty and the grid shows no rows.
		/// </summary>
		private void FillDetails(IItemPresenter presenter)
		{
			List<TreeListViewRowDetailPopup.ListEntry> list = new List<TreeListViewRowDetailPopup.ListEntry>();
			IPrimitiveItemPresenter primitiveItemPresenter = presenter as IPrimitiveItemPresenter;
			if (primitiveItemPresenter != null)
			{
				list = this.FillPrimitiveItemDetails(primitiveItemPresenter);
			}
			else
			{
				IComplexItemPresenter complexItemPresenter = presenter as IComplexItemPresenter;
				if (complexItemPresenter != null)
				{
					list = this.FillComplexItemDetails(complexItemPresenter);
				}
			}
			// The list is bound through a BindingSource, and adding that source to components ties
			// its disposal to this control's Dispose.
			BindingSource bindingSource = new BindingSource
			{
				DataSource = list
			};
			this.dataGridViewDetails.DataSource = bindingSource;
			// Invalidate queues a repaint, whose Paint handler sets the control's width from the
			// laid-out cells; PerformLayout applies the layout for the new rows right away.
			this.dataGridViewDetails.Invalidate();
			this.dataGridViewDetails.PerformLayout();
			this.components.Add(bindingSource);
		}

		/// <summary>
		/// Builds the rows for a primitive item: a record item, an array element or a plain
		/// variable. For record items and array elements, the first section describes the
		/// containing variable through the Variable* info keys. A second section after a spacer
		/// describes the item itself through its own Name and the unprefixed keys. Each branch ends
		/// with AddNumericPresenterInfo and then a raw data row for the item.
		/// </summary>
		private List<TreeListViewRowDetailPopup.ListEntry> FillPrimitiveItemDetails(IPrimitiveItemPresenter itemPresenter)
		{
			List<TreeListViewRowDetailPopup.ListEntry> list = new List<TreeListViewRowDetailPopup.ListEntry>();
			List<TreeListViewRowDetailPopup.ListEntry> result;
			if (this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.IsProcessData) == 1)
			{
				result = this.FillPrimitiveItemDetailsForProcessData(itemPresenter);
			}
			else
			{
				string accessRights = itemPresenter.AccessRights.ToString();
				int dynamicFlag = this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.Dynamic);
				string rawCommunicationData = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.RawCommunicationData);
				if (this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.IsRecord) == 1)
				{
					// Variable* keys describe the record that contains this item; the item's own
					// values are read separately further down.
					string variableId = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableId);
					string variableName = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableName);
					int index = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.Index);
					int variableBitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.VariableBitLength);
					int subindexAccessSupportedFlag = this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.SubindexAccessSupported);
					string variableDataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableDataType);
					Parameter.IsExcludedFromDataStorage excludedFromDataStorage = this.GetIsExcludedFromDataStorageProperty(itemPresenter, GetAdditionalInfoId.ExcludedFromDataStorage);
					string variableRawCommunicationData = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableRawCommunicationData);
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.VariableName, variableName, FontStyle.Bold));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.VariableId, variableId));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Index, string.Format(this._loc.IndexFormat, index)));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, variableDataType));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", variableBitLength)));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.AccessRights, accessRights));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Dynamic, string.Format(this._loc.BoolValueFormat, dynamicFlag)));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.SubindexSupport, string.Format(this._loc.BoolValueFormat, subindexAccessSupportedFlag)));
					if (excludedFromDataStorage != Parameter.IsExcludedFromDataStorage.NotSpecified)
					{
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataStorage, this._loc.GetIsInDataStorageString(excludedFromDataStorage)));
					}
					// The containing record's raw data appears only when subindex access parses as
					// false, while the item's own raw data is added at the end in every case.
					if (subindexAccessSupportedFlag == 0)
					{
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, variableRawCommunicationData));
					}
					string name = itemPresenter.Name;
					string dataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.DataType);
					int bitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitLength);
					int bitOffset = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitOffset);
					int subindex = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.Subindex);
					// Spacer row, then the record item section headed by the item's name in bold.
					list.Add(new TreeListViewRowDetailPopup.ListEntry(string.Empty, string.Empty));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RecordItem, name, FontStyle.Bold));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Subindex, string.Format("{0}", subindex)));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, dataType));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", bitLength)));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitOffset, string.Format("{0}", bitOffset)));
					// The transform, unit and number format rows sit between the bit offset row
					// and the item's raw data row.
					this.AddNumericPresenterInfo(itemPresenter, list);
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, rawCommunicationData));
				}
				else
				{
					// Array element branch: the same two-section layout as a record item, but with
					// no bit offset and no bit length for the containing variable.
					if (this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.IsArray) == 1)
					{
						string variableId = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableId);
						string variableName = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableName);
						int index = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.Index);
						int subindexAccessSupportedFlag = this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.SubindexAccessSupported);
						string variableDataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableDataType);
						Parameter.IsExcludedFromDataStorage excludedFromDataStorage = this.GetIsExcludedFromDataStorageProperty(itemPresenter, GetAdditionalInfoId.ExcludedFromDataStorage);
						string variableRawCommunicationData = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableRawCommunicationData);
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.VariableName, variableName, FontStyle.Bold));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.VariableId, variableId));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Index, string.Format(this._loc.IndexFormat, index)));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, variableDataType));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.AccessRights, accessRights));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Dynamic, string.Format(this._loc.BoolValueFormat, dynamicFlag)));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.SubindexSupport, string.Format(this._loc.BoolValueFormat, subindexAccessSupportedFlag)));
						if (excludedFromDataStorage != Parameter.IsExcludedFromDataStorage.NotSpecified)
						{
							list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataStorage, this._loc.GetIsInDataStorageString(excludedFromDataStorage)));
						}
						if (subindexAccessSupportedFlag == 0)
						{
							list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, variableRawCommunicationData));
						}
						string name = itemPresenter.Name;
						string dataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.DataType);
						int bitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitLength);
						int subindex = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.Subindex);
						list.Add(new TreeListViewRowDetailPopup.ListEntry(string.Empty, string.Empty));
						// Formatting the name through "{0}" turns a null name into an empty
						// string.
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ArrayElement, string.Format("{0}", name), FontStyle.Bold));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Subindex, string.Format("{0}", subindex)));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, dataType));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", bitLength)));
						this.AddNumericPresenterInfo(itemPresenter, list);
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, rawCommunicationData));
					}
					else
					{
						// Plain variable: a single section built from the presenter's own Id, Name
						// and unprefixed keys.
						string id = itemPresenter.Id;
						int index = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.Index);
						string name = itemPresenter.Name;
						string dataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.DataType);
						int bitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitLength);
						int length = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.Length);
						Parameter.IsExcludedFromDataStorage excludedFromDataStorage = this.GetIsExcludedFromDataStorageProperty(itemPresenter, GetAdditionalInfoId.ExcludedFromDataStorage);
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.VariableName, name, FontStyle.Bold));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.VariableId, id));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Index, string.Format(this._loc.IndexFormat, index)));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, dataType));
						// Bit length and length each appear only when they parse to a non-negative
						// number, so the -1 that marks missing info hides the row. For example, an
						// item that reports only a Length of 8 gets a Length row and no bit length
						// row.
						if (bitLength >= 0)
						{
							list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", bitLength)));
						}
						if (length >= 0)
						{
							list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Length, string.Format("{0}", length)));
						}
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.AccessRights, accessRights));
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Dynamic, string.Format(this._loc.BoolValueFormat, dynamicFlag)));
						if (excludedFromDataStorage != Parameter.IsExcludedFromDataStorage.NotSpecified)
						{
							list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataStorage, this._loc.GetIsInDataStorageString(excludedFromDataStorage)));
						}
						this.AddNumericPresenterInfo(itemPresenter, list);
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, rawCommunicationData));
					}
				}
				result = list;
			}
			return result;
		}

		/// <summary>
		/// Mirrors FillPrimitiveItemDetails for process data. The labels use the ProcessData*
		/// texts, and there are no index, Dynamic or subindex support rows. Within each branch the
		/// rows keep the same order as the variable layout.
		/// </summary>
		private List<TreeListViewRowDetailPopup.ListEntry> FillPrimitiveItemDetailsForProcessData(IPrimitiveItemPresenter itemPresenter)
		{
			List<TreeListViewRowDetailPopup.ListEntry> list = new List<TreeListViewRowDetailPopup.ListEntry>();
			string accessRights = itemPresenter.AccessRights.ToString();
			string rawCommunicationData = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.RawCommunicationData);
			if (this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.IsRecord) == 1)
			{
				string variableId = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableId);
				string variableName = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableName);
				int variableBitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.VariableBitLength);
				string variableDataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableDataType);
				Parameter.IsExcludedFromDataStorage excludedFromDataStorage = this.GetIsExcludedFromDataStorageProperty(itemPresenter, GetAdditionalInfoId.ExcludedFromDataStorage);
				string variableRawCommunicationData = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableRawCommunicationData);
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ProcessDataName, variableName, FontStyle.Bold));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ProcessDataId, variableId));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, variableDataType));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", variableBitLength)));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.AccessRights, accessRights));
				if (excludedFromDataStorage != Parameter.IsExcludedFromDataStorage.NotSpecified)
				{
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataStorage, this._loc.GetIsInDataStorageString(excludedFromDataStorage)));
				}
				// Unlike the variable layout, the containing variable's raw data row is added here
				// with no subindex condition.
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, variableRawCommunicationData));
				string name = itemPresenter.Name;
				string dataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.DataType);
				int bitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitLength);
				int bitOffset = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitOffset);
				int subindex = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.Subindex);
				list.Add(new TreeListViewRowDetailPopup.ListEntry(string.Empty, string.Empty));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RecordItem, name, FontStyle.Bold));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Subindex, string.Format("{0}", subindex)));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, dataType));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", bitLength)));
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitOffset, string.Format("{0}", bitOffset)));
				this.AddNumericPresenterInfo(itemPresenter, list);
				list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, rawCommunicationData));
			}
			else
			{
				if (this.GetBoolProperty(itemPresenter, GetAdditionalInfoId.IsArray) == 1)
				{
					string variableId = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableId);
					string variableName = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableName);
					string variableDataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableDataType);
					Parameter.IsExcludedFromDataStorage excludedFromDataStorage = this.GetIsExcludedFromDataStorageProperty(itemPresenter, GetAdditionalInfoId.ExcludedFromDataStorage);
					string variableRawCommunicationData = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.VariableRawCommunicationData);
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ProcessDataName, variableName, FontStyle.Bold));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ProcessDataId, variableId));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, variableDataType));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.AccessRights, accessRights));
					if (excludedFromDataStorage != Parameter.IsExcludedFromDataStorage.NotSpecified)
					{
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataStorage, this._loc.GetIsInDataStorageString(excludedFromDataStorage)));
					}
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, variableRawCommunicationData));
					string name = itemPresenter.Name;
					string dataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.DataType);
					int bitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitLength);
					int subindex = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.Subindex);
					list.Add(new TreeListViewRowDetailPopup.ListEntry(string.Empty, string.Empty));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ArrayElement, string.Format("{0}", name), FontStyle.Bold));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Subindex, string.Format("{0}", subindex)));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, dataType));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", bitLength)));
					this.AddNumericPresenterInfo(itemPresenter, list);
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, rawCommunicationData));
				}
				else
				{
					// Plain process data item; as in the variable layout, the bit length and
					// length rows are hidden when their value is -1.
					string id = itemPresenter.Id;
					string name = itemPresenter.Name;
					string dataType = this.GetStringProperty(itemPresenter, GetAdditionalInfoId.DataType);
					int bitLength = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.BitLength);
					int length = this.GetIntProperty(itemPresenter, GetAdditionalInfoId.Length);
					Parameter.IsExcludedFromDataStorage excludedFromDataStorage = this.GetIsExcludedFromDataStorageProperty(itemPresenter, GetAdditionalInfoId.ExcludedFromDataStorage);
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ProcessDataName, name, FontStyle.Bold));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.ProcessDataId, id));
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataType, dataType));
					if (bitLength >= 0)
					{
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.BitLength, string.Format("{0}", bitLength)));
					}
					if (length >= 0)
					{
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.Length, string.Format("{0}", length)));
					}
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.AccessRights, accessRights));
					if (excludedFromDataStorage != Parameter.IsExcludedFromDataStorage.NotSpecified)
					{
						list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.DataStorage, this._loc.GetIsInDataStorageString(excludedFromDataStorage)));
					}
					this.AddNumericPresenterInfo(itemPresenter, list);
					list.Add(new TreeListViewRowDetailPopup.ListEntry(this._loc.RawCommunicationData, rawCommunicationData));
				}
			}
			return list;
		}

		/// <summary>
		/// Maps info text to a tri-state integer: 1 for true, 0 for false and -1 when bool.TryParse
		/// fails. bool.TryParse ignores case and surrounding white space, so "true" and " TRUE "
		/// both give 1, while null or "yes" give -1.
		/// </summary>
		private int GetBoolProperty(IItemPresenter itemPresenter, GetAdditionalInfoId infoId)
		{
			bool value;
			return ((!bool.TryParse(itemPresenter.GetAdditionalInfo(infoId.ToString()), out value)) ? -1 : (value ? 1 : 0));
		}

		/// <summary>
		/// Returns -1 when the text is missing or not an integer, so callers cannot tell a failed
		/// read from a stored -1; several rows use value &gt;= 0 as their test for being shown.
		/// </summary>
		private int GetIntProperty(IItemPresenter itemPresenter, GetAdditionalInfoId infoId)
		{
			int value;
			if (!int.TryParse(itemPresenter.GetAdditionalInfo(infoId.ToString()), out value))
			{
				value = -1;
			}
			return value;
		}

		/// <summary>
		/// Any parsed integer is cast directly to the enum; only text that fails to parse becomes
		/// NotSpecified.
		/// </summary>
		private Parameter.IsExcludedFromDataStorage GetIsExcludedFromDataStorageProperty(IItemPresenter itemPresenter, GetAdditionalInfoId infoId)
		{
			int value;
			Parameter.IsExcludedFromDataStorage result;
			if (!int.TryParse(itemPresenter.GetAdditionalInfo(infoId.ToString()), out value))
			{
				result = Parameter.IsExcludedFromDataStorage.NotSpecified;
			}
			else
			{
				result = (Parameter.IsExcludedFromDataStorage)value;
			}
			return result;
		}

		/// <summary>
		/// Sums the current widths of every cell in each row, keeps the widest row and adds 2
		/// pixels. For example, a row whose cells are 85 and 160 wide yields 245 + 2 = 247. With no
		/// rows the result is 2.
		/// </summary>
		private int GetPreferredDataGridViewWidth()
		{
			int width = 0;
			foreach (DataGridViewRow dataGridViewRow in this.dataGridViewDetails.Rows)
			{
				int rowWidth = 0;
				foreach (DataGridViewCell dataGridViewCell in dataGridViewRow.Cells)
				{
					rowWidth += dataGridViewCell.Size.Width;
				}
				width = Math.Max(width, rowWidth);
			}
			width += 2;
			return width;
		}

		/// <summary>
		/// Missing or empty info becomes "?". AddNumericPresenterInfo tests for that marker to skip
		/// the unit and number format rows, while every other caller simply shows "?" as the value.
		/// </summary>
		private string GetStringProperty(IItemPresenter itemPresenter, GetAdditionalInfoId infoId)
		{
			string additionalInfo = itemPresenter.GetAdditionalInfo(infoId.ToString());
			string result;
			if (string.IsNullOrEmpty(additionalInfo))
			{
				result = "?";
			}
			else
			{
				result = additionalInfo;
			}
			return result;
		}

		/// <summary>
		/// Closes the host drop-down the first time the mouse leaves the grid and then clears the
		/// reference, so repeated leave events, or a null popup passed to the constructor, do
		/// nothing.
		/// </summary>
		private void OnMouseLeaveDataGridViewDetails(object sender, EventArgs e)
		{
			if (this._popup != null)
			{
				this._popup.Close();
				this._popup = null;
			}
		}

		/// <summary>
		/// Runs on every grid paint but resizes only when the measured width differs, so repaints
		/// stop changing the size once the width has settled. The minimum width follows the new
		/// width, while the minimum height is kept.
		/// </summary>
		private void OnPaintDataGridViewDetails(object sender, PaintEventArgs e)
		{
			int preferredDataGridViewWidth = this.GetPreferredDataGridViewWidth();
			if (base.Width != preferredDataGridViewWidth)
			{
				// Setting Width raises SizeChanged, whose handler also sets the minimum size to
				// the new size.
				base.Width = preferredDataGridViewWidth;
				base.MinimumSize = new Size(preferredDataGridViewWidth, base.MinimumSize.Height);
			}
		}

		/// <summary>
		/// Each time rows are added, the control's height is set from the grid's preferred height
		/// minus a fixed 16 pixels. Every row, not just the added ones, then has its cell fonts
		/// rebuilt from that row's ListEntry.FontStyle, with a new Font created per cell on each
		/// call. Rows not bound to a ListEntry keep the default cell font.
		/// </summary>
		private void OnRowsAddedDataGridViewDetails(object sender, DataGridViewRowsAddedEventArgs e)
		{
			Size preferredSize = this.dataGridViewDetails.PreferredSize;
			base.Height = preferredSize.Height - 16;
			foreach (DataGridViewRow dataGridViewRow in this.dataGridViewDetails.Rows)
			{
				TreeListViewRowDetailPopup.ListEntry listEntry = dataGridViewRow.DataBoundItem as TreeListViewRowDetailPopup.ListEntry;
				foreach (DataGridViewCell cell in dataGridViewRow.Cells)
				{
					if (listEntry != null)
					{
						// The font family and size come from the grid's font; only the style
						// varies per entry.
						cell.Style.Font = new Font(this.dataGridViewDetails.Font.FontFamily, this.dataGridViewDetails.Font.Size, listEntry.FontStyle);
					}
				}
			}
		}

		/// <summary>
		/// Pins the minimum size to each new size, so after any size change the control's minimum
		/// equals its current size.
		/// </summary>
		private void OnSizeChangedTreeListViewRowDetailPopup(object sender, EventArgs e)
		{
			base.MinimumSize = base.Size;
		}

		/// <summary>
		/// Disposes components, which holds the BindingSource from FillDetails, before the base
		/// control cleans up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-style setup of a read-only, borderless grid with no headers or scroll bars. The
		/// grid fills the control and sizes its columns and rows to the cell content, excluding
		/// headers. NameColumn and ValueColumn bind to ListEntry's Name and Value properties. The
		/// method also wires the grid's RowsAdded, Paint and MouseLeave handlers and the control's
		/// SizeChanged handler, which together size the popup to its rows.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
			this.dataGridViewDetails = new DataGridViewDoubleBuffered();
			this.NameColumn = new DataGridViewTextBoxColumn();
			this.ValueColumn = new DataGridViewTextBoxColumn();
			((ISupportInitialize)this.dataGridViewDetails).BeginInit();
			base.SuspendLayout();
			this.dataGridViewDetails.AllowUserToAddRows = false;
			this.dataGridViewDetails.AllowUserToDeleteRows = false;
			this.dataGridViewDetails.AllowUserToResizeColumns = false;
			this.dataGridViewDetails.AllowUserToResizeRows = false;
			this.dataGridViewDetails.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
			this.dataGridViewDetails.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
			this.dataGridViewDetails.CellBorderStyle = DataGridViewCellBorderStyle.None;
			this.dataGridViewDetails.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			this.dataGridViewDetails.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridViewDetails.ColumnHeadersVisible = false;
			this.dataGridViewDetails.Columns.AddRange(new DataGridViewColumn[]
			{
				this.NameColumn,
				this.ValueColumn
			});
			dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle.BackColor = SystemColors.Window;
			dataGridViewCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			dataGridViewCellStyle.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle.WrapMode = DataGridViewTriState.False;
			this.dataGridViewDetails.DefaultCellStyle = dataGridViewCellStyle;
			this.dataGridViewDetails.Dock = DockStyle.Fill;
			this.dataGridViewDetails.EditMode = DataGridViewEditMode.EditProgrammatically;
			this.dataGridViewDetails.EnableHeadersVisualStyles = false;
			this.dataGridViewDetails.Location = new Point(0, 0);
			this.dataGridViewDetails.Name = "dataGridViewDetails";
			this.dataGridViewDetails.ReadOnly = true;
			this.dataGridViewDetails.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			this.dataGridViewDetails.RowHeadersVisible = false;
			this.dataGridViewDetails.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dataGridViewDetails.ScrollBars = ScrollBars.None;
			this.dataGridViewDetails.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewDetails.ShowCellErrors = false;
			this.dataGridViewDetails.ShowCellToolTips = false;
			this.dataGridViewDetails.ShowEditingIcon = false;
			this.dataGridViewDetails.ShowRowErrors = false;
			this.dataGridViewDetails.Size = new Size(18, 72);
			this.dataGridViewDetails.TabIndex = 0;
			this.dataGridViewDetails.RowsAdded += new DataGridViewRowsAddedEventHandler(this.OnRowsAddedDataGridViewDetails);
			this.dataGridViewDetails.Paint += new PaintEventHandler(this.OnPaintDataGridViewDetails);
			this.dataGridViewDetails.MouseLeave += new EventHandler(this.OnMouseLeaveDataGridViewDetails);
			this.NameColumn.DataPropertyName = "Name";
			this.NameColumn.HeaderText = "Name";
			this.NameColumn.Name = "NameColumn";
			this.NameColumn.ReadOnly = true;
			this.NameColumn.Resizable = DataGridViewTriState.False;
			this.NameColumn.Width = 5;
			this.ValueColumn.DataPropertyName = "Value";
			this.ValueColumn.HeaderText = "Value";
			this.ValueColumn.Name = "ValueColumn";
			this.ValueColumn.ReadOnly = true;
			this.ValueColumn.Resizable = DataGridViewTriState.False;
			this.ValueColumn.Width = 5;
			this.AutoSize = true;
			base.Controls.Add(this.dataGridViewDetails);
			base.ImeMode = ImeMode.NoControl;
			base.Margin = new Padding(0);
			base.Name = "TreeListViewRowDetailPopup";
			base.Size = new Size(18, 72);
			base.SizeChanged += new EventHandler(this.OnSizeChangedTreeListViewRowDetailPopup);
			((ISupportInitialize)this.dataGridViewDetails).EndInit();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// One grid row: a label, a value and the font style that OnRowsAddedDataGridViewDetails
		/// applies to both cells. Name and Value raise PropertyChanged when set, so a bound grid
		/// can refresh the row; FontStyle is fixed at construction.
		/// </summary>
		private class ListEntry : INotifyPropertyChanged
		{
			private readonly FontStyle _fontStyle;

			private string _name;

			private string _value;

			/// <summary>
			/// The two-argument form gives a regular font; the three-argument form is used for bold
			/// names and section headings.
			/// </summary>
			public ListEntry(string name, string value)
			{
				this._name = name;
				this._value = value;
				this._fontStyle = FontStyle.Regular;
			}

			public ListEntry(string name, string value, FontStyle fontStyle)
			{
				this._name = name;
				this._value = value;
				this._fontStyle = fontStyle;
			}

			public FontStyle FontStyle
			{
				get
				{
					return this._fontStyle;
				}
			}

			public string Name
			{
				get
				{
					return this._name;
				}
				set
				{
					this._name = value;
					this.NotifyPropertyChanged("Name");
				}
			}

			public string Value
			{
				get
				{
					return this._value;
				}
				set
				{
					this._value = value;
					this.NotifyPropertyChanged("Value");
				}
			}

			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises PropertyChanged with the given property name, and does nothing when no
			/// handler is subscribed.
			/// </summary>
			private void NotifyPropertyChanged(string name)
			{
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs(name));
				}
			}
		}

		/// <summary>
		/// Exposes each label and format string as a property that asks the language service on
		/// every read; nothing is cached in this class.
		/// </summary>
		private class LocalizationHelper
		{
			private readonly ILanguageService _languageService;

			public LocalizationHelper(ILanguageService languageService)
			{
				this._languageService = languageService;
			}

			public string AccessRights
			{
				get
				{
					return this.GetText("AccessRights");
				}
			}

			public string ArrayElement
			{
				get
				{
					return this.GetText("ArrayElement");
				}
			}

			public string ArrayElements
			{
				get
				{
					return this.GetText("ArrayElements");
				}
			}

			public string BitLength
			{
				get
				{
					return this.GetText("BitLength");
				}
			}

			public string BitOffset
			{
				get
				{
					return this.GetText("BitOffset");
				}
			}

			/// <summary>
			/// A composite format applied to integer flag values (1, 0 or -1) in the flag rows, and
			/// to 0 or 1 for the data storage row.
			/// </summary>
			public string BoolValueFormat
			{
				get
				{
					return this.GetText("BoolValueFormat");
				}
			}

			public string DataStorage
			{
				get
				{
					return this.GetText("DataStorage");
				}
			}

			public string DataType
			{
				get
				{
					return this.GetText("DataType");
				}
			}

			public string Dynamic
			{
				get
				{
					return this.GetText("Dynamic");
				}
			}

			/// <summary>
			/// Maps the exclusion state to display text. Excluded gives the bool format applied to
			/// 0 and NotExcluded the format applied to 1, so the row answers whether the item is in
			/// data storage. Every caller in this class skips NotSpecified, so its branch is not
			/// reached from here, and any other enum value throws ArgumentOutOfRangeException.
			/// </summary>
			public string GetIsInDataStorageString(Parameter.IsExcludedFromDataStorage isExcludedFromDataStorage)
			{
				string result;
				switch (isExcludedFromDataStorage)
				{
				case Parameter.IsExcludedFromDataStorage.NotSpecified:
					result = this.GetText("NotSpecified");
					break;
				case Parameter.IsExcludedFromDataStorage.Excluded:
					result = string.Format(this.BoolValueFormat, 0);
					break;
				case Parameter.IsExcludedFromDataStorage.NotExcluded:
					result = string.Format(this.BoolValueFormat, 1);
					break;
				default:
					throw new ArgumentOutOfRangeException("isExcludedFromDataStorage");
				}
				return result;
			}

			public string Index
			{
				get
				{
					return this.GetText("Index");
				}
			}

			/// <summary>
			/// A format string applied to the index value, unlike the Index property, which is the
			/// row label.
			/// </summary>
			public string IndexFormat
			{
				get
				{
					return this.GetText("IndexFormat");
				}
			}

			public string Length
			{
				get
				{
					return this.GetText("Length");
				}
			}

			public string NoOfRecordItems
			{
				get
				{
					return this.GetText("NoOfRecordItems");
				}
			}

			public string NotTransformedValue
			{
				get
				{
					return this.GetText("NotTransformedValue");
				}
			}

			public string NumberFormat
			{
				get
				{
					return this.GetText("NumberFormat");
				}
			}

			public string NumberOfItems
			{
				get
				{
					return this.GetText("NumberOfItems");
				}
			}

			public string ProcessDataId
			{
				get
				{
					return this.GetText("ProcessDataId");
				}
			}

			public string ProcessDataName
			{
				get
				{
					return this.GetText("ProcessDataName");
				}
			}

			public string RawCommunicationData
			{
				get
				{
					return this.GetText("RawCommunicationData");
				}
			}

			public string RecordItem
			{
				get
				{
					return this.GetText("RecordItem");
				}
			}

			public string Subindex
			{
				get
				{
					return this.GetText("Subindex");
				}
			}

			public string SubindexSupport
			{
				get
				{
					return this.GetText("SubindexSupport");
				}
			}

			public string ValueTransformerOffset
			{
				get
				{
					return this.GetText("ValueTransformerOffset");
				}
			}

			public string ValueTransformerScalingFactor
			{
				get
				{
					return this.GetText("ValueTransformerScalingFactor");
				}
			}

			public string Unit
			{
				get
				{
					return this.GetText("Unit");
				}
			}

			public string ValueTransformerSpecified
			{
				get
				{
					return this.GetText("ValueTransformerSpecified");
				}
			}

			public string VariableId
			{
				get
				{
					return this.GetText("VariableId");
				}
			}

			public string VariableName
			{
				get
				{
					return this.GetText("VariableName");
				}
			}

			private string GetText(string key)
			{
				// Every key is prefixed with this popup's full type name. For example, "Index"
				// becomes
				// "DradeNia.DDInterpreter.StandardUserInterfaces.Pages.TreeListViewRowDetailPopup.Index",
				// so moving or renaming the class changes every lookup key.
				return this._languageService.GetText(typeof(TreeListViewRowDetailPopup).FullName + "." + key);
			}
		}
	}
}
