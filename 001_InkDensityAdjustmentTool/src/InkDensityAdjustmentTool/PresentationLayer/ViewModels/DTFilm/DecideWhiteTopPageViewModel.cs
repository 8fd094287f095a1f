/*
 * Edits the white-top value. The constructor seeds it from the command-line current white-top,
 * falls back to the current color, and throws InvalidOperationException when neither switch was
 * given. OnEntered restores a value already held in the job. OnLeaving always stores the value
 * into the job, where the base-white page reads it as its upper bound. Register writes only the
 * white-top value, shows the singular completion message and advances.
 */
using System;
using System.Windows.Input;
using Prism.Commands;
using InkDensityAdjustmentTool.DataLayer;
using InkDensityAdjustmentTool.Properties;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm
{
    public class DecideWhiteTopPageViewModel : WizardPageViewModelBase
    {
        private DTFilmWizardData WizardData { get; set; }

        public string PrinterName { get; private set;}
        private string pageTitle = string.Empty;
        public string PageTitle { get => this.pageTitle; private set => SetProperty(ref this.pageTitle, value); }
        private bool isFinalPage = true;
        public bool IsFinalPage { get => this.isFinalPage; set => SetProperty(ref this.isFinalPage, value); }
        private int decidedWhiteTop = 0;
        public int DecidedWhiteTop { get => this.decidedWhiteTop; set => SetProperty(ref this.decidedWhiteTop, value); }
        /// <summary>
        /// MinWhiteTop is never assigned, so it stays 0 and the caption is ":(0-100(%))"; the
        /// caption is built once and sends no change notification.
        /// </summary>
        public int MinWhiteTop { get; private set; }
        public int MaxWhiteTop { get; private set; } = 100;
        public string WhiteTopRangeCaption { get; private set; }

        #region Commands

        public ICommand CancelCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand NextCommand { get; private set; }

        public ICommand RegisterCommand { get; private set; }

        #endregion

        public DecideWhiteTopPageViewModel(DTFilmWizardData wizardData)
        {
            this.WizardData = wizardData;

            this.PrinterName = wizardData.PrinterName;

            this.WhiteTopRangeCaption = string.Format(":({0}-{1}(%))", this.MinWhiteTop, this.MaxWhiteTop);

            if (wizardData.CurrentWhiteTop != null)
            {
                this.DecidedWhiteTop = wizardData.CurrentWhiteTop.Value;
            }
            else if (wizardData.CurrentColor != null)
            {
                // Without a white-top switch the page starts from the color value.
                this.DecidedWhiteTop = wizardData.CurrentColor.Value;
            }
            else
            {
                throw new InvalidOperationException();
            }

            this.CancelCommand = new DelegateCommand(this.Cancel);
            this.BackCommand = new DelegateCommand(this.GoBack);
            this.NextCommand = new DelegateCommand(this.GoNext);
            this.RegisterCommand = new DelegateCommand(this.Register);
        }

        public override void OnEntered()
        {
            this.PageTitle = Resources.DecideDensityPageTitle;
            if (this.WizardData.Configuration == DTFilmWizardConfiguration.TwoLayerFull)
            {
                // TwoLayerFull makes this the first of two density pages;
                // DecideColorWhBasePageViewModel adds " (2)".
                this.PageTitle += " (1)";
            }

            if (this.WizardData.Job.DecidedWhiteTop != null)
            {
                // Overrides the constructor's seed so that returning to this page shows the last
                // value stored on leaving.
                this.DecidedWhiteTop = this.WizardData.Job.DecidedWhiteTop.Value;
            }
        }

        public override void OnLeaving()
        {
            // Because DecideColorWhBasePageViewModel clamps base-white to this value, lowering it
            // here and moving on can also lower the base-white.
            this.WizardData.Job.DecidedWhiteTop = this.DecidedWhiteTop;
        }

        public override void SetStep(int current, int max)
        {
            base.SetStep(current, max);
            // For example, SetStep(1, 1) makes IsFinalPage true and SetStep(1, 2) makes it false.
            this.IsFinalPage = current == max;
        }

        private void Register()
        {
            WriteBackServiceAgent.WriteBack(new WriteBackContent { DecidedSurfaceWh = this.DecidedWhiteTop });

            // With no argument the factory uses its default of true, selecting the singular
            // completion text.
            this.DoMessageBoxRequest(FixedFormMessageBoxEventArgsFactory.CreateRegisterCompletedMessageBoxEventArgs());
            this.GoNext();
        }
    }
}
