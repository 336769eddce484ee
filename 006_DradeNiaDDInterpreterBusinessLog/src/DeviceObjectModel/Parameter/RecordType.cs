/*
 * Models a record parameter whose children live in the inherited ParameterCollection.
 * SetRecordItems replaces those children, and RecordItems rebuilds an IRecordItem view of them on
 * every read. BitLength is a plain stored value that nothing here computes from the items.
 */
using System;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Parameter;
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents the Record datatype.
	/// </summary>
	public class RecordType : ComplexParameter, IRecordType
	{
		private ushort _bitLength;

		public void SetRecordItems (IRecordItemCollection recordItems)
		{
			if (recordItems == null)
			{
				throw new ArgumentNullException ("recordItems");
			}
			// Every item is checked before the collection is cleared, so a rejected input leaves
			// the existing children untouched.
			List<ParameterBase> items = new List<ParameterBase> ();
			foreach (object item in recordItems)
			{
				ParameterBase param = item as ParameterBase;
				if (param == null)
				{
					throw new ArgumentException ("Collection contains objects of a type not inherited from ParameterBase!", "recordItems");
				}
				items.Add (param);
			}
			ParameterCollection.Clear ();
			foreach (ParameterBase item in items)
			{
				ParameterCollection.Add (item);
			}
		}

		#region IDataItem Members

		IType IDataItem.Type
		{
			get
			{
				return this;
			}
		}

		#endregion

		#region IComplexType Members

		public ushort BitLength
		{
			get
			{
				return _bitLength;
			}
			set
			{
				_bitLength = value;
			}
		}

		public DataType Datatype
		{
			get
			{
				return DataType.Record;
			}
		}

		public IRecordItemCollection RecordItems
		{
			get
			{
				RecordItemCollection list = new RecordItemCollection ();
				for (int i = 0; i < ParameterCollection.Count; i++)
				{
					// Each child is cast to IRecordItem, so a child lacking that interface throws
					// InvalidCastException here, and the returned collection is new on every call.
					list.Add ((IRecordItem)ParameterCollection [i]);
				}
				return list;
			}
		}

		public bool SubIndexAccessSupported
		{
			get;
			set;
		}

		#endregion
	}
}
