/*
 * Event argument that carries one diagnosis entry to ListAddEvent handlers; the entry is set in
 * the constructor and cannot be changed.
 */
using System;

namespace PWDiagnosisStateView.Classes
{
    public class DiagnosisDataItemArgs : EventArgs
    {
		#region Public Functions
		// Properties
		public DiagnosisDataItem DataItem
		{
			get { return m_DataItem; }
		}
		#endregion

		#region Constructors
		public DiagnosisDataItemArgs(DiagnosisDataItem dataitem)
        {
			m_DataItem = dataitem;
		}
        #endregion

        #region Variables
        private DiagnosisDataItem m_DataItem;

        #endregion
    }
}
