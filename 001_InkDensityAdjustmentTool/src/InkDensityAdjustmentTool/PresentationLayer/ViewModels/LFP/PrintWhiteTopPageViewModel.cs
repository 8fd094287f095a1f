/*
 * Drives the wizard page that prints the white-top chart for a chosen white range, media width and
 * IDF interval. The constructor reads the printer name from the shared LFPWizardData and the
 * defaults and limits from the settings agent, and wires the commands. PrintAsync asks for
 * confirmation, runs the chart print on a background task, then goes back to the UI thread to
 * close the progress window and advance to the next page on success.
 */
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using InkDensityAdjustmentTool.DataLayer;
using Prism.Commands;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP
{
    public class PrintWhiteTopPageViewModel : WizardPageViewModelBase
    {
        private LFPWizardData WizardData { get; set; }
        public string PrinterName { get; private set; }
        private string pageTitle = string.Empty;
        public string PageTitle
        {
            get { return this.pageTitle; }
            private set { base.SetProperty(ref this.pageTitle, value); }
        }

        private int minWhiteTop = 0;
        public int MinWhiteTop
        {
            get { return this.minWhiteTop; }
            set { base.SetProperty(ref this.minWhiteTop, value); }
        }
        /// <summary>
        /// Default range is 0 to 100, which already satisfies the print command's Max &gt; Min
        /// rule.
        /// </summary>
        private int maxWhiteTop = UpperLimitWhiteTop;
        public int MaxWhiteTop
        {
            get { return this.maxWhiteTop; }
            set { base.SetProperty(ref this.maxWhiteTop, value); }
        }
        /// <summary>
        /// These limits only feed WhiteTopRangeCaption; the range values themselves are not clamped
        /// to them.
        /// </summary>
        public static int LowerLimitWhiteTop { get { return 0; } }
        public static int UpperLimitWhiteTop { get { return 100; } }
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
        private bool isPrinting;
        public bool IsPrinting
        {
            get { return this.isPrinting; }
            set { base.SetProperty(ref this.isPrinting, value); }
        }

        public int MaxMediaWidth { get; private set; }
        public int MinMediaWidth { get; private set; }

        public int MaxIDFInterval { get; private set; }
        public int MinIDFInterval { get; private set; }

        public string MediaWidthRangeCaption { get; private set; }
        private string intervalRangeCaption = "";
        public string IntervalRangeCaption
        {
            get { return this.intervalRangeCaption; }
            set { base.SetProperty(ref this.intervalRangeCaption, value); }
        }
        public string WhiteTopRangeCaption { get; private set; }

        public ICommand PrintCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand OpenWindowCommand { get; set; }
        private ProgressWindowViewModel ProgressWindowViewModel { get; set; }

        public PrintWhiteTopPageViewModel(LFPWizardData wizardData, ISettingFileServiceAgent setting, ProgressWindowViewModel progressWindowViewModel)
        {
            this.WizardData = wizardData;
            this.PrinterName = wizardData.PrinterName;


            this.IDFInterval = setting.LoadDefaultIDFInterval();
            this.MaxIDFInterval = setting.LoadMaxIDFInterval();
            this.MinIDFInterval = setting.LoadMinIDFInterval();
            this.MediaWidth = setting.LoadDefaultMediaWidth();
            this.MaxMediaWidth = setting.LoadMaxMediaWidth();
            this.MinMediaWidth = setting.LoadMinMediaWidth();
            // {2} is the localized inch text, placed after the minimum and maximum media widths
            // loaded just above.
            this.MediaWidthRangeCaption = string.Format(":({0}-{1}( {2} ))", this.MinMediaWidth, this.MaxMediaWidth, Properties.Resources.InchString);
            // With the fixed limits this always gives ":(0-100(%))".
            this.WhiteTopRangeCaption = string.Format(":({0}-{1}(%))", LowerLimitWhiteTop, UpperLimitWhiteTop);
            this.IntervalRangeCaption = string.Format(":({0}-{1}(%))", this.MinIDFInterval, this.MaxIDFInterval);
            // Print is enabled only while MaxWhiteTop is strictly greater than MinWhiteTop;
            // ObservesProperty re-checks that when either value changes, so equal bounds such as
            // 50 and 50 disable it.
            PrintCommand = new DelegateCommand(async () => await PrintAsync(), () => MaxWhiteTop > MinWhiteTop).ObservesProperty(() => MaxWhiteTop).ObservesProperty(() => MinWhiteTop);
            CancelCommand = new DelegateCommand(Cancel);
            NextCommand = new DelegateCommand(GoNext);
            this.ProgressWindowViewModel = progressWindowViewModel;
        }

        public override void OnEntered()
        {
            PageTitle = Properties.Resources.PrintChartPageTitle;
            // In the full sequence this is the first chart printed, so the title is marked " (1)".
            if (this.WizardData.Configuration == LFPWizardConfiguration.TwoLayerFull)
            {
                this.PageTitle += " (1)";
            }
        }

        private async Task PrintAsync()
        {
            // Stays No unless the message box callback sets Yes before DoMessageBoxRequest
            // returns, so any other answer leaves the chart unprinted.
            var printAcceptResult = MessageBoxResult.No;
            base.DoMessageBoxRequest(new MessageBoxEventArgs(result => { printAcceptResult = result; }, Properties.Resources.StartProcessWarning, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No, MessageBoxOptions.None));
            if (printAcceptResult != MessageBoxResult.Yes)
            {
                return;
            }

            var job = Task.Run(async () =>
            {
                // Status 0 means success; media width, interval and the white range are passed
                // exactly as entered.
                var printJobStatus = await WizardData.Job.PrintWhiteMetallicSilverChartAsync(this.MediaWidth, this.IDFInterval, this.MinWhiteTop, this.MaxWhiteTop);
                if (printJobStatus != 0)
                {
                    // The error dialog is dispatched to the UI thread because this code runs on a
                    // thread-pool task.
                    await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DoMessageBoxRequest(FixedFormMessageBoxEventArgsFactory.CreateErrorMessageBoxEventArgs(printJobStatus));
                    }));
                }
                // Always runs, after any error dialog: it closes the progress window, clears
                // IsPrinting and moves on only when the status was 0.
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

            // OpenWindowCommand is set from outside; when it is null printing still runs without a
            // progress window.
            this.OpenWindowCommand?.Execute(ProgressWindowViewModel);

            await job;
        }
    }
}
