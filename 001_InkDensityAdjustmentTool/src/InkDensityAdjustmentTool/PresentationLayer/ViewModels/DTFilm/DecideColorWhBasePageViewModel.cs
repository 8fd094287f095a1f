/*
 * Edits the color value and, for two-layer jobs, the base-white value, which is kept at or below
 * the white-top value. The constructor seeds both from the command-line current values. OnEntered
 * replaces them with any values the job already holds, clamps base-white and rebuilds the
 * captions. OnLeaving stores them back into the shared job for the Confirm page and later
 * re-entries. Register writes color and base-white only, then shows a completion message worded by
 * the configuration and advances.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Prism.Commands;
using InkDensityAdjustmentTool.DataLayer;
using InkDensityAdjustmentTool.Properties;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm
{
    public class DecideColorWhBasePageViewModel : WizardPageViewModelBase
    {
        public string PrinterName { get; private set; }

        private string pageTitle = string.Empty;
        public string PageTitle { get => this.pageTitle; private set => SetProperty(ref this.pageTitle, value); }

        /// <summary>
        /// Starts true and is recomputed by SetStep when the wizard numbers its pages.
        /// </summary>
        private bool isFinalPage = true;
        public bool IsFinalPage { get => this.isFinalPage; set => SetProperty(ref this.isFinalPage, value); }

        private DTFilmWizardData WizardData { get; set; }

        public bool IsTwoLayer { get; private set; }

        private int decidedColor = 0;
        public int DecidedColor { get => this.decidedColor; set => SetProperty(ref this.decidedColor, value); }
        private int decidedBaseWh = 0;
        public int DecidedBaseWh { get => this.decidedBaseWh; set => SetProperty(ref this.decidedBaseWh, value); }
        private int decidedWhiteTop = 0;
        /// <summary>
        /// Private setter: this page never edits white-top and only mirrors it to bound base-white.
        /// </summary>
        public int DecidedWhiteTop { get => this.decidedWhiteTop; private set => SetProperty(ref this.decidedWhiteTop, value); }

        /// <summary>
        /// These limits feed the range captions; for two-layer jobs the base-white caption built
        /// from MaxBaseWh is replaced in OnEntered by one whose upper bound is DecidedWhiteTop.
        /// </summary>
        public static int MinColor => 0;
        public static int MaxColor => 400;
        public static int MinBaseWh => 0;
        public static int MaxBaseWh => 100;
        /// <summary>
        /// Built once in the constructor with no change notification, e.g. ":(0-400(%))".
        /// </summary>
        public string ColorRangeCaption { get; private set; }
        private string baseWhRangeCaption = string.Empty;
        public string BaseWhRangeCaption { get => this.baseWhRangeCaption; private set => SetProperty(ref this.baseWhRangeCaption, value); }
        private string registerInstruction = string.Empty;
        public string RegisterInstruction { get => this.registerInstruction; private set => SetProperty(ref this.registerInstruction, value); }

        #region Commands

        public ICommand CancelCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand NextCommand { get; private set; }

        public ICommand RegisterCommand { get; private set; }

        #endregion

        public DecideColorWhBasePageViewModel(DTFilmWizardData wizardData)
        {
            this.WizardData = wizardData;
            this.IsTwoLayer = wizardData.IsTwoLayer;

            this.PrinterName = wizardData.PrinterName;

            this.ColorRangeCaption = string.Format(":({0}-{1}(%))", MinColor, MaxColor);
            this.BaseWhRangeCaption = string.Format(":({0}-{1}(%))", MinBaseWh, MaxBaseWh);

            // CurrentColor must be present: calling .Value on a null nullable throws
            // InvalidOperationException, so this page cannot be constructed without the color
            // switch.
            this.DecidedColor = wizardData.CurrentColor.Value;
            if (this.IsTwoLayer)
            {
                // IsTwoLayer is true only when CurrentWhBase is non-null, so this .Value cannot
                // throw.
                this.DecidedBaseWh = wizardData.CurrentWhBase.Value;
            }

            this.CancelCommand = new DelegateCommand(this.Cancel);
            this.BackCommand = new DelegateCommand(this.GoBack);
            this.NextCommand = new DelegateCommand(this.GoNext);
            this.RegisterCommand = new DelegateCommand(this.Register);
        }

        public override void OnEntered()
        {
            this.PageTitle = Resources.DecideDensityPageTitle;
            // TwoLayerFull makes this the second density page, matching the " (1)" suffix on the
            // white-top page.
            if (this.WizardData.Configuration == DTFilmWizardConfiguration.TwoLayerFull)
            {
                this.PageTitle += " (2)";
            }

            // Only the Color configuration uses the singular instruction; every other
            // configuration gets the plural one.
            this.RegisterInstruction = (this.WizardData.Configuration == DTFilmWizardConfiguration.Color) ? Resources.RegisterInstructionSingular : Resources.RegisterInstruction;

            if (this.WizardData.Job.DecidedColor != null)
            {
                this.DecidedColor = this.WizardData.Job.DecidedColor.Value;
            }

            if (this.IsTwoLayer)
            {
                if (this.WizardData.Job.DecidedWhiteTop != null)
                {
                    this.DecidedWhiteTop = this.WizardData.Job.DecidedWhiteTop.Value;
                }
                else
                {
                    // With no decided white-top in the job, the command-line value is used; for a
                    // two-layer job it must have been supplied, or .Value throws
                    // InvalidOperationException.
                    this.DecidedWhiteTop = this.WizardData.CurrentWhiteTop.Value;
                }

                if (this.WizardData.Job.DecidedWhBase != null)
                {
                    // Clamp example: DecidedWhiteTop 60 and stored base-white 80 give
                    // DecidedBaseWh 60, and the caption becomes ":(0-60(%))".
                    this.DecidedBaseWh = Math.Min(this.WizardData.Job.DecidedWhBase.Value, this.DecidedWhiteTop);
                }
                else
                {
                    this.DecidedBaseWh = Math.Min(this.WizardData.CurrentWhBase.Value, this.DecidedWhiteTop);
                }

                // Rebuilt on each entry because the white-top, and with it the upper bound, may
                // have changed on the earlier page.
                this.BaseWhRangeCaption = string.Format(":({0}-{1}(%))", MinBaseWh, this.DecidedWhiteTop);
            }
        }

        public override void OnLeaving()
        {
            // Written even when unchanged, so the job's DecidedColor is non-null once this page
            // has been left and the Confirm page will show it.
            this.WizardData.Job.DecidedColor = this.DecidedColor;
            if (this.IsTwoLayer)
            {
                this.WizardData.Job.DecidedWhBase = this.DecidedBaseWh;
            }
        }

        public override void SetStep(int current, int max)
        {
            base.SetStep(current, max);
            // For example, SetStep(3, 3) makes IsFinalPage true and SetStep(2, 3) makes it false.
            this.IsFinalPage = current == max;
        }

        private void Register()
        {
            var content = new WriteBackContent { DecidedIdf = this.DecidedColor };
            // Single-layer jobs send base-white as null; white-top is never part of this
            // write-back.
            content.DecidedBaseWh = this.IsTwoLayer ? this.DecidedBaseWh : null;
            WriteBackServiceAgent.WriteBack(content);

            // The Color configuration gets the singular completion text; the two-layer
            // configurations get the plural one.
            this.DoMessageBoxRequest(
                FixedFormMessageBoxEventArgsFactory.CreateRegisterCompletedMessageBoxEventArgs(
                    this.WizardData.Configuration == DTFilmWizardConfiguration.Color));
            this.GoNext();
        }
    }
}
