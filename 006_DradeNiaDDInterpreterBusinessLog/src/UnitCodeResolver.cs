/*
 * Keeps two lookup tables keyed by unit code, one for abbreviations and one for text IDs. They are
 * filled from IODD 1.0.1 or 1.1 unit collections, or by single AddUnit calls. GetUnit returns the
 * abbreviation, or an empty string for an unknown code. GetDescription resolves the text ID
 * through the language service.
 */
using System;
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;

namespace DradeNia.DDInterpreter.BusinessLogic
{
	public class UnitCodeResolver : IUnitService
	{
		#region "interface"

		#region IUnitService implementation

		public void AddUnit(string code, string abbreviation, string textId)
		{
			// Dictionary.Add throws on a null or already-known code. The abbreviation table is
			// written first, so such a call fails before either table changes.
			this._abbriviations.Add(code, abbreviation);
			this._textIds.Add(code, textId);
		}

		public void ParseUnitCollection(UnitCollectionT unitCollectionT)
		{
			if (unitCollectionT == null)
			{
				throw new ArgumentNullException("unitCollectionT");
			}

			// A duplicate code inside the collection stops the loop at that unit, and the units
			// added before it stay registered.
			foreach (UnitCollectionTUnit unitT in unitCollectionT.Unit)
			{
				this.AddUnit(unitT.code, unitT.abbr, unitT.textId);
			}
		}

		public void ParseUnitCollection(DDManagement.XSDObjectModel_IODD_1_1.UnitCollectionT unitCollectionT)
		{
			if (unitCollectionT == null)
			{
				throw new ArgumentNullException("unitCollectionT");
			}

			foreach (DDManagement.XSDObjectModel_IODD_1_1.UnitCollectionTUnit unitT in unitCollectionT.Unit)
			{
				this.AddUnit(unitT.code, unitT.abbr, unitT.textId);
			}
		}

		public string GetDescription(string unitReference)
		{
			string txtId = string.Empty;
			if (this._textIds.ContainsKey(unitReference))
			{
				txtId = this._textIds[unitReference];
			}

			// An unknown code passes an empty text ID to the language service, so what comes back
			// depends on that service.
			return this._languageService.GetText(txtId);
		}

		public string GetUnit(string unitReference)
		{
			string unit = string.Empty;

			if (this._abbriviations.ContainsKey(unitReference))
			{
				unit = this._abbriviations[unitReference];
			}

			return unit;
		}

		#endregion

		#endregion

		#region "implementation"

		/// <summary>
		/// Both tables start empty, so every lookup misses until AddUnit or ParseUnitCollection has
		/// run.
		/// </summary>
		public UnitCodeResolver(ILanguageService languageService)
		{
			this._languageService = languageService;
			this._abbriviations = new Dictionary<string, string>();
			this._textIds = new Dictionary<string, string>();
		}

		#region Fields

		private readonly Dictionary<string, string> _abbriviations;
		private readonly ILanguageService _languageService;
		private readonly Dictionary<string, string> _textIds;

		#endregion

		#endregion
	}
}
