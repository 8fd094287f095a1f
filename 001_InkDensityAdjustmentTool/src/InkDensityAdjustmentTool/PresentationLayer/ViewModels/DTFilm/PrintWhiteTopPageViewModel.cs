/*
 * Wizard page view model that collects a white-top percentage range, a patch count and a media
 * width, then prints the white-top chart through the wizard's job. The range setters clamp to
 * 0-100 and keep the maximum at or above the minimum. Any change to them or to Patches rebuilds
 * the interval caption, and a media width change recomputes the patch ceiling from resolution,
 * margins and the white-top patch width. PrintAsync asks for confirmation, runs
 * PrintWhiteTopChartAsync on a worker task, then on the dispatcher closes the progress window,
 * clears IsPrinting and advances when the result is zero.
 */
using InkDensityAdjustmentTool.BusinessLayer;
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using InkDensityAdjustmentTool.DataLayer;
using Prism.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm
{
    /// <summary>
    /// 白ベタ印刷のステップ１のビューモデル
    /// </summary>
    public class PrintWhiteTopPageViewModel : WizardPageViewModelBase
    {
        /// <summary>
        /// ウィザードのデータ
        /// </summary>
        private DTFilmWizardData WizardData { get; set; }


        #region バインドするプロパティ

        /// <summary>
        /// プリンタ名
        /// </summary>
        public string PrinterName { get; private set;}

        /// <summary>
        /// ページタイトル
        /// </summary>
        private string pageTitle = string.Empty;

        /// <summary>
        /// ページタイトルを取得する
        /// </summary>
        public string PageTitle
        {
            get { return pageTitle; }
            // Private setter: only OnEntered assigns the title, rebuilding it from the resource on
            // each entry.
            private set { SetProperty(ref pageTitle, value); }
        }

        /// <summary>
        /// 下限の白ベタ率
        /// </summary>
        private int minWhiteTop;
        
        /// <summary>
        /// 下限の白ベタ率を取得または設定する
        /// </summary>
        public int MinWhiteTop
        {
            get { return minWhiteTop; }
            // Clamped to 0-100; if the new minimum passes the maximum, the maximum is pulled up to
            // match. Example: max 60 and a minimum of 75 leaves both at 75.
            set 
            { 
                // 値の範囲をチェック
                int validatedMin = Clamp(value, LowerLimitWhiteTop, UpperLimitWhiteTop);
                
                if (SetProperty(ref minWhiteTop, validatedMin))
                {
                    // MinWhiteTopよりMaxWhiteTopが小さくなる場合は連動
                    if (maxWhiteTop < minWhiteTop)
                    {
                        // The field is written directly, so MaxWhiteTop's setter does not run; the
                        // explicit name still raises the change that PrintCommand observes.
                        SetProperty(ref maxWhiteTop, minWhiteTop, nameof(MaxWhiteTop));
                    }
                    
                    // 依存プロパティを再計算
                    UpdateDependChartParameterInterval();
                }
            }
        }
        
        /// <summary>
        /// 上限の白ベタ率
        /// </summary>
        private int maxWhiteTop = UpperLimitWhiteTop;
        
        /// <summary>
        /// 上限の白ベタ率を取得または設定する
        /// </summary>
        public int MaxWhiteTop
        {
            get { return maxWhiteTop; }
            // A value below the current minimum is raised to it instead of moving the minimum.
            // Example: min 40 and a request of 20 stores 40, which disables PrintCommand.
            set 
            { 
                // 値の範囲をチェック
                int validatedMax = Clamp(value, LowerLimitWhiteTop, UpperLimitWhiteTop);
                
                // MaxWhiteTopがMinWhiteTopより小さくならない
                if (validatedMax < minWhiteTop)
                {
                    validatedMax = minWhiteTop;
                }
                
                // Only when SetProperty returns true is the interval caption rebuilt.
                if (SetProperty(ref maxWhiteTop, validatedMax))
                {
                    // 依存プロパティを再計算
                    UpdateDependChartParameterInterval();
                }
            }
        }

        /// <summary>
        /// 値を指定された範囲にクランプする
        /// </summary>
        /// <param name="value">クランプする値</param>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <returns>クランプされた値</returns>
        private static int Clamp(int value, int min, int max)
        {
            // Example: Clamp(120, 0, 100) gives 100 and Clamp(-3, 0, 100) gives 0.
            return Math.Min(Math.Max(value, min), max);
        }
        
        /// <summary>
        /// 白ベタ率の下限
        /// </summary>
        public static int LowerLimitWhiteTop => 0;
        
        /// <summary>
        /// 白ベタ率の上限
        /// </summary>
        public static int UpperLimitWhiteTop => 100;

        /// <summary>
        /// パッチ数
        /// </summary>
        private int patches;

        /// <summary>
        /// パッチ数を取得または設定する
        /// </summary>
        public int Patches
        {
            get { return patches; }
            set
            { 
                // Stored without a range check; the only correction is the downward adjustment in
                // UpdateDependMediaWidthValue. The caption is rebuilt even when the value is
                // unchanged.
                SetProperty(ref patches, value);
                UpdateDependChartParameterInterval();
                
            }
        }

        /// <summary>
        /// メディア幅（単位：inch）
        /// </summary>
        private int mediaWidth;

        /// <summary>
        /// メディア幅（単位：inch）を取得または設定する
        /// </summary>
        public int MediaWidth
        {
            get { return mediaWidth; }
            set
            {
                // The field is stored first because UpdateDependMediaWidthValue reads mediaWidth
                // directly.
                SetProperty(ref mediaWidth, value);
                UpdateDependMediaWidthValue();
            }
        }

        /// <summary>
        /// 白ベタチャートパラメータ間隔範囲
        /// </summary>
        private string whiteTopChartParameterIntervalRange = "";
        
        /// <summary>
        /// 白ベタチャートパラメータ間隔範囲を取得または設定する
        /// </summary>
        public string WhiteTopChartParameterIntervalRange
        {
            get { return whiteTopChartParameterIntervalRange; }
            // Filled by UpdateDependChartParameterInterval with text such as "14-15:(%)".
            set { SetProperty(ref whiteTopChartParameterIntervalRange, value); }
        }



        /// <summary>
        /// 印刷中フラグ
        /// </summary>
        private bool isPrinting;

        /// <summary>
        /// 印刷中フラグを取得または設定する
        /// </summary>
        public bool IsPrinting
        {
            get { return isPrinting; }
            // True from the start of printing until the dispatcher callback that closes the
            // progress window.
            set { SetProperty(ref isPrinting, value); }
        }

        /// <summary>
        /// パッチの最大数
        /// </summary>
        private int maxPatchCount;

        /// <summary>
        /// 白べたパッチの最大数を取得または設定する
        /// </summary>
        public int MaxPatchCount
        {
            get { return maxPatchCount; }
            // Starts at the configured maximum, then is narrowed by UpdateDependMediaWidthValue to
            // what fits on the media.
            set { SetProperty(ref maxPatchCount, value); }
        }

        /// <summary>
        /// パッチの最小数を取得する
        /// </summary>
        public int MinPatchCount { get; private set; }

        /// <summary>
        /// 用紙の最大幅を取得する
        /// </summary>
        public int MaxMediaWidth { get; private set; }

        /// <summary>
        /// 用紙の最小幅を取得する
        /// </summary>
        public int MinMediaWidth { get; private set; }

        /// <summary>
        /// 白ベタのパッチ幅
        /// </summary>
        public int WhiteTopPatchWidthPixel { get; private set; }

        /// <summary>
        /// カラーチャートのパッチ幅
        /// </summary>
        public int ColorWhBasePatchWidthPixel { get; private set; }

        /// <summary>
        /// 解像度
        /// </summary>
        public int Resolution { get; private set; }

        /// <summary>
        /// パッチ出力の左余白幅
        /// </summary>
        public int PrintMargin { get; private set; }

        /// <summary>
        /// パッチ間幅
        /// </summary>
        public int PatchInterval { get; private set; }

        /// <summary>
        /// メディア幅の数値範囲の注釈
        /// </summary>
        public string MediaWidthRangeCaption { get; private set; }

        /// <summary>
        /// パッチ数の数値範囲の注釈
        /// </summary>
        private string patchesRangeCaption = "";
        
        /// <summary>
        /// パッチ数の数値範囲の注釈を取得または設定する
        /// </summary>
        public string PatchesRangeCaption
        {
            get { return patchesRangeCaption; }
            // Rebuilt whenever the patch ceiling is recomputed, so it raises change notification.
            set { SetProperty(ref patchesRangeCaption, value); }
        }

        /// <summary>
        /// 白ベタ率の数値範囲の注釈
        /// </summary>
        public string WhiteTopRangeCaption { get; private set; }



        #endregion

        #region コマンド

        /// <summary>
        /// 印刷ボタンが押されたときの処理をするコマンドを取得する
        /// </summary>
        public ICommand PrintCommand { get; private set; }

        /// <summary>
        /// キャンセルボタンが押されたときの処理をするコマンドを取得する
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// 「次へ」ボタンが押されたときの処理をするコマンドを取得する
        /// </summary>
        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// 処理中画面を開くときの処理をするコマンドを取得または設定する
        /// </summary>
        public ICommand OpenWindowCommand { get; set; }

        #endregion

        /// <summary>
        /// Passed to OpenWindowCommand when printing starts, and closed through its CloseCommand
        /// when printing ends.
        /// </summary>
        private ProgressWindowViewModel ProgressWindowViewModel { get; set; }

        #region コンストラクタ


        /// <summary>
        /// UI-FST-0011 DT Film / 白べた印刷画面（インスタンスを初期化する）
        /// </summary>
        /// <param name="wizardData">ウィザードのデータ</param>
        /// <param name="setting">設定</param>
        /// <param name="progressWindowViewModel">処理中画面のビューモデル</param>
        public PrintWhiteTopPageViewModel(DTFilmWizardData wizardData, ISettingFileServiceAgent setting,
            ProgressWindowViewModel progressWindowViewModel)
        {
            // Pixel sizes, resolution, margin and interval are loaded before MediaWidth, because
            // its setter computes the patch ceiling from them.
            this.WizardData = wizardData;
            this.PrinterName = wizardData.PrinterName;
            this.WhiteTopPatchWidthPixel = setting.LoadWhiteTopPatchWidthPixel();
            this.ColorWhBasePatchWidthPixel = setting.LoadColorWhBasePatchWidthPixel();
            this.Resolution = setting.LoadResolution();
            this.PrintMargin = setting.LoadPrintMargin();
            this.PatchInterval = setting.LoadPatchInterval();
            // The interval caption is first computed here, from the field defaults of 0 and 100.
            this.Patches = setting.LoadDefaultHorizontalPatchesWhiteTop();
            // Overwritten when MediaWidth is set, unless that width is below the minimum.
            this.MaxPatchCount = setting.LoadMaxHorizontalPatchesWhiteTop();
            // Loaded before MediaWidth because the patch range caption built there includes it.
            this.MinPatchCount = setting.LoadMinHorizontalPatchesWhiteTop();
            this.MediaWidth = setting.LoadDefaultMediaWidth();
            this.MaxMediaWidth = setting.LoadMaxMediaWidth();
            this.MinMediaWidth = setting.LoadMinMediaWidth();
            this.MediaWidthRangeCaption = string.Format(":({0}-{1}( {2} ))",
                this.MinMediaWidth, this.MaxMediaWidth, Properties.Resources.InchString);
            this.WhiteTopRangeCaption = string.Format(":({0}-{1}(%))", LowerLimitWhiteTop, UpperLimitWhiteTop);

            // Print is enabled only while the maximum is strictly above the minimum; both bounds
            // are observed so the button state follows every change.
            this.PrintCommand = new DelegateCommand(
            async () => await PrintAsync(),
            () => MaxWhiteTop > MinWhiteTop)
                .ObservesProperty(() => MaxWhiteTop)
                .ObservesProperty(() => MinWhiteTop);
            this.CancelCommand = new DelegateCommand(Cancel);
            this.NextCommand = new DelegateCommand(GoNext);
            this.ProgressWindowViewModel = progressWindowViewModel;
        }

        #endregion

        /// <summary>
        /// このビューモデルの画面に遷移したときの処理
        /// </summary>
        public override void OnEntered()
        {
            // Reassigned from the resource on every entry, so the suffix is never appended twice.
            PageTitle = Properties.Resources.PrintChartPageTitle;

            if (WizardData.Configuration == DTFilmWizardConfiguration.TwoLayerFull)
            {
                // In the two-layer full configuration this is the first print page; the color page
                // shows (2).
                PageTitle += " (1)"; // Page 1
                
            }
        }

        #region レポーティング

        /// <summary>
        /// 白ベタ印刷の処理を開始する
        /// </summary>
        private async Task PrintAsync()
        {
            // Defaults to No, so only an explicit Yes delivered to the callback starts printing.
            MessageBoxResult printAcceptResult = MessageBoxResult.No;
            this.DoMessageBoxRequest(new MessageBoxEventArgs(result => printAcceptResult = result, Properties.Resources.StartProcessWarning,
                MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No,
                MessageBoxOptions.None));

            if (printAcceptResult != MessageBoxResult.Yes)
            {
                return;
            }

            // Printing runs on a thread-pool task; the UI work inside it goes through the
            // application dispatcher.
            Task task = Task.Run(async () =>
            {
                // A result of 0 means success; any other value is an error code for the message
                // box factory.
                int result = await WizardData.Job.PrintWhiteTopChartAsync(MediaWidth, Patches, MinWhiteTop, MaxWhiteTop);
                
                if (result != 0)
                {
                    // Awaiting the dispatcher operation makes the error request finish before the
                    // progress window closes.
                    await Application.Current.Dispatcher.BeginInvoke(
                        new Action(() => this.DoMessageBoxRequest(FixedFormMessageBoxEventArgsFactory
                            .CreateErrorMessageBoxEventArgs(result))));
                }

                // Runs in both outcomes, so the progress window is closed after failures too.
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // 処理中画面を閉じる
                    this.ProgressWindowViewModel.CloseCommand?.Execute(null);
                    IsPrinting = false;

                    // エラーがなければ次のページに移る
                    if (result == 0)
                    {
                        // On error the page stays put, so the user can adjust values and print
                        // again.
                        GoNext();
                    }
                }));
            });
            // Set on the calling thread after the task has started, while the print runs in the
            // background.
            IsPrinting = true;
            OpenWindowCommand?.Execute(this.ProgressWindowViewModel);
            // Keeps the command's async lambda pending until printing and its queued UI steps
            // complete.
            await task;
        }

        #endregion


        /// <summary>
        /// メディア値が変更されたらパッチ数の最大値を再計算する
        /// </summary>
        private void UpdateDependMediaWidthValue()
        {
            // Limits come from a newly created SettingFileServiceAgent, not from the constructor's
            // instance.
            ISettingFileServiceAgent setting = new SettingFileServiceAgent();
            // メディア幅が最小値に満たない場合は処理しない
            if (mediaWidth < setting.LoadMinMediaWidth())
            {
                return;
            }

            // 現在のメディア幅から横パッチ数の最大値を算出
            int mediaWidthPixel = mediaWidth * Resolution;
            // Converts the handling margin from inches to pixels, dropping any fraction.
            int systemUsedPixel = (int)(ChartConstants.HandleMarginInch * Resolution); //製品システム上でフォーム用紙のサイズは大きく見積もる
            // トンボの位置を計算に含む
            int availablePixels = mediaWidthPixel - systemUsedPixel - PrintMargin; 
            // Uses the white-top patch width. Example: 1500 free pixels with 100-pixel patches and
            // a 20-pixel interval fit 12 patches, capped by the configured maximum.
            int maxPatches = Math.Min(availablePixels / (WhiteTopPatchWidthPixel + PatchInterval), setting.LoadMaxHorizontalPatchesWhiteTop());
            this.MaxPatchCount = maxPatches;
            // 現在設定している値が有効な値でなくなっていたら修正する
            if (this.Patches > this.MaxPatchCount)
            {
                // Goes through the Patches setter so the interval caption follows the reduced
                // count.
                this.Patches = this.MaxPatchCount;
            }

            // パッチ数の数値範囲の注釈を更新
            this.PatchesRangeCaption = string.Format(":({0}-{1})", MinPatchCount, MaxPatchCount);
        }

        /// <summary>
        /// 白ベタチャートの値が変更されたときに各間隔を再計算する
        /// </summary>
        private void UpdateDependChartParameterInterval()
        {
            // Integer division gives the truncated step. Example: 0 to 100 over 8 patches gives
            // 100 / 7 = 14.
            int baseInterval = (MaxWhiteTop - MinWhiteTop) / (Patches - 1);
            // In that example the remainder is 2, so the range does not split evenly.
            bool isDivisible = (MaxWhiteTop - MinWhiteTop) % (Patches - 1) == 0;
            WhiteTopChartParameterIntervalRange = FormatIntervalRange(baseInterval, isDivisible);
        }

        /// <summary>
        /// 間隔の範囲文字列をフォーマットするメソッド
        /// </summary>
        /// <param name="interval">基準となる間隔</param>
        /// <param name="isDivisible">等間隔で割り切れる場合true、割り切れない場合false</param>
        /// <returns>フォーマットされた間隔範囲の文字列</returns>
        private string FormatIntervalRange(int interval, bool isDivisible)
        {
            if (!isDivisible)
            {
                // An uneven split is shown as a two-value range, such as "14-15:(%)".
                return $"{interval}-{interval + 1}:(%)";
            }
            else
            {
                // An even split shows a single value. Example: 0 to 100 over 11 patches gives
                // "10:(%)".
                return $"{interval}:(%)";
            }
        }

        
    }
}
