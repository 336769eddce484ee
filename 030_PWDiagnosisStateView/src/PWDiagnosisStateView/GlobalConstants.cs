namespace PWDiagnosisStateView
{
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///
	/// <summary>	Declaration of global constants. </summary>
	///
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	struct GlobalConstants
	{
		// Registry
		public const string CREG_QUANEVEL = @"Software\QuaneVel\QuaneVel 4.0\";
		/// <summary>
		/// Registry value and key names for the add-in settings; the user path resolves to the
		/// QuaneVel key plus "Settings".
		/// </summary>
		public const string CSETTINGS = "Settings";

		// HKEY_CURRENT_USER
		public const string CREG_DIAGNOSISSTATEVIEW = "frmDiagnosisStateview";
		public const string CREG_PATH_CURRENTUSER = CREG_QUANEVEL + CSETTINGS;

		// HKEY_LOCAL_MACHINE
		public const string CREG_PATH_HKEYLOCALMACHINE = CREG_QUANEVEL + "PWADDIN";
		public const string CREG_DIAGNOSIS_STATE_VIEW_COLWIDTH = "ColWidth";
		public const string CREG_DIAGNOSIS_STATE_VIEW_COLSORT = "ColSort";

		public const string CWINDOWS = "Windows";
		
		/// <summary>
		/// Class identifiers must stay fixed, since hosts look the components up by them; the
		/// add-in id matches the QuaneVelAddin attribute.
		/// </summary>
		public const string CCLASSUUID_AddinBase = "{C8AC2041-0BCB-4268-84CE-E226F7734521}";
		public const string CCLASSUUID_ctrlDiagnosisStateView = "{4CAF0B76-D1B3-4cca-B66A-752B598BAB0A}";
		public const string CCLASSUUID_ctrlAbout = "{F4FF94BB-C07B-4e24-92C8-01A3DBEEF5B4}";
		public const string CCLASSUUID_ctrlCurrentStateGrid = "{020AE088-141E-4666-99BB-D9084C239A0E}";
		public const string CCLASSUUID_ctrlHistroyStateGrid = "{05369BD2-7B9A-42ee-A0E8-FDB473F4E5C8}";

		// KONSTANTE ZUR VERSIONSKONTROLLE
		public const string C_UI_PROGID_CTRL_DiagnosisStateView = "PWDiagnosisStateView.GUI.ctrlDiagnosisStateView";
		public const string CVERSION = "4.0";

		// state text
		public const string STATE_NOT_SUPPORTED = "Not supported";
		/// <summary>
		/// Display texts for the diagnosis states, shown as they stand.
		/// </summary>
		public const string STATE_DIAGNOSIS_ACTIVE = "Diagnosis acitve";
		public const string STATE_DIAGNOSIS_PASSIVE = "Diagnosis passive";
		public const string STATE_MAINTENANCE_REQUIRED = "Maintenance required";
		public const string STATE_OUT_OF_SPECIFICATION = "Out of specifiction";
		public const string STATE_CHECK_FUNCTION = "Check function";
		public const string STATE_FAILURE = "Failure";

	}
}
