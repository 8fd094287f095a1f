/*
 * Wizard page view model that collects a color range, a base-white range, patch counts and a media
 * width, then prints a color/base-white chart through the wizard's job. Each range setter clamps
 * to its static limits and keeps the maximum at or above the minimum, then rebuilds both interval
 * captions through UpdateDependChartParameterInterval. Setting MediaWidth recomputes the
 * horizontal patch ceiling from resolution, margins and patch width. On entry, two-layer jobs cap
 * the base-white maximum at the decided white-top value. PrintAsync asks for confirmation, prints
 * on a worker task, then on the dispatcher closes the progress window and advances to the next
 * page when the result is zero.
 */
using InkDensityAdjustmentTool.BusinessLayer;
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using InkDensityAdjustmentTool.DataLayer;
using Prism.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm
{
    /// <summary>
    /// パッチ印刷のステップ１のビューモデル
    /// </summary>
    public class PrintColorWhBasePageViewModel : WizardPageViewModelBase
    {
        /// <summary>
        /// ウィザードのデータ
        /// </summary>
        private DTFilmWizardData WizardData { get; set; }

        #region バインドするプロパティ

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
            // Private setter: only OnEntered assigns the title, and it rebuilds the title from the
            // resource each time.
            private set { SetProperty(ref pageTitle, value); }
        }

        /// <summary>
        /// プリンタ名を取得する
        /// </summary>
        public string PrinterName { get; private set; }

        /// <summary>
        /// 最小カラー濃度
        /// </summary>
        private int minColor = LowerLimitColor;

        /// <summary>
        /// 最小カラー濃度を取得または設定する
        /// </summary>
        public int MinColor
        {
            get { return minColor; }
            // Example: with max 100, setting 450 clamps to 400, which is above max, so max is
            // raised to 400 as well.
            set
            {
                // 値の範囲をチェック
                int validatedMin = Clamp(value, LowerLimitColor, UpperLimitColor);
                
                // Only when SetProperty returns true is the maximum pulled up and the captions
                // rebuilt.
                if (SetProperty(ref minColor, validatedMin))
                {
                    // MinColorよりMaxColorが小さくなる場合は連動
                    if (maxColor < minColor)
                    {
                        // The field is written directly, so MaxColor's own setter and its second
                        // recalculation do not run. Passing the name still raises the MaxColor
                        // change that PrintCommand observes.
                        SetProperty(ref maxColor, minColor, nameof(MaxColor));
                    }
                    
                    // 依存プロパティを再計算
                    UpdateDependChartParameterInterval();
                }
            }
        }
        
        /// <summary>
        /// 最大カラー濃度
        /// </summary>
        private int maxColor = 100;
        
        /// <summary>
        /// 最大カラー濃度を取得または設定する
        /// </summary>
        public int MaxColor
        {
            get { return maxColor; }
            // Unlike MinColor, this setter never moves the other bound; a value below the current
            // minimum is raised to it.
            set
            {
                // 値の範囲をチェック
                int validatedMax = Clamp(value, LowerLimitColor, UpperLimitColor);
                
                
                // MaxColorがMinColorより小さくならない
                if (validatedMax < minColor)
                {
                    // Example: min 50 and a request of 30 stores 50, which makes min equal to max
                    // and so disables PrintCommand, whose predicate needs min strictly below max.
                    validatedMax = minColor;
                }
                
                if (SetProperty(ref maxColor, validatedMax))
                {
                    // 依存プロパティを再計算
                    UpdateDependChartParameterInterval();
                }
            }
        }

        /// <summary>
        /// 最小下地WHパラメータ
        /// </summary>
        private int minBaseWh = LowerLimitBaseWh;

        /// <summary>
        /// 最小下地WHパラメータを取得または設定する
        /// </summary>
        public int MinBaseWh
        {
            get { return minBaseWh; }
            // Same pattern as MinColor, but on the 0-100 base-white scale.
            set
            {
                // 値の範囲をチェック
                int validatedMin = Clamp(value, LowerLimitBaseWh, UpperLimitBaseWh);
                
                if (SetProperty(ref minBaseWh, validatedMin))
                {
                    // MinBaseWhよりMaxBaseWhが小さくなる場合は連動
                    if (maxBaseWh < minBaseWh)
                    {
                        // Written through the field so MaxBaseWh's setter is skipped; the explicit
                        // name still notifies bindings and PrintCommand.
                        SetProperty(ref maxBaseWh, minBaseWh, nameof(MaxBaseWh));
                    }
                    
                    // 依存プロパティを再計算
                    UpdateDependChartParameterInterval();
                }
            }
        }
        
        /// <summary>
        /// 最大下地WHパラメータ
        /// </summary>
        private int maxBaseWh = UpperLimitBaseWh;
        
        /// <summary>
        /// 最大下地WHパラメータを取得または設定する
        /// </summary>
        public int MaxBaseWh
        {
            get { return maxBaseWh; }
            set
            {
                // 値の範囲をチェック
                int validatedMax = Clamp(value, LowerLimitBaseWh, UpperLimitBaseWh);
                
                
                // MaxBaseWhがMinBaseWhより小さくならない
                if (validatedMax < minBaseWh)
                {
                    // OnEntered lowers MaxBaseWh through this setter, so a decided white-top value
                    // below MinBaseWh is raised to MinBaseWh here.
                    validatedMax = minBaseWh;
                }
                
                if (SetProperty(ref maxBaseWh, validatedMax))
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
            // Example: Clamp(450, 0, 400) gives 400 and Clamp(-5, 0, 400) gives 0.
            return Math.Min(Math.Max(value, min), max);
        }
        
        /// <summary>
        /// カラー値の下限
        /// </summary>
        public static int LowerLimitColor => 0;
        
        /// <summary>
        /// カラー値の上限
        /// </summary>
        public static int UpperLimitColor => 400;

        /// <summary>
        /// 下地WHパラメータの下限
        /// </summary>
        public static int LowerLimitBaseWh => 0;

        /// <summary>
        /// 下地WHパラメータの上限
        /// </summary>
        public static int UpperLimitBaseWh => 100;

        /// <summary>
        /// 横パッチ数
        /// </summary>
        private int horizontalPatches;

        /// <summary>
        /// 横パッチ数を取得または設定する
        /// </summary>
        public int HorizontalPatches
        {
            get { return horizontalPatches; }
            set
            {
                // Stored without a range check, and the captions are rebuilt even when the value
                // did not change. The only correction is the downward adjustment in
                // UpdateDependMediaWidthValue.
                SetProperty(ref horizontalPatches, value);
                UpdateDependChartParameterInterval();
            }
        }

        /// <summary>
        /// 縦パッチ数
        /// </summary>
        private int verticalPatches;

        /// <summary>
        /// 縦パッチ数を取得または設定する
        /// </summary>
        public int VerticalPatches
        {
            get { return verticalPatches; }
            set
            {
                // The vertical count divides the base-white range, so changing it changes
                // WhiteChartParameterIntervalRange.
                SetProperty(ref verticalPatches, value);
                UpdateDependChartParameterInterval();
            }
        }

        /// <summary>
        /// メディア幅
        /// </summary>
        private int mediaWidth;

        /// <summary>
        /// メディア幅を取得または設定する
        /// </summary>
        public int MediaWidth
        {
            get { return mediaWidth; }
            set
            {
                // The field is stored first because UpdateDependMediaWidthValue reads mediaWidth,
                // not the property.
                SetProperty(ref mediaWidth, value);
                UpdateDependMediaWidthValue();
            }
        }

        /// <summary>
        /// カラーチャートパラメータ間隔範囲
        /// </summary>
        private string colorChartParameterIntervalRange = "";
        
        /// <summary>
        /// カラーチャートパラメータ間隔範囲を取得または設定する
        /// </summary>
        public string ColorChartParameterIntervalRange
        {
            get { return colorChartParameterIntervalRange; }
            // Filled by UpdateDependChartParameterInterval with text such as "10:(%)" or
            // "9-10:(%)".
            set { SetProperty(ref colorChartParameterIntervalRange, value); }
        }

        /// <summary>
        /// 下地WHチャートパラメータ間隔範囲
        /// </summary>
        private string whiteChartParameterIntervalRange = "";
        
        /// <summary>
        /// 下地WHチャートパラメータ間隔範囲を取得または設定する
        /// </summary>
        public string WhiteChartParameterIntervalRange
        {
            get { return whiteChartParameterIntervalRange; }
            set { SetProperty(ref whiteChartParameterIntervalRange, value); }
        }

        /// <summary>
        /// 決定した白ベタ
        /// </summary>
        private int? decidedWhiteTop = 0;
        
        /// <summary>
        /// 決定した白ベタを取得または設定する
        /// </summary>
        public int? DecidedWhiteTop
        {
            get { return decidedWhiteTop; }
            // Nullable and starting at 0. OnEntered replaces it for two-layer jobs, and PrintAsync
            // copies it to the job when the job has no decision yet.
            set { SetProperty(ref decidedWhiteTop, value); }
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
            // True from the moment printing starts until the dispatcher callback that closes the
            // progress window.
            set { SetProperty(ref isPrinting, value); }
        }
        /// <summary>
        /// 横パッチの最大数
        /// </summary>
        private int maxHorizontalPatchCount;
        
        /// <summary>
        /// 横パッチの最大数を取得または設定する
        /// </summary>
        public int MaxHorizontalPatchCount
        {
            get { return maxHorizontalPatchCount; }
            // Starts at the configured maximum, then is narrowed by UpdateDependMediaWidthValue to
            // the count that fits on the media.
            set { SetProperty(ref maxHorizontalPatchCount, value); }
        }

        /// <summary>
        /// 横パッチの最小数を取得する
        /// </summary>
        public int MinHorizontalPatchCount { get; private set; }

        /// <summary>
        /// 縦パッチの最大数を取得する
        /// </summary>
        public int MaxVerticalPatchCount { get; private set; }

        /// <summary>
        /// 縦パッチの最小数を取得する
        /// </summary>
        public int MinVerticalPatchCount { get; private set; }

        /// <summary>
        /// 用紙の最大幅
        /// </summary>
        public int MaxMediaWidth { get; private set; }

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
        public int PatchStartMargin { get; private set; }

        /// <summary>
        /// パッチ間幅
        /// </summary>
        public int PatchInterval { get; private set; }

        /// <summary>
        /// メディア幅の最小値
        /// </summary>
        public int MinMediaWidth { get; private set; }

        /// <summary>
        /// 2層に印刷しているか
        /// </summary>
        public bool IsTwoLayer { get; private set; }

        /// <summary>
        /// メディア幅の数値範囲の注釈
        /// </summary>
        public string MediaWidthRangeCaption { get; private set; }

        /// <summary>
        /// 横パッチ数の数値範囲の注釈
        /// </summary>
        private string horizontalPatchesRangeCaption = "";
        
        /// <summary>
        /// 横パッチ数の数値範囲の注釈を取得または設定する
        /// </summary>
        public string HorizontalPatchesRangeCaption
        {
            get { return horizontalPatchesRangeCaption; }
            // Rebuilt each time the horizontal ceiling is recomputed, so it raises change
            // notification.
            set { SetProperty(ref horizontalPatchesRangeCaption, value); }
        }

        /// <summary>
        /// 縦パッチ数の数値範囲の注釈
        /// </summary>
        public string VerticalPatchesRangeCaption { get; private set; }

        /// <summary>
        /// 色の数値範囲の注釈
        /// </summary>
        public string ColorRangeCaption { get; private set; }

        /// <summary>
        /// 下地White の数値範囲の注釈
        /// </summary>
        private string baseWhRangeCaption = string.Empty;
        
        /// <summary>
        /// 下地White の数値範囲の注釈を取得する
        /// </summary>
        public string BaseWhRangeCaption
        {
            get { return baseWhRangeCaption; }
            // Raises change notification because OnEntered can replace the upper bound after the
            // page has been bound.
            private set { SetProperty(ref baseWhRangeCaption, value); }
        }

        /// <summary>
        /// ウィザードの最初のページかどうか
        /// </summary>
        private bool isFirstPage = true;
        
        /// <summary>
        /// ウィザードの最初のページかどうかを取得または設定する
        /// </summary>
        public bool IsFirstPage
        {
            get { return isFirstPage; }
            // Set by SetStep.
            set { SetProperty(ref isFirstPage, value); }
        }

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
        /// 「戻る」ボタンが押されたときの処理をするコマンドを取得する
        /// </summary>
        public ICommand BackCommand { get; private set; }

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
        /// The same instance is handed to OpenWindowCommand when printing starts, and its
        /// CloseCommand is run when printing ends.
        /// </summary>
        private ProgressWindowViewModel ProgressWindowViewModel { get; set; }

        

        #region コンストラクタ


        /// <summary>
        /// UI-FST-0010 DT Film / パッチ印刷画面（インスタンスを初期化する）
        /// </summary>
        /// <param name="wizardData">ウィザードのデータ</param>
        /// <param name="setting">設定</param>
        /// <param name="progressWindowViewModel">処理中画面のビューモデル</param>
        public PrintColorWhBasePageViewModel(DTFilmWizardData wizardData, ISettingFileServiceAgent setting, 
            ProgressWindowViewModel progressWindowViewModel)
        {
            // Pixel sizes, resolution, margin and interval are loaded before MediaWidth, because
            // the MediaWidth assignment runs UpdateDependMediaWidthValue, which reads them.
            this.WizardData = wizardData;
            this.IsTwoLayer = wizardData.IsTwoLayer;
            this.PrinterName = wizardData.PrinterName;
            this.WhiteTopPatchWidthPixel = setting.LoadWhiteTopPatchWidthPixel();
            this.ColorWhBasePatchWidthPixel = setting.LoadColorWhBasePatchWidthPixel();
            this.Resolution = setting.LoadResolution();
            this.PatchStartMargin = setting.LoadPrintMargin();
            this.PatchInterval = setting.LoadPatchInterval();
            // Each patch-count assignment rebuilds both captions. The vertical assignment that
            // follows leaves both captions based on the loaded counts.
            this.HorizontalPatches = setting.LoadDefaultHorizontalPatchesColorWhBase();
            this.VerticalPatches = setting.LoadDefaultVerticalPatches();
            // This configured value is overwritten when MediaWidth is set two lines later, unless
            // that width is below the minimum.
            this.MaxHorizontalPatchCount = setting.LoadMaxHorizontalPatchesColorWhBase();
            // Loaded before MediaWidth because the horizontal range caption built there includes
            // it.
            this.MinHorizontalPatchCount = setting.LoadMinHorizontalPatchesColorWhBase();
            this.MediaWidth = setting.LoadDefaultMediaWidth();
            this.MaxVerticalPatchCount = setting.LoadMaxVerticalPatches();
            this.MinVerticalPatchCount = setting.LoadMinVerticalPatches();
            this.MaxMediaWidth = setting.LoadMaxMediaWidth();
            this.MinMediaWidth = setting.LoadMinMediaWidth();
            // Produces ":(min-max( inch-unit ))" using the configured media limits and the
            // localized unit string.
            this.MediaWidthRangeCaption = string.Format(":({0}-{1}( {2} ))",
                this.MinMediaWidth, this.MaxMediaWidth, Properties.Resources.InchString);
            this.VerticalPatchesRangeCaption = string.Format(":({0}-{1})", MinVerticalPatchCount, MaxVerticalPatchCount);
            this.ColorRangeCaption = string.Format(":({0}-{1}(%))", LowerLimitColor, UpperLimitColor);
            // Default 0-100 caption; for two-layer jobs OnEntered replaces the upper number with
            // the decided white-top value.
            this.BaseWhRangeCaption =  string.Format(":({0}-{1}(%))", LowerLimitBaseWh, UpperLimitBaseWh); 

            // Print is enabled only while both ranges are strictly increasing. ObservesProperty
            // re-evaluates this whenever any of the four bounds raises a change, including the
            // direct-field updates made with explicit names in the Min setters.
            this.PrintCommand = new DelegateCommand(
            async () => await PrintAsync(),
            () => MinColor < MaxColor && MinBaseWh < MaxBaseWh)
                .ObservesProperty(() => MinColor)
                .ObservesProperty(() => MaxColor)
                .ObservesProperty(() => MinBaseWh)
                .ObservesProperty(() => MaxBaseWh);
            this.CancelCommand = new DelegateCommand(Cancel);
            this.BackCommand = new DelegateCommand(GoBack);
            this.NextCommand = new DelegateCommand(GoNext);
            this.ProgressWindowViewModel = progressWindowViewModel;
           
        }

        #endregion

        /// <summary>
        /// このビューモデルの画面に遷移したときの処理
        /// </summary>
        public override void OnEntered()
        {
            // Reassigned from the resource on every entry, so returning to the page does not
            // append the suffix twice.
            PageTitle = Properties.Resources.PrintChartPageTitle;

            // In the two-layer full configuration this chart is the second print page, so the
            // title is marked (2).
            if (WizardData.Configuration == DTFilmWizardConfiguration.TwoLayerFull)
            {
                PageTitle += " (2)"; // Page 2
            }

        //2層の場合
        if (IsTwoLayer)
        {
            // A decision already stored on the job takes precedence over the wizard's current
            // white-top value.
            DecidedWhiteTop = WizardData.Job.DecidedWhiteTop ?? WizardData.CurrentWhiteTop;
            // If the value is null, the lifted comparison is false and the bound is left alone.
            // When the comparison is true the value is non-null, so .Value below cannot throw.
            if (MaxBaseWh > DecidedWhiteTop)
            {
                // Goes through the setter, so the value is floored at MinBaseWh and the caption is
                // recomputed. Example: decided 80 with MaxBaseWh 100 lowers it to 80.
                MaxBaseWh = DecidedWhiteTop.Value;
            }

            // Example: a decided value of 80 gives ":(0-80(%))".
            BaseWhRangeCaption = $":({LowerLimitBaseWh}-{DecidedWhiteTop}(%))";
        }
    }

    /// <summary>
    /// ステップ数を設定する
    /// </summary>
    /// <param name="current">現在のステップ数</param>
    /// <param name="max">ステップ数の最大値</param>
    public override void SetStep(int current, int max)
        {
            // ウィザードの最初のページは「戻る」ボタンを表示しない
            base.SetStep(current, max);
            // Steps are counted from 1 here; only step 1 is treated as the first page.
            this.IsFirstPage = (current == 1);
        }

        #region レポーティング

        /// <summary>
        /// パッチ印刷の処理を開始する
        /// </summary>
        private async Task PrintAsync()
        {
            // Defaults to No, so anything other than an explicit Yes delivered to the callback
            // cancels printing.
            MessageBoxResult printAcceptResult = MessageBoxResult.No;
            this.DoMessageBoxRequest(new MessageBoxEventArgs(result => printAcceptResult = result, Properties.Resources.StartProcessWarning,
                MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No,
                MessageBoxOptions.None));

            if (printAcceptResult != MessageBoxResult.Yes)
            {
                return;
            }
            // Printing runs on a thread-pool task; the UI work inside it is marshaled through the
            // application dispatcher.
            Task task = Task.Run(async () =>
            {
                //２層の場合は、印刷開始時に白ベタの決定状況を記録する
                if (IsTwoLayer)
                {
                    // Only the first print fixes the decision; later prints keep the value already
                    // stored on the job, and OnEntered reads it back.
                    if(WizardData.Job.DecidedWhiteTop == null){
                        WizardData.Job.DecidedWhiteTop = DecidedWhiteTop;
                    }
                }
                
                // Base-white bounds are sent only for two-layer jobs; single-layer prints pass
                // null for both. A result of 0 means success, and any other value is treated as an
                // error code.
                int result = await WizardData.Job.PrintColorWhBaseChartAsync(MediaWidth, VerticalPatches, HorizontalPatches, MinColor, MaxColor, IsTwoLayer? MinBaseWh: null,IsTwoLayer? MaxBaseWh: null);
                if (result != 0)
                {
                    // Awaiting the dispatcher operation makes the error-message request finish
                    // before the progress window is closed in the next step.
                    await Application.Current.Dispatcher.BeginInvoke(
                        new Action(() => this.DoMessageBoxRequest(FixedFormMessageBoxEventArgsFactory
                            .CreateErrorMessageBoxEventArgs(result))));
                }

                // Runs in both outcomes, so the progress window never stays open after a failed
                // print.
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // 処理中画面を閉じる
                    this.ProgressWindowViewModel.CloseCommand?.Execute(null);
                    IsPrinting = false;

                    // エラーがなければ次のページに移る
                    if (result == 0)
                    {
                        // On error the page stays put, so the user can change values and print
                        // again.
                        GoNext();
                    }
                }));
            });

            // Set on the calling thread after the task has started, so the flag and the progress
            // window come up while the print runs.
            IsPrinting = true;
            // OpenWindowCommand is assigned from outside; if it is null, no progress window opens
            // but the print still runs.
            OpenWindowCommand?.Execute(this.ProgressWindowViewModel);
            // Keeps the command's async lambda pending until the print and its queued UI steps
            // finish.
            await task;
        }

        #endregion

        /// <summary>
        /// メディア値が変更されたら横パッチ数の最大値を再計算する
        /// </summary>
        private void UpdateDependMediaWidthValue()
        {
            // Limits are read from a newly created SettingFileServiceAgent, not from the one
            // passed to the constructor.
            ISettingFileServiceAgent setting = new SettingFileServiceAgent();
            
            // Widths below the minimum leave the ceiling, the patch count and the caption
            // unchanged.
            if(mediaWidth < setting.LoadMinMediaWidth())
            {
                return;
            }
            
            //  現在のメディア幅から横パッチ数の最大値を算出
            int mediaWidthPixel = mediaWidth * Resolution;
            // Converts the handling margin from inches to pixels, dropping any fraction.
            int systemUsedPixel = (int)(ChartConstants.HandleMarginInch * Resolution); // 製品システム上でフォーム用紙のサイズは大きく見積もる
            //トンボの位置を計算に含む
            int availablePixels = mediaWidthPixel - systemUsedPixel-PatchStartMargin;
            // Example: if 1500 pixels remain after the margins and each patch takes 100 plus 20
            // pixels of interval, 12 patches fit. The configured maximum then caps that number.
            int maxHorizontalPatches = Math.Min(availablePixels / (ColorWhBasePatchWidthPixel + PatchInterval),setting.LoadMaxHorizontalPatchesColorWhBase());
            this.MaxHorizontalPatchCount = maxHorizontalPatches;
            // 現在設定している値が有効な値でなくなっていたら修正する
            if (this.HorizontalPatches > this.MaxHorizontalPatchCount)
            {
                // Goes through the HorizontalPatches setter so the color interval caption follows
                // the reduced count.
                this.HorizontalPatches = this.MaxHorizontalPatchCount;
            }

            // 横パッチ数の数値範囲の注釈を更新
            this.HorizontalPatchesRangeCaption = string.Format(":({0}-{1})", MinHorizontalPatchCount, MaxHorizontalPatchCount);
        }

        /// <summary>
        /// Minパラメータ　および　Maxパラメータが変更されたら各印刷間隔を再計算する
        /// </summary>
        private void UpdateDependChartParameterInterval()
        {
            // 色用のチャートパラメーター間隔を計算
            ColorChartParameterIntervalRange = CalculateIntervalRange(
                MinColor,
                MaxColor,
                HorizontalPatches);

            // 下地White用のチャートパラメーター間隔を計算
            WhiteChartParameterIntervalRange = CalculateIntervalRange(
                MinBaseWh,
                MaxBaseWh,
                VerticalPatches);
        }

        /// <summary>
        /// 印刷パラメータ間隔を計算
        /// </summary>
        /// <param name="min">最小色または最小下地幅WHの値</param>
        /// <param name="max">最大色または最大下地幅WHの値</param>
        /// <param name="divisions">色または下地幅WHのパッチ数</param>
        /// <returns>計算された色間隔または下地幅WH間隔の範囲表示</returns>
        private string CalculateIntervalRange(int min, int max, int divisions)
        {
            // Example: min 0, max 100 and 11 patches give 100 / 10 = 10 with no remainder, so
            // "10:(%)". With 12 patches, 100 / 11 is 9 remainder 1, giving "9-10:(%)".
            int range = max - min;
            int divisionsMinusOne = divisions - 1;
            int baseInterval = range / divisionsMinusOne;
            
            // A nonzero remainder means the gaps cannot all be equal, so the caption shows the
            // truncated interval and the next integer.
            if (range % divisionsMinusOne != 0)
            {
                return $"{baseInterval}-{baseInterval + 1}:(%)";
            }
            else
            {
                return $"{baseInterval}:(%)";
            }
        }

        /// <summary>
        /// 色間隔または下地WHの間隔の表示用の文字列を作成する
        /// </summary>
        private string FormatIntervalRange(double actualInterval)
        {
            // Always reports a two-value range from the floored interval: 9.09 gives "9-10:(%)"
            // and 10.0 gives "10-11:(%)".
            int baseInterval = (int)Math.Floor(actualInterval);
            return $"{baseInterval}-{baseInterval + 1}:(%)";
        }
    }   
}
