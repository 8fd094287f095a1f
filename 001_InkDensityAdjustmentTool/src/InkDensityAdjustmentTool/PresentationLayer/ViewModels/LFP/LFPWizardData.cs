/*
 * Collects what the LFP wizard pages share: the parsed job plus values read from command-line
 * arguments. These are the printer name and the current IDF, base white and white top values. One
 * instance is passed to every page. Pages write their decisions into Job, and they read
 * Configuration to pick titles and messages. Whether a base white value was given decides
 * IsTwoLayer.
 */
using InkDensityAdjustmentTool.BusinessLayer;
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using InkDensityAdjustmentTool.Properties;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP
{
    /// <summary>
    /// 解析データとコマンドライン引数から、
    /// ビューモデルで扱いやすい情報をまとめて保持する
    /// </summary>
    public class LFPWizardData
    {
        /// <summary>
        /// プリンター名を抽出し、保持する
        /// </summary>
        public string PrinterName { get; private set; }
        /// <summary>
        /// 現在のIDF値
        /// </summary>
        public int? CurrentColor { get; private set; }

        /// <summary>
        /// 現在の給白値、
        /// 無ければnull
        /// </summary>
        public int? CurrentWhBase { get; private set; }

        /// <summary>
        /// 現在の白トップ値
        /// </summary>
        public int? CurrentWhiteTop { get; private set; }

        /// <summary>
        /// ウィザードで出力や反映をする場合もあるので解析データを保持しておく。
        /// </summary>
        public LFPJob Job { get; private set; }

        /// <summary>
        /// 給白があれば2層
        /// </summary>
        public bool IsTwoLayer => CurrentWhBase.HasValue;

        /// <summary>
        /// Settable from outside; the pages compare it with TwoLayerFull and Color to choose their
        /// title suffix, instruction text and completion message.
        /// </summary>
        public LFPWizardConfiguration Configuration { get; set; }

        /// <summary>
        /// <inheritdoc cref="LFPWizardData"/>
        /// </summary>
        /// <param name="job">解析データ</param>
        /// <param name="commandLine">これから自動で算出できない情報はこれから抽出</param>
        public LFPWizardData(LFPJob job, ICommandLineParameters commandLine)
        {
            Job = job;

            // Each key is read independently; a missing or empty argument becomes null rather than
            // 0.
            CurrentColor = ScanNum("/CurrentIDF");
            CurrentWhBase = ScanNum("/CurrentBaseWh");
            CurrentWhiteTop = ScanNum("/CurrentSurfaceWh");

            // The printer name is taken as given from argument index 0, with no parsing.
            PrinterName = commandLine.GetValue("/PN", 0);

            int? ScanNum(string key)
            {
                string value = commandLine.GetValue(key, 0);
                // Example: a value "250" becomes 250 and an empty string becomes null. A
                // non-numeric value makes int.Parse throw FormatException, so construction fails.
                return string.IsNullOrEmpty(value) ? null : int.Parse(value);
            }
        }

    }
}
