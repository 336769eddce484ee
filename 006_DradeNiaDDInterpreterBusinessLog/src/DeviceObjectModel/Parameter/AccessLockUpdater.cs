/*
 * Propagates a boolean lock value to every primitive leaf reachable from the registered variables.
 * Update reads the lock from a BooleanRecordItem and walks each dependent variable's type,
 * descending through arrays and records. Update has no effect until variables have been registered
 * through AddDependentVariable.
 */
using BasicComponents.BasicDeviceModel.Parameter;
using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	internal class AccessLockUpdater : UpdaterBase
	{
		/// <summary>
		/// Registered variables, walked in registration order; a variable added twice is kept and
		/// visited twice.
		/// </summary>
		private readonly System.Collections.Generic.List<IVariable> _dependentVariables;

		public void AddDependentVariable(IVariable variable)
		{
			_dependentVariables.Add(variable);
		}

		public override void Update(PrimitiveParameter parameter)
		{
			if (parameter == null)
			{
				throw new ArgumentNullException("parameter");
			}

			if (parameter.DataPackageItem == null)
			{
				throw new InvalidOperationException("The parameter has no DataPackageItem");
			}

			// Explicit cast: after the null checks, a parameter that is not a BooleanRecordItem
			// throws InvalidCastException here.
			BooleanRecordItem lockItem = (BooleanRecordItem) parameter;
			foreach (IVariable dependentVariable in _dependentVariables)
			{
				ApplyAccessLock(dependentVariable.Type, lockItem.Value);
			}
		}

		internal AccessLockUpdater()
		{
			_dependentVariables = new System.Collections.Generic.List<IVariable>();
		}

		private void ApplyAccessLock(IType type, bool setLock)
		{
			// Recursion stops at any type that is neither an array nor a record, and such a leaf
			// must implement IParameter or the cast below throws.
			switch (type.Datatype)
			{
				case DataType.Array:
					foreach (IArrayElement element in ((IArrayType) type).ArrayElements)
					{
						ApplyAccessLock(element.Type, setLock);
					}
					break;

				case DataType.Record:
					foreach (IRecordItem item in ((IRecordType) type).RecordItems)
					{
						ApplyAccessLock(item.Type, setLock);
					}
					break;

				default:
				{
					BasicComponents.BasicDeviceModel.Parameter.IParameter parameter =
						(BasicComponents.BasicDeviceModel.Parameter.IParameter)type;
					if (setLock)
					{
						parameter.SetAccessLock();
					}
					else
					{
						parameter.ClearAccessLock();
					}
					break;
				}
			}
		}
	}
}
