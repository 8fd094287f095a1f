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

        public DTFilmWizardConfiguration Configuration { get; set; }   // default: single layer color

        private struct wv  // work variables
        {
            public ICommandLineParameters commandLine;
        }

        static private int? GetProperty(string key, ref wv wv)
        {
            var propStr = wv.commandLine.GetValue(key);
            if (string.IsNullOrEmpty(propStr))
            {
                return null;
            }

            return int.Parse(propStr);
        }

        public DTFilmWizardData(IPrintJob job, ICommandLineParameters commandLine)
        {
            var wv = new wv();
            wv.commandLine = commandLine;

            this.Job = job;

            // DT-Film向けコマンドライン引数群
            this.CurrentColor = GetProperty("/CurrentIDF", ref wv);
            this.CurrentWhBase = GetProperty("/CurrentBaseWh", ref wv);
            this.CurrentWhiteTop = GetProperty("/CurrentSurfaceWh", ref wv);

            // プリンタ名
            this.PrinterName = wv.commandLine.GetValue("/PN");
        }
    }
}
