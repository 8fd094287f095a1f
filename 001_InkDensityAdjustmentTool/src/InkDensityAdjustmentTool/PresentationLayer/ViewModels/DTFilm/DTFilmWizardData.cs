/*
 * Holds the state shared by the DT-Film wizard pages. It keeps the print job that pages store
 * decided values in, plus the current values and printer name, which are read once from
 * command-line switches at construction. A missing or empty switch yields null, and IsTwoLayer is
 * true exactly when the base-white switch was given.
 */
using InkDensityAdjustmentTool.BusinessLayer;
using InkDensityAdjustmentTool.CrosscuttingConcerns;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm
{
    public class DTFilmWizardData
    {
        public string PrinterName { get; private set; }

        public int? CurrentColor { get; private set; }

        public int? CurrentWhBase { get; private set; }

        public int? CurrentWhiteTop { get; private set; }

        public IPrintJob Job { get; private set; }

        public bool IsTwoLayer => this.CurrentWhBase != null;

        /// <summary>
        /// Set from outside after construction; the pages compare it with TwoLayerFull and Color to
        /// choose titles and message wording.
        /// </summary>
        public DTFilmWizardConfiguration Configuration { get; set; }   // default: single layer color

        /// <summary>
        /// A non-numeric value makes int.Parse throw FormatException, and a value beyond int range
        /// throws OverflowException, so construction fails instead of yielding null.
        /// </summary>
        static private int? GetProperty(string key, ICommandLineParameters commandLine)
        {
            var propStr = commandLine.GetValue(key);
            if (string.IsNullOrEmpty(propStr))
            {
                return null;
            }

            return int.Parse(propStr);
        }

        public DTFilmWizardData(IPrintJob job, ICommandLineParameters commandLine)
        {
            this.Job = job;

            // DT-Film向けコマンドライン引数群
            this.CurrentColor = GetProperty("/CurrentIDF", commandLine);
            this.CurrentWhBase = GetProperty("/CurrentBaseWh", commandLine);
            this.CurrentWhiteTop = GetProperty("/CurrentSurfaceWh", commandLine);

            // プリンタ名
            this.PrinterName = commandLine.GetValue("/PN");
        }
    }
}
