/*
 * Shows the values decided on the earlier DT-Film pages and writes them back when the user
 * registers. On entry it copies each decided value that the shared job holds into its bindable
 * properties. Register reads the same job fields again, so it writes exactly what the earlier
 * pages stored in their OnLeaving. It passes only the fields that are set, then shows the
 * completion message and advances the wizard.
 */
using System.Windows.Input;
using Prism.Commands;
using InkDensityAdjustmentTool.DataLayer;
using InkDensityAdjustmentTool.Properties;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm
{
    public class ConfirmPageViewModel : WizardPageViewModelBase
    {
        private DTFilmWizardData WizardData { get; set; }
        /// <summary>
        /// Display-only copies of the job values; a job field that is null leaves its property at
        /// the previous value, which is 0 on first entry.
        /// </summary>
        private int decidedColor = 0;
        public int DecidedColor { get => this.decidedColor; set => SetProperty(ref this.decidedColor, value); }
        private int decidedWhiteTop = 0;
        public int DecidedWhiteTop { get => this.decidedWhiteTop; set => SetProperty(ref this.decidedWhiteTop, value); }
        private int decidedBaseWh = 0;
        public int DecidedBaseWh { get => this.decidedBaseWh; set => SetProperty(ref this.decidedBaseWh, value); }

        #region Commands

        public ICommand CancelCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand RegisterCommand { get; private set; }

        #endregion

        public ConfirmPageViewModel(DTFilmWizardData wizardData)
        {
            this.WizardData = wizardData;

            this.CancelCommand = new DelegateCommand(this.Cancel);
            this.BackCommand = new DelegateCommand(this.GoBack);
            this.RegisterCommand = new DelegateCommand(this.Register);
        }

        /// <summary>
        /// Runs each time the wizard makes this page current, after the previous page's OnLeaving,
        /// so values just edited on that page are already in the job.
        /// </summary>
        public override void OnEntered()
        {
            if (this.WizardData.Job.DecidedWhiteTop != null)
            {
                this.DecidedWhiteTop = this.WizardData.Job.DecidedWhiteTop.Value;
            }

            if (this.WizardData.Job.DecidedColor != null)
            {
                this.DecidedColor = this.WizardData.Job.DecidedColor.Value;
            }

            if (this.WizardData.Job.DecidedWhBase != null)
            {
                this.DecidedBaseWh = this.WizardData.Job.DecidedWhBase.Value;
            }
        }

        private void Register()
        {
            // A job value that is null is not assigned, so content keeps whatever WriteBackContent
            // starts with for that field.
            var content = new WriteBackContent();
            if (this.WizardData.Job.DecidedWhiteTop != null)
            {
                content.DecidedSurfaceWh = this.WizardData.Job.DecidedWhiteTop;
            }

            if (this.WizardData.Job.DecidedColor != null)
            {
                content.DecidedIdf = this.WizardData.Job.DecidedColor;
            }

            if (this.WizardData.Job.DecidedWhBase != null)
            {
                content.DecidedBaseWh = this.WizardData.Job.DecidedWhBase;
            }

            WriteBackServiceAgent.WriteBack(content);

            // Passing false selects Resources.RegistrationCompleteMessage instead of the singular
            // text.
            this.DoMessageBoxRequest(FixedFormMessageBoxEventArgsFactory.CreateRegisterCompletedMessageBoxEventArgs(false));
            // GoNext only raises GoNextEvent; when this is the last reachable page,
            // WizardViewModelBase finds no next node and finishes the wizard.
            this.GoNext();
        }
    }
}
