/*
 * Holds the switch names shared with the command-line parser, the numeric result codes returned by
 * the print jobs (0 means success and is not listed), the print-type names, and the shared output
 * folder.
 */
using System;
using System.IO;

namespace InkDensityAdjustmentTool.CrosscuttingConcerns
{
	/// <summary>
	/// This class defines the constants which are used in this tool.
	/// </summary>
	public static class Constants
	{
		#region Command line parameter
		public const string ArgParentWindowHandle = "/ParentWindowHandle";
		public const string ArgLocale = "/Locale";
		public const string ArgPrintMode = "/M";
		public const string ArgPrinterName = "/PN";
		public const string ArgComment = "/C";
		public const string ArgQueueName = "/QUE";
		public const string ArgCurrentIDF = "/CurrentIDF";
		public const string ArgCurrentSurfaceWh = "/CurrentSurfaceWh";
		public const string ArgCurrentBaseWh = "/CurrentBaseWh";

		#endregion

		#region [Commandline error code]
		public const int CommandLineFormatError = -1;
		public const int PmiError = 1;
		public const int WhMsError = 2;
		public const int ChartTypeError = 3;
		public const int OptimizerError = 4;
		public const int PrinterQueueError = 5;
		public const int OutputFolderCreateFailureError = 9;
		public const int UnknownError = 1000;
		#endregion

		#region [PrintType]
		public const string PrintTypeDTFilm = "DTFilm";
		#endregion

		#region File
		/// <summary>
		/// The path is recomputed on every access and lies under the all-users Documents folder.
		/// DTFilmJob adds a model subfolder beneath it, creates that subfolder when missing, and
		/// writes chart files there.
		/// </summary>
		public static string CommonPrnFileDirPath
        {
            get
            {
				return Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
					"Mivolix",
					"IDF Chart Print Tool");
			}
        }

		public const string PrintTypeLFP = "LFP";
		#endregion
	}
}
