/*
 * Sends a data file to the printer under a document name, returning an integer code.
 */
using System.Threading.Tasks;

namespace InkDensityAdjustmentTool.DataLayer
{
    public interface ISendToPrinterServiceAgent
    {
        Task<int> SendAsync(string dataFilePath, string documentName);
    }
}
