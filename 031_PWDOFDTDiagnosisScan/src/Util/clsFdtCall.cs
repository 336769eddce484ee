using System;
using Jigfdt.Fdt100;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;

namespace PWDO_FDT.DiagnosisScan.Util
{
	/// <summary>
	/// Calls into FDT 1.2 DTMs and channels for a project node: each call reports a failure of the
	/// DTM as false (or "") with the reason in LastError and a debug message for the node.
	/// </summary>
	public static class clsFdtCall
	{
		[ThreadStatic]
		private static string m_LastError;

		/// <summary>Reason of the last failed call on this thread ("" after a call that succeeded).</summary>
		public static string LastError
		{
			get { return m_LastError ?? ""; }
		}

		private static bool Call(IQuaneVelProjectNode node, string name, Func<bool> call)
		{
			m_LastError = "";
			try
			{
				if (call())
				{
					return true;
				}
				m_LastError = name + " returned false";
			}
			catch (Exception ex)
			{
				m_LastError = name + ": " + ex.Message;
			}
			PWDebug.ShowData(node, QuaneVelEnumDebugTyp.ERROR, m_LastError);
			return false;
		}

		public static bool ConnectRequest(IQuaneVelProjectNode node, IFdtCommunication communication, IFdtCommunicationEvents sink, string invokeId, string protocolId, string xml)
		{
			return Call(node, "IFdtCommunication.ConnectRequest", () => communication.ConnectRequest(sink, invokeId, protocolId, xml));
		}

		public static bool TransactionRequest(IQuaneVelProjectNode node, IFdtCommunication communication, string invokeId, string xml)
		{
			return Call(node, "IFdtCommunication.TransactionRequest", () => communication.TransactionRequest(invokeId, xml));
		}

		public static bool DisconnectRequest(IQuaneVelProjectNode node, IFdtCommunication communication, string invokeId, string xml)
		{
			return Call(node, "IFdtCommunication.DisconnectRequest", () => communication.DisconnectRequest(invokeId, xml));
		}

		public static void Abort(IQuaneVelProjectNode node, IFdtCommunication communication, string xml)
		{
			Call(node, "IFdtCommunication.Abort", () => { communication.Abort(xml); return true; });
		}

		/// <summary>The DTM's parameters below that path, or "" when the DTM gives none.</summary>
		public static string GetParameters(IQuaneVelProjectNode node, IDtmParameter dtm, string parameterPath)
		{
			string parameters = null;
			Call(node, "IDtmParameter.GetParameters", () => (parameters = dtm.GetParameters(parameterPath)) != null);
			return parameters ?? "";
		}

		public static bool ItemListRequest(IQuaneVelProjectNode node, IDtmSingleDeviceDataAccess dtm, string invokeId)
		{
			return Call(node, "IDtmSingleDeviceDataAccess.ItemListRequest", () => dtm.ItemListRequest(invokeId));
		}

		public static bool ReadRequest(IQuaneVelProjectNode node, IDtmSingleDeviceDataAccess dtm, string invokeId, string xml)
		{
			return Call(node, "IDtmSingleDeviceDataAccess.ReadRequest", () => dtm.ReadRequest(invokeId, xml));
		}

		public static bool CancelDiagnosisRequest(IQuaneVelProjectNode node, IDtmSingleDeviceDataAccess dtm, string invokeId)
		{
			return Call(node, "IDtmSingleDeviceDataAccess.Cancel", () => dtm.Cancel(invokeId));
		}
	}
}
