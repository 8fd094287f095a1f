/*
 * Models one large-format print job: the constructor reads the mode number and comment from the
 * command line, points the chart tool at the model's folder and parses that model's PrintMode.cfg
 * into Modes and MediaType. Each chart method builds a .prn path and an argument string from
 * PrintMode, Comment and its own numbers. It then makes sure the output folder exists, runs the
 * tool to write the .prn, sends the file to the printer and deletes it in a finally block. The
 * model name is read again in every call and picks the folder for the tool, the config and the
 * output.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using InkDensityAdjustmentTool.DataLayer;
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace InkDensityAdjustmentTool.BusinessLayer
{
    /// <summary>
    /// Raises PropertyChanged when Modes or MediaType is replaced, so bound views can refresh; both
    /// are filled by the constructor through ReadPrintMode.
    /// </summary>
    public class LFPJob : IPrintJob
    {
        /// <summary>
        /// Values go unchanged to the tool as the /AQ number and are also parsed from config column
        /// index 40, so renumbering a member changes both.
        /// </summary>
        public enum AdvancedQualityEnum
        {
            Mode1 = 1,
            Mode2 = 2,
            Mode3 = 3,
        }
        /// <summary>
        /// Values go unchanged to the tool as the /CS number; no member is 0, so a 0 reaching
        /// PrintColorChartAsync can only come from a cast or a default value.
        /// </summary>
        public enum CRSpeedEnum
        {
            Full = 1,
            MostlyFull= 2,
            Half = 3,
            NearlyFull = 4,
        }

        // 暗号値、使用インク設定値
        public int? DecidedColor { get; set; }
        public int? DecidedWhBase { get; set; }
        /// <summary>
        /// Passed as /SW when PrintColorWhBaseChartAsync gets both white base bounds; string.Format
        /// writes a null value as empty text.
        /// </summary>
        public int? DecidedWhiteTop { get; set; }
        /// <summary>
        /// Mode number from /M; it selects the mode in the config and goes into every .prn file
        /// name and every /M argument.
        /// </summary>
        public int PrintMode { get; set; }
        /// <summary>
        /// Text from /C, placed inside quotes as the /C argument of each tool call.
        /// </summary>
        private string Comment { get; set; }
        private string toolExeDir;
        // 色調整チャート作図条件
        private const string InkSetColor = "Color";
        private const string InkSetColorWh = "Color + White";
        private const string InkSetColorMs = "Color + Metallic Silver";
        private const char NumSeparator = ';';
        /// <summary>
        /// Title suffixes compared exactly against config column index 4; each maps to one ink set
        /// label below.
        /// </summary>
        private const string Suffix_CMYK = "4C_CMYK";
        private const string Suffix_CMYKFyFp = "6C_CMYKFyFp";
        private const string Suffix_CKFyFp = "4C_CKFyFp";
        private const string Suffix_CMKFy = "4C_CMKFy";
        private const string Suffix_FluorescentLutFyFp = "6C_CMYKFyFp(Fluorescent LUT)";
        // CMYK/CMYKFyFpブランドチャート作図条件
        private const string InkSetCMYK = "CMYK";
        private const string InkSetCMYKFyFp = "CMYK + Fluorescent yellow, Fluorescent pink";
        private const string InkSetCKFyFp = "Cyan, Black, Fluorescent yellow, Fluorescent pink";
        private const string InkSetCMKFy = "Cyan, Magenta, Black, Fluorescent yellow";
        private const string InkSetFluorescentLutFyFp = "CMYK, Fluorescent yellow, Fluorescent pink";
        private const string Suffix_CMYKLcLm = "6C_CMYKLcLm";
        private const string InkSetCMYKLcLm = "CMYKLcLm";

        // 実行時定数
        private string cfgPath = @".\PrintMode.cfg";
        private string iniPath = @".\MakeIDFPrn.ini";

        // ユーザ入力による動的パラメータの取得
        private ISettingFileServiceAgent Setting { get; set; }
        // CUIツール
        private const string CUIToolName = "MakeIDFPrn.exe";
        private ICUIToolServiceAgent CUITool { get; set; }
        // プリント
        private ISendToPrinterServiceAgent Sender { get; set; }

        // cfgファイル判定パターン
        private string patternConfigPath = "config_path\\s*=\\s*(.+)$";
        /// <summary>
        /// A mode line must not start with '/', so comment lines drop out, and its last five comma
        /// fields must be non-empty except the third from last; since '.+' can hold commas this
        /// sets only a minimum shape, and short lines still reach the index reads below.
        /// </summary>
        private string patternPrintModeLine = "^[^/].+,[^,]+,[^,]+,[^,]*,[^,]+,[^,]+$";
        private string patternTitleSuffix = "title_suffix\\s*=\\s*(.+)$";
        private string patternCRSpeed = "cr_speed\\s*=\\s*(.+)$";
        // 印刷モード設定用
        private string patternV1xCfg = @"^.+,.+,.+,[0-9]{6}$";

        
        // チャート名
        private const string ChartName = "Detail";
        /// <summary>
        /// WhMs names the white top and white or metallic silver charts in the file name and /N;
        /// DetailChartName is only the key stored in ValidCharts.
        /// </summary>
        private const string WhMsChartName = "WhMs";
        private const string DetailChartName = "Detail";

        /// <summary>
        /// Advanced quality list of the mode whose number equals PrintMode; stays null when no
        /// config line holds that number or the mode has no list.
        /// </summary>
        public List<AdvancedQualityEnum> AdvancedQualityItems { get; set; }

        /// <summary>
        /// Order matters: PrintMode must be parsed before the config scan compares against it, and
        /// ReadPrintMode must fill Modes before the lookup below runs.
        /// </summary>
        public LFPJob(ISettingFileServiceAgent setting, ICUIToolServiceAgent cuiTool, ISendToPrinterServiceAgent sender, ICommandLineParameters parameters)
        {
            Setting = setting;
            CUITool = cuiTool;
            Sender = sender;

            // コマンドライン引数の取得
            PrintMode = int.Parse(parameters.GetValue("/M"));
            Comment = parameters.GetValue("/C");

            // The tool is expected at executable folder, then model folder, then MakeIDFPrn.exe;
            // the model name doubles as a subfolder name.
            CUITool.SetToolPath(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),setting.LoadModel(),CUIToolName));

            string relativeCfgPath = setting.LoadModel();
            iniPath = Path.Combine(App.Current.ExeDir, relativeCfgPath);
            relativeCfgPath = Path.Combine(relativeCfgPath, cfgPath);
            cfgPath = Path.Combine(App.Current.ExeDir, relativeCfgPath);

            //印刷モードの取得
            bool isValid = ReadPrintMode(cfgPath);

            // configに独自設定あるなら、リストに追加
            // Print Mode が configにあるなら、選択済みにする
            using (StreamReader sr = new StreamReader(cfgPath))
            {
                string text = "";
                while ((text = sr.ReadLine()) != null)
                {
                    // Any run of six or more digits on any line counts as a mode number; the first
                    // line whose value equals PrintMode ends the scan.
                    Match m = Regex.Match(text, @"[0-9]{6,}", RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        int modeInIniFile = int.Parse(m.Value);

                        if (PrintMode == modeInIniFile)
                        {
                            isValid = true;
                            var targetMode = Modes.FirstOrDefault(p => p.Mode == PrintMode);
                            // targetMode is null when ReadPrintMode skipped that line for a bad
                            // ink suffix or a parse error, which leaves AdvancedQualityItems null.
                            AdvancedQualityItems = targetMode?.AdvancedQualities;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses each mode line into a PrintMode and rebuilds MediaType from the media names; a
        /// line that fails is written to the console and skipped, and the rest still load.
        /// </summary>
        private bool ReadPrintMode(string cfgpath)
        {
            if (cfgpath != null && File.Exists(cfgpath))
            {
                // Clears the existing collection instead of replacing it, so Modes keeps its
                // identity and raises collection events rather than PropertyChanged.
                Modes.Clear();

                using (StreamReader sr = new StreamReader(cfgpath, System.Text.Encoding.Default))
                {
                    List<string> mediaTypeList = new List<string>();
                    List<string> usedInk = new List<string>();
                    string inkString = null;
                    string text = "";
                    while ((text = sr.ReadLine()) != null)
                    {
                        string line = text.Trim();
                        if (Regex.Match(line, patternPrintModeLine, RegexOptions.IgnoreCase).Success)
                        {
                            try
                            {
                                // Column indexes used: 0 media, 1 resolution, 2 passes, 3 suffix,
                                // 4 title suffix, 5 mode, 9 layer, 13 recommended IDF, 14 to 34 in
                                // steps of 5 chart flags, 39 and 40 optional.
                                string[] columns = line.Split(',');
                                string resolution = columns[1];
                                string npass = columns[2];
                                string suffix = "";
                                if (!string.IsNullOrEmpty(columns[3]))
                                {
                                    suffix = columns[3];
                                }
                                string titleSuffix = "";
                                if (!string.IsNullOrEmpty(columns[4]))
                                {
                                    titleSuffix = columns[4];
                                }

                                // Example: resolution 600x900, passes 8, empty suffix and title
                                // suffix 4C_CMYK give "600x900 - 8 4C_CMYK".
                                string displayString = resolution + " - " + npass;
                                if (!string.IsNullOrEmpty(suffix))
                                {
                                    displayString += " " + suffix;
                                }
                                if (!string.IsNullOrEmpty(titleSuffix))
                                {
                                    displayString += " " + titleSuffix;
                                }

                                // The Contains checks for Wh and Ms run before the exact matches,
                                // so any title suffix holding Wh gives Color + White even if it
                                // also holds Ms.
                                if (string.IsNullOrEmpty(columns[4]))
                                {
                                    inkString = InkSetColor;
                                }
                                else if (columns[4].Contains("Wh"))
                                {
                                    inkString = InkSetColorWh;
                                }
                                else if (columns[4].Contains("Ms"))
                                {
                                    inkString = InkSetColorMs;
                                }
                                else if (columns[4] == Suffix_CMYK)
                                {
                                    inkString = InkSetCMYK;
                                }
                                else if (columns[4] == Suffix_CMYKFyFp)
                                {
                                    inkString = InkSetCMYKFyFp;
                                }
                                else if (columns[4] == Suffix_CKFyFp)
                                {
                                    inkString = InkSetCKFyFp;
                                }
                                else if (columns[4] == Suffix_CMKFy)
                                {
                                    inkString = InkSetCMKFy;
                                }
                                else if (columns[4] == Suffix_FluorescentLutFyFp)
                                {
                                    inkString = InkSetFluorescentLutFyFp;
                                }
                                else if (columns[4] == Suffix_CMYKLcLm)
                                {
                                    inkString = InkSetCMYKLcLm;
                                }
                                else
                                {
                                    // An unknown suffix drops the whole line: continue leaves the
                                    // loop body before the mode or its media name is added.
                                    Console.WriteLine("不適切なInkの色が入力されました。" + columns[4]);
                                    continue;
                                }

                                // 有効なチャートの情報を保持する
                                var validCharts = new HashSet<string>();
                                if(columns[14] != "-1")
                                {
                                    validCharts.Add(WhMsChartName);
                                }
                                if (columns[19] != "-1")
                                {
                                    validCharts.Add("Rough");
                                }
                                if (columns[24] != "-1")
                                {
                                    validCharts.Add("RoughS");
                                }
                                if (columns[29] != "-1")
                                {
                                    validCharts.Add(DetailChartName);
                                }
                                if (columns[34] != "-1")
                                {
                                    validCharts.Add("TextLine");
                                }

                                // 新アドバンスモード対応したモデルの場合以下の数値が取得できる
                                int defaultRlIdf = -1;
                                if( columns.Length > 39 && columns[39] != "-1")
                                {
                                    defaultRlIdf = int.Parse(columns[39]);
                                }

                                // int.Parse of columns 5, 13 and 9 throws on non-numeric text, and
                                // the catch then skips the line with nothing added.
                                Modes.Add(new PrintMode
                                {
                                    DisplayString = displayString,
                                    Mode = int.Parse(columns[5]),        //第6項目が印刷モード番号です
                                    MediaType = columns[0],              //第1項目が紙種名です
                                    NPass = columns[2],                  //第3項目が重ね数です
                                    Resolution = columns[1],             //第2項目が解像度です
                                    UsedInk = inkString,
                                    IDFValueRecommend = int.Parse(columns[13]),  //第14項目が推奨IDF値です
                                    Layer = int.Parse(columns[9]),       //第10項目がLayerです
                                    ValidCharts = validCharts,
                                    DefaultRlIdf = defaultRlIdf,
                                    AdvancedQualities = columns != null && columns.Length > 40 && columns[40] != "-1" ? columns[40].Split(';').Select(p =>
                                                                                      {
                                                                                          // Column 40 is a semicolon list, e.g. "1;3" gives
                                                                                          // Mode1 and Mode3; Enum.TryParse accepts member
                                                                                          // names and any integer, and entries it rejects are
                                                                                          // dropped.
                                                                                          AdvancedQualityEnum result;
                                                                                          if (!Enum.TryParse(p, out result))
                                                                                              return (AdvancedQualityEnum?)null;
                                                                                          return result;
                                                                                      })
                                                                                      .Where(q => q != null)
                                                                                      .Select(q => q.Value)
                                                                                      .ToList() : null
                                });

                                if (!usedInk.Contains(inkString)) { 
                                    usedInk.Add(inkString);
                                }
                                // Media names are added once per mode, duplicates included.
                                mediaTypeList.Add(columns[0]);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message);
                            }
                        }
                    }
                    // Replacing the collection fires PropertyChanged for MediaType; Distinct keeps
                    // the order in which names first appear.
                    MediaType = new ObservableCollection<string>(mediaTypeList.Distinct().ToList());
                }
                // True means only that the file was read, not that any mode was added.
                return true;
            }
            else
            {
                return false;
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local first means a subscriber removed between the check
            // and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
        /// <summary>
        /// Filled by ReadPrintMode and searched by the constructor for the entry matching
        /// PrintMode.
        /// </summary>
        ObservableCollection<PrintMode> _modes = new ObservableCollection<PrintMode>();
        public ObservableCollection<PrintMode> Modes
        {
            get { return _modes; }
            set
            {
                _modes = value;
                OnPropertyChanged("Modes");
            }
        }

        ObservableCollection<string> _mediaType = new ObservableCollection<string>();
        public ObservableCollection<string> MediaType
        {
            get { return _mediaType; }
            set
            {
                _mediaType = value;
                OnPropertyChanged("MediaType");
            }
        }

        /// <summary>
        /// E.g. model M, mode 123456, width 1600, range 10 to 90 gives
        /// M_WhMs_m123456_w1600_s10_r90.prn; the range is passed as /L and /R and again as /SWL and
        /// /SWU, with /SHP set to patches and /SVP fixed at 1.
        /// </summary>
        public async Task<int> PrintWhiteTopChartAsync(int mediaWidth, int patches, int minValue, int maxValue)
        {
            var model = Setting.LoadModel();
            var filename = string.Format("{0}_{2}_m{1}_w{3}_s{4}_r{5}.prn", model, PrintMode, WhMsChartName, mediaWidth, minValue, maxValue);
            var prnPath = Path.Combine(Constants.CommonPrnFileDirPath, model, filename);

            var commandLineArgs = string.Format(@"/M {0} /N ""{1}"" /W {2} /L {3} /SHP {4} /SVP {5} /O ""{6}"" /SWL {7} /SWU {8} /R {9} /C ""{10}"" /NJL 1", 
                                                PrintMode, WhMsChartName, mediaWidth, minValue, patches, 1, prnPath, minValue, 
                                                maxValue, maxValue, Comment);
            // Step order is output folder, tool run, then print send; the first nonzero code is
            // returned unchanged, and 0 means all three succeeded.
            try
            {
                int ret = PreprocessForCreateChart();
                if (ret != 0)
                {
                    return ret;
                }

                ret = await CUITool.RunAsync(commandLineArgs);
                if (ret != 0)
                {
                    return ret;
                }

                ret = await Sender.SendAsync(prnPath, filename);
                if (ret != 0)
                {
                    return ret;
                }

                return 0;
            }
            finally
            {
                // Runs on success, failure and exception, so no .prn stays behind; it relies on
                // SendAsync having finished with the file when its task completes.
                if (File.Exists(prnPath))
                {
                    File.Delete(prnPath);
                }
            }
        }


        /// <summary>
        /// With both white base bounds, the call adds /BWL, /BWU and /SW from DecidedWhiteTop and
        /// passes verticalPatches as /BVP; if either bound is null, those arguments are left out
        /// and /BVP is 1.
        /// </summary>
        public async Task<int> PrintColorWhBaseChartAsync(int mediaWidth, int verticalPatches, int horizontalPatches, int minColor, int maxColor, int? minWhBase, int? maxWhBase)
        {
            var model = Setting.LoadModel();
            var filename = string.Format("{0}_{2}_m{1}_w{3}_s{4}_r{5}.prn", model, PrintMode, ChartName, mediaWidth, minColor, maxColor);
            var prnPath = Path.Combine(Constants.CommonPrnFileDirPath, model, filename);

            var commandLineArgs = string.Empty;
            if (minWhBase.HasValue && maxWhBase.HasValue)
            {
                commandLineArgs = string.Format(@"/M {0} /N ""{1}"" /W {2} /L {3} /BHP {4} /BVP {5} /O ""{6}"" /BWL {7} /BWU {8} /R {9} /SW {10} /C ""{11}"" /NJL 1",
                                                PrintMode, ChartName, mediaWidth, minColor, horizontalPatches, verticalPatches, prnPath, minWhBase, 
                                                maxWhBase, maxColor, DecidedWhiteTop, Comment);
            }
            else
            {
                commandLineArgs = string.Format(@"/M {0} /N ""{1}"" /W {2} /L {3} /BHP {4} /BVP {5} /O ""{6}"" /R {7} /C ""{8}"" /NJL 1",
                                                PrintMode, ChartName, mediaWidth, minColor, horizontalPatches, 1, prnPath, maxColor, Comment);
            }

            try
            {
                int ret = PreprocessForCreateChart();
                if (ret != 0)
                {
                    return ret;
                }

                ret = await CUITool.RunAsync(commandLineArgs);
                if (ret != 0)
                {
                    return ret;
                }

                ret = await Sender.SendAsync(prnPath, filename);
                if (ret != 0)
                {
                    return ret;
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
        /// Same flow as the white top chart, with interval passed as /I and no patch arguments.
        /// </summary>
        public async Task<int> PrintWhiteMetallicSilverChartAsync(int mediaWidth, int interval, int minValue, int maxValue)
        {
            var model = Setting.LoadModel();
            var filename = string.Format("{0}_{2}_m{1}_w{3}_s{4}_r{5}.prn", model, PrintMode, WhMsChartName, mediaWidth, minValue, maxValue);
            var prnPath = Path.Combine(Constants.CommonPrnFileDirPath, model, filename);

            var commandLineArgs = string.Format(@"/M {0} /N ""{1}"" /W {2} /L {3} /I {4} /O ""{5}"" /R {6} /C ""{7}"" /NJL 1", 
                                                PrintMode, WhMsChartName, mediaWidth, minValue, interval,
                                                prnPath, maxValue, Comment);

            try
            {
                int ret = PreprocessForCreateChart();
                if (ret != 0)
                {
                    return ret;
                }

                ret = await CUITool.RunAsync(commandLineArgs);
                if (ret != 0)
                {
                    return ret;
                }

                ret = await Sender.SendAsync(prnPath, filename);
                if (ret != 0)
                {
                    return ret;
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
        /// The /AQ and /CS set is chosen whenever either cast value is nonzero, which holds for
        /// every named member; only when both are 0 does baseWh matter, with null giving the plain
        /// set and a value adding /F.
        /// </summary>
        public async Task<int> PrintColorChartAsync(int mediaWidth, int interval, int minValue, int maxValue, int? baseWh, AdvancedQualityEnum AdvancedQuality, CRSpeedEnum CRSpeed)
        {
            var model = Setting.LoadModel();
            var filename = string.Format("{0}_{2}_m{1}_w{3}_s{4}_r{5}.prn", model, PrintMode, ChartName, mediaWidth, minValue, maxValue);
            var prnPath = Path.Combine(Constants.CommonPrnFileDirPath, model, filename);
            string commandLineArgs;
            int aq = (int)AdvancedQuality;
            int cs = (int)CRSpeed;
            if (aq != 0 || cs != 0)
            { 
                commandLineArgs = string.Format(@"/M {0} /N ""{1}"" /W {2} /L {3} /I {4} /O ""{5}"" /R {6} /C ""{7}"" /AQ {8} /CS {9} /NJL 1",
                                                PrintMode, ChartName, mediaWidth, minValue, interval,
                                                prnPath, maxValue, Comment, aq, cs);
            }
            else if (baseWh == null)
            {
                commandLineArgs = string.Format(@"/M {0} /N ""{1}"" /W {2} /L {3} /I {4} /O ""{5}"" /R {6} /C ""{7}"" /NJL 1",
                                                PrintMode, ChartName, mediaWidth, minValue, interval,
                                                prnPath, maxValue, Comment);
            }
            else
            {
                commandLineArgs = string.Format(@"/M {0} /N ""{1}"" /W {2} /L {3} /I {4} /O ""{5}"" /F {6} /R {7} /C ""{8}"" /NJL 1",
                                                PrintMode, ChartName, mediaWidth, minValue, interval,
                                                prnPath, baseWh, maxValue, Comment);
            }

            try
            {
                int ret = PreprocessForCreateChart();
                if (ret != 0)
                {
                    return ret;
                }

                ret = await CUITool.RunAsync(commandLineArgs);
                if (ret != 0)
                {
                    return ret;
                }

                ret = await Sender.SendAsync(prnPath, filename);
                if (ret != 0)
                {
                    return ret;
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
        /// Creates the model folder under the common prn folder together with any missing parents;
        /// any exception becomes OutputFolderCreateFailureError, so callers get a code instead of a
        /// throw.
        /// </summary>
        private int PreprocessForCreateChart()
        {
            //DataFileフォルダが無ければ新規で作成する
            try
            {
                var directoryName = Path.Combine(Constants.CommonPrnFileDirPath, Setting.LoadModel());
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
                return 0;
            }
            catch (Exception)
            {
                return Constants.OutputFolderCreateFailureError;
            }
        }
    }

    // モデルごとの印刷モード（UPDATE時、拡張可能）
    public class PrintMode
    {
        public string DisplayString { get; set; }
        /// <summary>
        /// Taken from column index 5 and compared with LFPJob.PrintMode.
        /// </summary>
        public int Mode { get; set; }
        public string MediaType { get; set; }
        public string Resolution { get; set; }
        public string NPass { get; set; }
        /// <summary>
        /// One of the ink set labels chosen from the title suffix column.
        /// </summary>
        public string UsedInk { get; set; }
        public int IDFValueRecommend { get; set; }
        public int Layer { get; set; }
        /// <summary>
        /// Chart names whose enabling column was not -1.
        /// </summary>
        public HashSet<string> ValidCharts { get; set; }
        /// <summary>
        /// -1 when column 39 is missing or holds -1.
        /// </summary>
        public int DefaultRlIdf { get; set; }
        /// <summary>
        /// Null when column 40 is missing or holds -1.
        /// </summary>
        public List<LFPJob.AdvancedQualityEnum> AdvancedQualities { get; set; }
    }


    // toolキックまで責任範囲とする。
    public interface IPrintJob
    {
        /// <summary>
        /// The chart methods below return 0 on success and pass on the first nonzero code from a
        /// failing step.
        /// </summary>
        int? DecidedColor { get; set; }
        int? DecidedWhBase { get; set; }
        int? DecidedWhiteTop { get; set; }
        int PrintMode { get; set; }
        Task<int> PrintWhiteTopChartAsync(int mediaWidth, int patches, int minValue, int maxValue);
        Task<int> PrintColorWhBaseChartAsync(int mediaWidth, int verticalPatches, int horizontalPatches, int minColor, int maxColor, int? minWhBase, int? maxWhBase);


    }
}
