/*
 * Contract for turning FDT1 export XML into import data, read afterwards through ImportData.
 */
using Fdt.Frame.ImportExport;

namespace SydaRio.FdtContainer.ExportXmlConverters
{
    public interface IExportXmlConverter
    {
        bool ConvertFdt1ExportXmlToFdt3ImportData(string fdt1ExportContent);

        TopologyImportExport ImportData
        {
            get;
        }
    }
}
