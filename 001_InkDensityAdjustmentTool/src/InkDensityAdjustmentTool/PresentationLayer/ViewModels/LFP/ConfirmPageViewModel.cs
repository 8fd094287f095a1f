/*
 * Drives the last page of the LFP wizard, where decided values are shown and written back. The
 * page has no next button of its own. On entry it copies the decided IDF and base white values
 * from the shared job into bindable properties. Register writes whichever of those values exist
 * through the data-layer write-back agent, shows the completion message and calls GoNext. Cancel,
 * GoBack, GoNext and DoMessageBoxRequest come from WizardPageViewModelBase.
 */
using System.Windows.Input;
using Prism.Commands;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP
{

    public class ConfirmPageViewModel : WizardPageViewModelBase
    {
        /// <summary>
        /// 最終反映情報
        /// </summary>
        private LFPWizardData WizardData { get; set; }

        private int decidedColor;
        /// <summary>
        /// 決定IDF値
        /// </summary>
        public int DecidedColor
        {
            get => decidedColor;
            set => SetProperty(ref decidedColor, value);
        }
        private int decidedWhiteTop;
        /// <summary>
        /// 白トップ値
        /// </summary>
        public int DecidedWhiteTop
        {
            get => decidedWhiteTop;
            set => SetProperty(ref decidedWhiteTop, value);
        }
        private int decidedBaseWh;
        /// <summary>
        /// 決定給白値
        /// </summary>
        public int DecidedBaseWh
        {
            get => decidedBaseWh;
            set => SetProperty(ref decidedBaseWh, value);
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
        /// 反映ボタン押下したときに実行したい関数を参照する
        /// </summary>
        public ICommand RegisterCommand { get; private set; }

        /// <summary>
        /// 反映確認ページ。進むボタンは無い。
        /// </summary>
        /// <param name="wizardData">ウィザードで共有するデータ</param>
        public ConfirmPageViewModel(LFPWizardData wizardData)
        {
            WizardData = wizardData;

            CancelCommand = new DelegateCommand(Cancel);
            BackCommand = new DelegateCommand(GoBack);
            RegisterCommand = new DelegateCommand(Register);
        }

        /// <summary>
        /// A value is copied only when the job holds one; otherwise the property keeps its previous
        /// value, which is 0 on first entry.
        /// </summary>
        public override void OnEntered()
        {
            if (WizardData.Job.DecidedColor.HasValue)
            {
                DecidedColor = WizardData.Job.DecidedColor.Value;
            }

            if(WizardData.Job.DecidedWhBase.HasValue)
            {
                DecidedBaseWh = WizardData.Job.DecidedWhBase.Value;
            }
        }

        /// <summary>
        /// 反映ボタンの実際の押下時処理
        /// </summary>
        private void Register()
        {
            // Only the job's values that are present are assigned; the other content fields are
            // left as the constructor made them.
            DataLayer.WriteBackContent content = new DataLayer.WriteBackContent();

            if (WizardData.Job.DecidedColor.HasValue)
            {
                content.DecidedIdf = WizardData.Job.DecidedColor.Value;
            }

            if(WizardData.Job.DecidedWhBase.HasValue)
            {
                content.DecidedBaseWh = WizardData.Job.DecidedWhBase.Value;
            }

            DataLayer.WriteBackServiceAgent.WriteBack(content);
            
            // The completion message is requested before GoNext, so it appears while this page is
            // still current.
            DoMessageBoxRequest(FixedFormMessageBoxEventArgsFactory.CreateRegisterCompletedMessageBoxEventArgs(false));
            
            GoNext();
        }
    }
}
