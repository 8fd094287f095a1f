/*
 * Sends a file to a printer queue through a native sender library and returns the integer status
 * that library reports. The queue name is read once in the constructor, from the first value of
 * the /QUE command-line parameter. SendAsync runs the blocking native call on a thread-pool thread
 * so the caller can await it.
 */
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace InkDensityAdjustmentTool.DataLayer
{
    public class SendToPrinterServiceAgent : ISendToPrinterServiceAgent
    {
        private string PrinterQueueName { get; set; }

        public SendToPrinterServiceAgent(ICommandLineParameters parameters)
        {
            this.PrinterQueueName = parameters.GetValue("/QUE", 0);
        }

        public async Task<int> SendAsync(string dataFilePath, string documentName)
        {
            return await Task.Run(() => NativeMethods.SendFileToPrinter(this.PrinterQueueName, dataFilePath, documentName));
        }


        private static class NativeMethods
        {
            private const string SenderDllName = "PrnFileSender.dll";

            /// <summary>
            /// Strings are marshalled as UTF-16 and the call uses cdecl; the returned int is passed
            /// unchanged back through SendAsync.
            /// </summary>
            [DllImport(SenderDllName, ExactSpelling = false, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int SendFileToPrinter(string in_pPrinterName, string in_pPrintFile, string in_pDocumentName);
        }
    }
}
