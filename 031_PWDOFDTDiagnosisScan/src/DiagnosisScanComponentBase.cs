/*
 * Runs one asynchronous diagnosis update at a time and completes its result at most once.
 * StartDiagnosisUpdate stores the caller's AsyncResult and then calls the derived
 * DoStartDiagnosisUpdate. The result is completed by whichever comes first: FinishDiagnosisUpdate,
 * called by the derived class, or one of the CancelDiagnosisUpdate overloads. Each of these takes
 * m_Result and sets it to null under a lock on the instance before completing it, so any later
 * call finds nothing left to complete.
 */
using PWID.Classes;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Enumerations;
using IxmeLix5;
using System;

namespace PWDO_FDT.DiagnosisScan
{
	public abstract class DiagnosisScanComponentBase : clsPWBase
	{
		//---- Member variables ------------------------
		private bool m_Cancel = false;
		private IQuaneVelProjectNode m_ProjectNode = null;
		/// <summary>
		/// Non-null only while an update is pending. StartDiagnosisUpdate fills this single slot,
		/// and Finish or either Cancel empties it.
		/// </summary>
		private AsyncResult<QuaneVelDiagnosisDataItem> m_Result = null;
		//----------------------------------------------
		//---- Public constructor ----------------------
		public DiagnosisScanComponentBase(IQuaneVelProjectNode node)
		{
			m_ProjectNode = node;
		}
		//----------------------------------------------
		//---- Destructor ------------------------------
		protected override bool Dispose(bool disposing)
		{
			m_ProjectNode = null;
			return base.Dispose(disposing);
		}
		//----------------------------------------------

		#region Properties

		protected bool Cancel
		{
			get
			{
				return m_Cancel;
			}
		}
		protected IQuaneVelProjectNode ProjectNode
		{
			get
			{
				return m_ProjectNode;
			}
		}

		#endregion

		//----------------------------------------------
		#region Methods to be overridden by derived class

		protected abstract void DoStartDiagnosisUpdate();
		protected abstract void DoCancelDiagnosisUpdate();

		#endregion

		//----------------------------------------------
		#region DiagnosisScanBase-Methods

		public void StartDiagnosisUpdate(AsyncResult<QuaneVelDiagnosisDataItem> result)
		{
			// If a result is already pending, the call throws and leaves the running update and
			// its result untouched. m_Cancel is reset only when the slot is actually claimed.
			bool functionAlreadyRunning = false;

			lock (this)
			{
				if (m_Result == null)
				{
					m_Result = result;
					m_Cancel = false;
				}
				else
				{
					functionAlreadyRunning = true;
				}
			}

			if (functionAlreadyRunning == false)
			{
				DoStartDiagnosisUpdate();
			}
			else
			{
				throw new QuaneVelExceptionFunctionAlreadyRunning();
			}

		}

		public bool CancelDiagnosisUpdate()
		{
			// Returns false, and skips DoCancelDiagnosisUpdate, when no update is pending, for
			// example after FinishDiagnosisUpdate has already completed it.
			AsyncResult<QuaneVelDiagnosisDataItem> result = null;
			bool cancelOk = false;

			lock (this)
			{
				if (m_Result != null)
				{
					result = m_Result;
					m_Result = null;
					m_Cancel = true;
					cancelOk = true;
				}
			}

			if (result != null)
			{
				DoCancelDiagnosisUpdate();
				result.SetAsCompleted(new QuaneVelExceptionActionCancelled(), false);
			}

			return cancelOk;
		}

		/// <summary>
		/// Completes with the caller's exception, and unlike the parameterless overload it does not
		/// call DoCancelDiagnosisUpdate.
		/// </summary>
		public bool CancelDiagnosisUpdate(Exception exception)
		{
			AsyncResult<QuaneVelDiagnosisDataItem> result = null;
			bool cancelOk = false;

			lock (this)
			{
				if (m_Result != null)
				{
					result = m_Result;
					m_Result = null;
					m_Cancel = true;
					cancelOk = true;
				}
			}

			if (result != null)
			{
				result.SetAsCompleted(exception, false);
			}

			return cancelOk;
		}

		protected void FinishDiagnosisUpdate(QuaneVelDiagnosisDataItem item, Exception ex)
		{
			AsyncResult<QuaneVelDiagnosisDataItem> result = null;
			lock (this)
			{
				if (m_Result != null)
				{
					result = m_Result;
					m_Result = null;
				}
			}

			if (result != null)
			{
				// A non-null ex wins over item, so the result completes with the exception even
				// when item is also set.
				if (ex != null)
				{
					result.SetAsCompleted(ex, false);
				}
				else
				{
					result.SetAsCompleted(item, false);

				}
			}
		}
		#endregion
	}
}
