/*
 * Builds command-line arguments for an external chart tool found in a model-named folder beside
 * the executable, runs it to write a .prn file into a shared per-model folder, sends that file to
 * the printer, and then deletes it. Both print methods follow the same sequence: ensure the output
 * folder exists, run the tool, send the file. Each step returns 0 on success, and the first
 * nonzero code is returned unchanged. Print mode and comment come from the command-line parameters
 * given to the constructor, while DecidedWhiteTop must be set before a color chart that has a
 * white-base range.
 */
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using InkDensityAdjustmentTool.DataLayer;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace InkDensityAdjustmentTool.BusinessLayer
{
	public class DTFilmJob : IPrintJob
	{
		private const string DTFilmCUIToolName = "MakeIDFPrn.exe";
		private const string ChartName = "Detail";

		public int? DecidedColor { get; set; }
		public int? DecidedWhBase { get; set; }
		public int? DecidedWhiteTop { get; set; }
		public int PrintMode { get; set; }
		private string Comment { get; set; }

		private ISettingFileServiceAgent Setting { get; set; }
		private ICUIToolServiceAgent CUITool { get; set; }
		private ISendToPrinterServiceAgent Sender { get; set; }


		public DTFilmJob(ISettingFileServiceAgent setting, ICUIToolServiceAgent cuiTool, ISendToPrinterServiceAgent sender, CrosscuttingConcerns.ICommandLineParameters parameters)
		{
			this.Setting = setting;
			this.CUITool = cuiTool;
			this.Sender = sender;
			// GetValue returns an empty string when /M is absent, so int.Parse throws
			// FormatException unless /M holds an integer.
			this.PrintMode = int.Parse(parameters.GetValue(Constants.ArgPrintMode));
			// Escapes double quotes so the comment can sit inside the quoted /C "..." argument,
			// e.g. ab"c becomes ab\"c.
			this.Comment = parameters.GetValue(Constants.ArgComment).Replace("\"", "\\\"");

			CUITool.SetToolPath(Path.Combine(
				Path.GetDirectoryName(Application.ExecutablePath),
				setting.LoadModel(),
				DTFilmCUIToolName));
		}

		public async Task<int> PrintWhiteTopChartAsync(int mediaWidth, int patches, int minValue, int maxValue)
		{
			string model = this.Setting.LoadModel();
			// The placeholders are out of order, so the name reads model, chart, mode, width, min,
			// max: model X, mode 2, width 1600, range 10–90 gives X_Detail_m2_w1600_s10_r90.prn.
			var filename = string.Format("{0}_{2}_m{1}_w{3}_s{4}_r{5}.prn",
				model, this.PrintMode, ChartName, mediaWidth, minValue, maxValue);
			var prnPath = Path.Combine(Constants.CommonPrnFileDirPath, model, filename);

			// minValue is passed as both /L and /SWL, and maxValue as both /SWU and /R; /SVP is
			// fixed at 1.
			string printParameters = string.Format(
				"/M {0} /N \"{1}\" /W {2} /L {3} /SHP {4} /SVP {5} /O \"{6}\" /SWL {7} /SWU {8} /R {9} /C \"{10}\" /NJL 1",
				this.PrintMode, ChartName, mediaWidth, minValue, patches, 1, prnPath, minValue, maxValue, maxValue, Comment);

			// The finally block deletes the .prn file after success, after any nonzero step, and
			// after exceptions, so no chart file stays in the shared folder.
			try
			{
				int result = this.PreprocessForCreateChart();
				if (result != 0)
				{
					return result;
				}

				result = await this.CUITool.RunAsync(printParameters);
				if (result != 0)
				{
					return result;
				}

				result = await this.Sender.SendAsync(prnPath, filename);
				if (result != 0)
				{
					return result;
				}

				return 0;
			}
			finally
			{
				if (File.Exists(prnPath))
				{
					File.Delete(prnPath);
				}
			}
		}

		public async Task<int> PrintColorWhBaseChartAsync(int mediaWidth, int verticalPatches, int horizontalPatches, int minColor, int maxColor, int? minWhBase, int? maxWhBase)
		{
			string model = this.Setting.LoadModel();
			var filename = string.Format("{0}_{2}_m{1}_w{3}_s{4}_r{5}.prn",
				model, this.PrintMode, ChartName, mediaWidth, minColor, maxColor);
			var prnPath = Path.Combine(Constants.CommonPrnFileDirPath, model, filename);

			string printParameters = string.Empty;
			// The white-base arguments are used only when both bounds are given, and
			// DecidedWhiteTop is passed as /SW; string.Format writes a null value as empty text.
			if (minWhBase != null && maxWhBase != null)
			{
				printParameters = string.Format(
					"/M {0} /N \"{1}\" /W {2} /L {3} /BHP {4} /BVP {5} /O \"{6}\" /BWL {7} /BWU {8} /R {9} /SW {10} /C \"{11}\" /NJL 1",
					this.PrintMode, ChartName, mediaWidth, minColor, horizontalPatches, verticalPatches, prnPath, minWhBase, maxWhBase, maxColor, DecidedWhiteTop, Comment);
			}
			else
			{
				// Without a white-base range, /BVP is fixed at 1.
				printParameters = string.Format(
					"/M {0} /N \"{1}\" /W {2} /L {3} /BHP {4} /BVP {5} /O \"{6}\" /R {7} /C \"{8}\" /NJL 1",
					this.PrintMode, ChartName, mediaWidth, minColor, horizontalPatches, 1, prnPath, maxColor, Comment);
			}

			try
			{
				int result = this.PreprocessForCreateChart();
				if (result != 0)
				{
					return result;
				}

				result = await this.CUITool.RunAsync(printParameters);
				if (result != 0)
				{
					return result;
				}

				result = await this.Sender.SendAsync(prnPath, filename);
				if (result != 0)
				{
					return result;
				}

				return 0;
			}
			finally
			{
				if (File.Exists(prnPath))
				{
					File.Delete(prnPath);
				}
			}
		}

		/// <summary>
		/// Create folder for prn file output.
		/// </summary>
		/// <returns>Return 0：OK, 9:NG</returns>
		private int PreprocessForCreateChart()
		{
			// Any exception from building the path or creating the folder is turned into error
			// code 9. CreateDirectory also creates any missing parent folders.
			try
            {
				var folderPath = Path.Combine(Constants.CommonPrnFileDirPath, Setting.LoadModel());
				if (!Directory.Exists(folderPath))
				{
					Directory.CreateDirectory(folderPath);
				}
				return 0;
            }
            catch (System.Exception)
            {
				return Constants.OutputFolderCreateFailureError;
			}
		}
	}
}
