/*
 * Persists an interpreter data set. Export and import take a file path plus vendor, device,
 * product and description-file identifiers, while load and save take none.
 */
namespace BasicComponents.BasicDeviceModel
{
	public interface IPersistenceTaskService
	{
		void ExportInterpreterDataSet(string filePath, string vendorId, string deviceId, string productId, string deviceDescriptionFileName);
		void ImportInterpreterDataSet(string filePath, string vendorId, string deviceId, string productId, string deviceDescriptionFileName);
		void LoadInterpreterDataSet();
		void SaveInterpreterDataSet();
	}
}
