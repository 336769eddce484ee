using System;

namespace QuaneVel
{
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///
	/// <summary>	Provides Version information. </summary>
	///
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	static class PWVersion
	{
		/// <summary>
		/// Assembly version strings for this add-in.
		/// </summary>
		public const string CVERSION = "6.0.0.26";
		public const string CCOMPANY = "Sample Vendor Association";
		public const string CPRODUCT = "QuaneVel 5.0";
		public const string CCOPYRIGHT = "Copyright © Sample Vendor Association";
	}
}
