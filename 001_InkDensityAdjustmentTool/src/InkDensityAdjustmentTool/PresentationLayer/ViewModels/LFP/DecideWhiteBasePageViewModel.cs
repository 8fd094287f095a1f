/*
 * Drives the LFP wizard page where the base white value is decided. In the two-layer full
 * configuration it is titled as part one. The constructor seeds the value from the current base
 * white argument, falls back to the current IDF value, and throws when both are missing. OnEntered
 * prefers a value already decided in the shared job, and OnLeaving stores the value back into it.
 * Register writes only the base white value, shows the completion message and advances.
 */
using System;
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
    /// <para>給白値を決定する。</para>
    /// </summary>
    public class DecideWhiteBasePageViewModel : WizardPageViewModelBase
    {
        /// <summary>
        /// 決まった値を保持しておく
        /// </summary>
        private LFPWizardData WizardData { get; set; }
        
        private int decidedWhiteTop;

        private int decidedBaseWh;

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
        /// Stays true until SetStep places the page before the last step.
        /// </summary>
        private bool isFinalPage = true;
        /// <summary>
        /// ウィザードの最終ページであるか
        /// </summary>
        public bool IsFinalPage
        {
            get => isFinalPage;
            set => SetProperty(ref isFinalPage, value);
        }

        /// <summary>
        /// 白トップの値の妥当な範囲の下限値
        /// </summary>
        public int MinWhiteTop { get; private set; }

        /// <summary>
        /// MinWhiteTop is never assigned here and so stays 0, while the upper bound is 100.
        /// </summary>
        public int MaxWhiteTop { get; private set; } = 100;
        
        public int DecidedWhiteTop
        {
            get => decidedWhiteTop;
            set => SetProperty(ref decidedWhiteTop, value);
        }

        public int DecidedBaseWh
        {
            get => decidedBaseWh;
            set => SetProperty(ref decidedBaseWh, value);
        }

        /// <summary>
        /// 白トップの値の妥当な範囲を表す文字列
        /// </summary>
        public string WhiteTopRangeCaption { get; private set; }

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
        /// <inheritdoc cref="DecideWhiteBasePageViewModel"/>
        /// </summary>
        /// <param name="wizardData">
        /// ウィザードで共有するデータを受け取る。
        /// </param>
        public DecideWhiteBasePageViewModel(LFPWizardData wizardData)
        {
            WizardData = wizardData;

            PrinterName = wizardData.PrinterName;

            // With the bounds above this yields ":(0-100(%))".
            WhiteTopRangeCaption = string.Format(":({0}-{1}(%))", MinWhiteTop, MaxWhiteTop);

            // Seed order: current base white, then current IDF; with neither argument the
            // constructor throws InvalidOperationException.
            if(wizardData.CurrentWhBase is not null) decidedBaseWh = wizardData.CurrentWhBase.Value;
            else if(wizardData.CurrentColor is not null) decidedBaseWh = wizardData.CurrentColor.Value;
            else throw new InvalidOperationException();

            CancelCommand = new DelegateCommand(Cancel);
            BackCommand = new DelegateCommand(GoBack);
            NextCommand = new DelegateCommand(GoNext);
            RegisterCommand = new DelegateCommand(Register);
        }

        public override void OnEntered()
        {
            PageTitle = Resources.DecideDensityPageTitle;
            // The title is rebuilt from the resource on each entry, so " (1)" appears at most
            // once.
            if(WizardData.Configuration is LFPWizardConfiguration.TwoLayerFull)
                PageTitle += " (1)";

            if (WizardData.Job.DecidedWhBase.HasValue)
            {
                // A value decided on an earlier visit takes precedence over the constructor's
                // seed.
                decidedBaseWh = WizardData.Job.DecidedWhBase.Value;
            }
        }

        public override void OnLeaving()
        {
            // Written on every leave, so the confirm page and the color page see this page's value
            // in Job.DecidedWhBase.
            WizardData.Job.DecidedWhBase = decidedBaseWh;
        }
        public override void SetStep(int current, int max)
        {
            base.SetStep(current, max);
            // Example: SetStep(1, 2) gives false, so a later page follows; SetStep(2, 2) gives
            // true.
            IsFinalPage = current == max;
        }

        /// <summary>
        /// 反映ボタンの実際の押下時処理
        /// </summary>
        private void Register()
        {
            // Only the base white value is set; the IDF field of the content is not assigned.
            DataLayer.WriteBackContent content = new DataLayer.WriteBackContent { DecidedBaseWh = DecidedBaseWh };
            DataLayer.WriteBackServiceAgent.WriteBack(content);
            
            DoMessageBoxRequest(FixedFormMessageBoxEventArgsFactory.CreateRegisterCompletedMessageBoxEventArgs(true));
            
            GoNext();
        }
    }
}
