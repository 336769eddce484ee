/*
 * Adapts the interpreter's unit service to the BaseServices unit interface, forwarding description
 * and unit lookups unchanged to a target. Init must provide a non-null target before any lookup,
 * and Terminate clears it again.
 */
using System;

namespace DradeNia.DDInterpreter.BusinessLogic
{
	using BasicComponents.BaseServices;

	class UnitServiceFacade : BasicComponents.BaseServices.IUnitService
	{
		#region private data

		private DradeNia.DDInterpreter.BusinessLogic.IUnitService _target;

		#endregion

		#region IUnitService Members

		public string GetDescription(string unitReference)
		{
			return _target.GetDescription(unitReference);
		}

		public string GetUnit(string unitReference)
		{
			return _target.GetUnit(unitReference);
		}

		#endregion

		#region internal API

		internal void Init(DradeNia.DDInterpreter.BusinessLogic.IUnitService target)
		{
			if (target == null)
				throw new ArgumentNullException("target");
			_target = target;
		}

		internal void Terminate()
		{
			_target = null;
		}

		#endregion
	}
}
