/*
 * Drives the wizard page that prints the colour and white-base chart. The constructor copies
 * printer and layer data from the shared LFPWizardData, loads defaults and limits from the
 * settings agent, and wires the commands. OnEntered sets the title and, for two-layer jobs, the
 * base value to print with. PrintAsync asks for confirmation, runs the chart print on a background
 * task, then returns to the UI thread to close the progress window and advance on success. The
 * decided white base is written back into the shared job, so later pages see it.
 */
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using InkDensityAdjustmentTool.DataLayer;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AdvancedQualityEnum = InkDensityAdjustmentTool.BusinessLayer.LFPJob.AdvancedQualityEnum;
using CRSpeedEnum = InkDensityAdjustmentTool.BusinessLayer.LFPJob.CRSpeedEnum;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP
{
    public class PrintColorWhBasePageViewModel : WizardPageViewModelBase
    {
        private LFPWizardData WizardData { get; set; }
        private string pageTitle = string.Empty;
        public string PageTitle
        {
            get { return this.pageTitle; }
            private set { base.SetProperty(ref this.pageTitle, value); }
        }
        public string PrinterName { get; private set; }

        private int minColor = LowerLimitColor;
        public int MinColor
        {
            get { return this.minColor; }
            set { base.SetProperty(ref this.minColor, value); }
        }
        /// <summary>
        /// Starts at a quarter of the colour limit: 400 / 4 = 100, so the default range is 0 to
        /// 100.
        /// </summary>
        private int maxColor = PrintColorWhBasePageViewModel.UpperLimitColor / 4;
        public int MaxColor
        {
            get { return this.maxColor; }
            set { base.SetProperty(ref this.maxColor, value); }
        }
        private int minBaseWh = LowerLimitBaseWh;
        public int MinBaseWh
        {
            get { return this.minBaseWh; }
            set { base.SetProperty(ref this.minBaseWh, value); }
        }
        private int maxBaseWh = UpperLimitBaseWh;
        public int MaxBaseWh
        {
            get { return this.maxBaseWh; }
            set { base.SetProperty(ref this.maxBaseWh, value); }
        }
        /// <summary>
        /// Fixed bounds shown in the colour range caption; the white-base pair sets the starting
        /// values of MinBaseWh and MaxBaseWh.
        /// </summary>
        public static int LowerLimitColor { get { return 0; } }
        public static int UpperLimitColor { get { return 400; } }
        public static int LowerLimitBaseWh { get { return 0; } }
        public static int UpperLimitBaseWh { get { return 100; } }
        private AdvancedQualityEnum advancedQuality;
        public AdvancedQualityEnum AdvancedQuality
        {
            get { return this.advancedQuality; }
            set { base.SetProperty(ref this.advancedQuality, value); }
        }

        private CRSpeedEnum crSpeed;
        public CRSpeedEnum CRSpeed
        {
            get { return this.crSpeed; }
            set { base.SetProperty(ref this.crSpeed, value); }
        }
        private List<AdvancedQualityEnum> advancedQualityList = new List<AdvancedQualityEnum>();
        public List<AdvancedQualityEnum> AdvancedQualityList
        {
            get { return this.advancedQualityList; }
            set { base.SetProperty(ref this.advancedQualityList, value); }
        }
        private List<CRSpeedEnum> crSpeedList;
        public List<CRSpeedEnum> CRSpeedList
        {
            get { return this.crSpeedList; }
            set { base.SetProperty(ref this.crSpeedList, value); }
        }
        private bool advancedQualityVisible = false;
        public bool AdvancedQualityVisible
        {
            get { return this.advancedQualityVisible; }
            set { base.SetProperty(ref this.advancedQualityVisible, value); }
        }
        private bool crSpeedVisible = false;
        public bool CRSpeedVisible
        {
            get { return this.crSpeedVisible; }
            set { base.SetProperty(ref this.crSpeedVisible, value); }
        }
        public int MaxMediaWidth { get; private set; }
        public int MaxIDFInterval { get; private set; }
        public int MinIDFInterval { get; private set; }
        public int MinMediaWidth { get; private set; }
        public bool IsTwoLayer { get; private set; }
        public string MediaWidthRangeCaption { get; private set; }
        public string ColorRangeCaption { get; private set; }
        private string intervalRangeCaption = "";
        public string IntervalRangeCaption
        {
            get { return this.intervalRangeCaption; }
            set { base.SetProperty(ref this.intervalRangeCaption, value); }
        }
        private int idfInterval = 0;
        public int IDFInterval
        {
            get { return this.idfInterval; }
            set { base.SetProperty(ref this.idfInterval, value); }
        }
        private int mediaWidth = 0;
        public int MediaWidth
        {
            get { return this.mediaWidth; }
            set { base.SetProperty(ref this.mediaWidth, value); }
        }
        private int? decidedWhiteTop = 0;
        public int? DecidedWhiteTop
        {
            get { return this.decidedWhiteTop; }
            set { base.SetProperty(ref this.decidedWhiteTop, value); }
        }
        private int? decidedBaseWh = 0;
        public int? DecidedBaseWh
        {
            get { return this.decidedBaseWh; }
            set { base.SetProperty(ref this.decidedBaseWh, value); }
        }
        private bool isPrinting;
        public bool IsPrinting
        {
            get { return this.isPrinting; }
            set { base.SetProperty(ref this.isPrinting, value); }
        }

        private bool isFirstPage = true;
        public bool IsFirstPage
        {
            get { return this.isFirstPage; }
            set { base.SetProperty(ref this.isFirstPage, value); }
        }
        public ICommand PrintCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand OpenWindowCommand { get; set; }
        private ProgressWindowViewModel ProgressWindowViewModel { get; set; }

        public PrintColorWhBasePageViewModel(LFPWizardData wizardData, ISettingFileServiceAgent setting, ProgressWindowViewModel progressWindowViewModel)
        {
            this.WizardData = wizardData;
            this.IsTwoLayer = wizardData.IsTwoLayer;
            this.PrinterName = wizardData.PrinterName;

            // The CR speed list is loaded only when the job offers advanced-quality items;
            // otherwise CRSpeedList stays null and CRSpeedVisible stays false.
            if (wizardData.Job.AdvancedQualityItems != null)
            {
                this.AdvancedQualityList = wizardData.Job.AdvancedQualityItems;
                // Assigns the backing field, so unlike CRSpeedVisible below it raises no
                // property-change notification.
                this.advancedQualityVisible = this.AdvancedQualityList.Count() > 0;
                if (this.advancedQualityVisible)
                {
                    // When the list is not empty, the first entry becomes the preselected quality.
                    this.AdvancedQuality = this.AdvancedQualityList.FirstOrDefault();
                }
                this.CRSpeedList = setting.LoadCRSpeed();
                this.CRSpeedVisible = this.CRSpeedList.Count() > 0;
                if (this.crSpeedVisible)
                {
                    this.CRSpeed = this.CRSpeedList.FirstOrDefault();
                }
            }

            this.MediaWidth = setting.LoadDefaultMediaWidth();
            this.IDFInterval = setting.LoadDefaultIDFInterval();
            this.MaxMediaWidth = setting.LoadMaxMediaWidth();
            this.MinMediaWidth = setting.LoadMinMediaWidth();
            this.MaxIDFInterval = setting.LoadMaxIDFInterval();
            this.MinIDFInterval = setting.LoadMinIDFInterval();
            // {2} is the localized inch text; with limits 10 and 64 the caption reads ":(10-64( "
            // + that text + " ))".
            this.MediaWidthRangeCaption = string.Format(":({0}-{1}( {2} ))", this.MinMediaWidth, this.MaxMediaWidth, Properties.Resources.InchString);
            // With the fixed limits this always gives ":(0-400(%))".
            this.ColorRangeCaption = string.Format(":({0}-{1}(%))", LowerLimitColor, UpperLimitColor);
            this.IntervalRangeCaption = string.Format(":({0}-{1}(%))", this.MinIDFInterval, this.MaxIDFInterval);

            // Print is enabled only while both ranges are strictly increasing; ObservesProperty
            // re-evaluates that whenever any of the four bounds changes. The defaults 0–100 and
            // 0–100 leave it enabled at first.
            PrintCommand = new DelegateCommand(async () => await PrintAsync(), () => MinColor < MaxColor && MinBaseWh < MaxBaseWh).ObservesProperty(() => MinColor).ObservesProperty(() => MaxColor).ObservesProperty(() => MinBaseWh).ObservesProperty(() => MaxBaseWh);
            CancelCommand = new DelegateCommand(Cancel);
            BackCommand = new DelegateCommand(GoBack);
            NextCommand = new DelegateCommand(GoNext);
            this.ProgressWindowViewModel = progressWindowViewModel;
        }

        public override void OnEntered()
        {
            this.PageTitle = Properties.Resources.PrintChartPageTitle;
            // In the full five-step sequence this is the second chart printed, so the title is
            // marked " (2)".
            if (WizardData.Configuration == LFPWizardConfiguration.TwoLayerFull)
            {
                this.PageTitle += " (2)";
            }

            if (IsTwoLayer == false)
            {
                return;
            }
            // A base already decided on the job wins; otherwise the current base from the wizard
            // data is shown.
            this.DecidedBaseWh = this.WizardData.Job.DecidedWhBase != null ? this.WizardData.Job.DecidedWhBase : this.WizardData.CurrentWhBase;
        }

        public override void SetStep(int current, int max)
        {
            base.SetStep(current, max);
            // This page is step 1 only in the colour-and-base-only sequence; in the full sequence
            // it is step 3.
            this.IsFirstPage = current == 1;
        }

        private async Task PrintAsync()
        {
            // Stays No unless the message box callback sets Yes before DoMessageBoxRequest
            // returns, so a missing or cancelled answer skips printing.
            var printAcceptResult = MessageBoxResult.No;
            base.DoMessageBoxRequest(new MessageBoxEventArgs(result => { printAcceptResult = result; }, Properties.Resources.StartProcessWarning, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No, MessageBoxOptions.None));
            if (printAcceptResult != MessageBoxResult.Yes)
            {
                return;
            }

            var job = Task.Run(async () =>
            {
                if (IsTwoLayer)
                {
                    // Only the first decision is stored; a value already on the job is kept and
                    // the page value is ignored.
                    if (this.WizardData.Job.DecidedWhBase == null)
                    {
                        this.WizardData.Job.DecidedWhBase = this.DecidedBaseWh;
                    }
                }
                // Stays null for single-layer jobs, so no base value is passed to the chart print.
                int? decidedBaseWh = null;
                if (IsTwoLayer)
                {
                    decidedBaseWh = this.WizardData.Job.DecidedWhBase;
                }
                // A status of 0 means success; any other value is shown as an error and keeps the
                // wizard on this page.
                var printJobStatus = await WizardData.Job.PrintColorChartAsync(this.MediaWidth, this.IDFInterval, this.MinColor, this.MaxColor, decidedBaseWh, this.AdvancedQuality, this.CRSpeed);
                if (printJobStatus != 0)
                {
                    // The error dialog must be raised on the UI thread, so it is dispatched rather
                    // than called from the worker task.
                    await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DoMessageBoxRequest(FixedFormMessageBoxEventArgsFactory.CreateErrorMessageBoxEventArgs(printJobStatus));
                    }));
                }
                // Runs after any error dialog; it closes the progress window, clears IsPrinting
                // and moves to the next page only when printing succeeded.
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.ProgressWindowViewModel.CloseCommand?.Execute(null);
                    this.IsPrinting = false;
                    if (printJobStatus == 0)
                    {
                        GoNext();
                    }
                }));

            });
            this.IsPrinting = true;

            // OpenWindowCommand is assigned from outside; when it is null no progress window is
            // opened, but printing still runs.
            this.OpenWindowCommand?.Execute(this.ProgressWindowViewModel);
            await job;
        }
    }
}
