/*
 * Drives the LFP wizard page where the IDF (color) value is decided, together with the base white
 * value when the job is two-layer. The constructor seeds both from the command-line current values
 * in LFPWizardData. OnEntered replaces them with any values already decided in the shared job, and
 * OnLeaving stores them back, so edits survive moving back and forth between pages. Register skips
 * the confirm page and writes the values directly, then advances. SetStep also marks whether this
 * page is the wizard's last.
 */
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using InkDensityAdjustmentTool.BusinessLayer;
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using InkDensityAdjustmentTool.Properties;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP
{

    /// <summary>
    /// LFPウィザードのページのビューモデル
    /// 
    /// <para>IDF値と給白値を決定する。</para>
    /// </summary>
    public class DecideColorWhBasePageViewModel : WizardPageViewModelBase
    {
        /// <summary>
        /// 決まったIDF値を保持しておく
        /// </summary>
        private LFPWizardData WizardData { get; set; }

        private int decidedColor;

        private int decidedBaseWh;

        private int decidedWhiteTop;

        /// <summary>
        /// プリンター名
        /// </summary>
        public string PrinterName { get; private set; }

        private string pageTitle = string.Empty;
        /// <summary>
        /// ページのタイトルを示す文字列、Viewが参照する
        /// <para>2層構成の場合には文字列に追記を加える</para>
        /// </summary>
        public string PageTitle
        {
            get => pageTitle;
            private set => SetProperty(ref pageTitle, value);
        }

        /// <summary>
        /// Stays true until SetStep is called with a position that is not the last.
        /// </summary>
        private bool isFinalPage = true;
        /// <summary>
        /// <inheritdoc cref="DecideWhiteBasePageViewModel.IsFinalPage"/>
        /// </summary>
        public bool IsFinalPage
        {
            get => isFinalPage;
            set => SetProperty(ref isFinalPage, value);
        }

        /// <summary>
        /// Fixed at construction; LFPWizardData reports two-layer exactly when a current base white
        /// value was supplied.
        /// </summary>
        public bool IsTwoLayer { get; private set; }

        /// <summary>
        /// 決定IDF値
        /// </summary>
        public int DecidedColor
        {
            get => decidedColor;
            set => SetProperty(ref decidedColor, value);
        }

        public int DecidedBaseWh
        {
            get => decidedBaseWh;
            set => SetProperty(ref decidedBaseWh, value);
        }

        public int DecidedWhiteTop
        {
            get => decidedWhiteTop;
            private set => SetProperty(ref decidedWhiteTop, value);
        }

        /// <summary>
        /// IDF値の妥当な範囲の下限値
        /// </summary>
        public static int MinColor => 0;

        /// <summary>
        /// IDF値の妥当な範囲の上限値
        /// </summary>
        public static int MaxColor => 400;

        /// <summary>
        /// 給白の値の妥当な範囲の下限値
        /// </summary>
        public static int MinBaseWh => 0;

        /// <summary>
        /// 給白の値の妥当な範囲の上限値
        /// </summary>
        public static int MaxBaseWh => 100;

        /// <summary>
        /// IDF値の説明ラベルに表示するための文字列
        /// </summary>
        public string ColorRangeCaption { get; private set; }

        private string registerInstruction = string.Empty;
        public string RegisterInstruction
        {
            get => registerInstruction;
            private set => SetProperty(ref registerInstruction, value);
        }

        /// <summary>
        /// キャンセルボタン押下したときに実行したい関数を参照する
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// 戻るボタン押下したときに実行したい関数を参照する
        /// </summary>
        public ICommand BackCommand { get; private set; }

        /// <summary>
        /// 進むボタン押下したときに実行したい関数を参照する
        /// </summary>
        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// 反映ボタン押下したときに実行したい関数を参照する
        /// </summary>
        public ICommand RegisterCommand { get; private set; }

        /// <summary>
        /// <inheritdoc cref="DecideColorWhBasePageViewModel"/>
        /// </summary>
        /// <param name="wizardData">
        /// 整形済み解析データを受け取る。
        /// LFPJobと足りない分の情報である、機種・インク名で構成する
        /// </param>
        public DecideColorWhBasePageViewModel(LFPWizardData wizardData)
        {
            WizardData = wizardData;

            IsTwoLayer = wizardData.IsTwoLayer;

            PrinterName = wizardData.PrinterName;

            // With the fixed bounds this yields "(0-400(%)):".
            ColorRangeCaption = string.Format("({0}-{1}(%)):", MinColor, MaxColor);

            // Reading Value on a null CurrentColor throws, so construction needs a /CurrentIDF
            // argument. The base white Value is read only when IsTwoLayer, which already means it
            // is non-null.
            DecidedColor = wizardData.CurrentColor.Value;
            if(IsTwoLayer) DecidedBaseWh = wizardData.CurrentWhBase.Value;

            CancelCommand = new DelegateCommand(Cancel);
            BackCommand = new DelegateCommand(GoBack);
            NextCommand = new DelegateCommand(GoNext);
            RegisterCommand = new DelegateCommand(Register);
        }

        public override void OnEntered()
        {
            // The title is reset from the resource on every entry, so " (2)" is never appended
            // twice.
            PageTitle = Resources.DecideDensityPageTitle;
            if(WizardData.Configuration is LFPWizardConfiguration.TwoLayerFull)
                PageTitle += " (2)";

            // The singular instruction is chosen only for the Color configuration; every other
            // configuration gets the plural one.
            RegisterInstruction = WizardData.Configuration is LFPWizardConfiguration.Color ?
                Resources.RegisterInstructionSingular : Resources.RegisterInstruction;

            if (WizardData.Job.DecidedColor.HasValue)
            {
                DecidedColor = WizardData.Job.DecidedColor.Value;
            }

            if (IsTwoLayer)
            {
                // Falls back to the command-line current value when nothing is decided yet. In
                // two-layer mode that value cannot be null.
                DecidedBaseWh = WizardData.Job.DecidedWhBase.HasValue ? WizardData.Job.DecidedWhBase.Value : WizardData.CurrentWhBase.Value;
            }
        }

        public override void OnLeaving()
        {
            // Saved on every leave, even when unchanged, so after this page the job always holds a
            // decided color for later pages.
            WizardData.Job.DecidedColor = DecidedColor;
            if(IsTwoLayer) WizardData.Job.DecidedWhBase = DecidedBaseWh;
        }

        public override void SetStep(int current, int max)
        {
            base.SetStep(current, max);
            // Example: SetStep(2, 2) sets IsFinalPage true and SetStep(1, 3) sets it false.
            IsFinalPage = current == max;
        }

        /// <summary>
        /// 反映ボタンの実際の押下時処理
        /// </summary>
        private void Register()
        {
            // In a single-layer job the base white field is written as null, so only the IDF value
            // is supplied.
            DataLayer.WriteBackContent content = new DataLayer.WriteBackContent { DecidedIdf = DecidedColor, DecidedBaseWh = IsTwoLayer ? DecidedBaseWh : null };
            DataLayer.WriteBackServiceAgent.WriteBack(content);
            
            // The flag passed to the message factory is true only for the Color configuration.
            DoMessageBoxRequest(FixedFormMessageBoxEventArgsFactory.CreateRegisterCompletedMessageBoxEventArgs(WizardData.Configuration is LFPWizardConfiguration.Color));
            
            GoNext();
        }
    }
}
