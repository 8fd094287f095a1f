/*
 * Backs the window where the user picks which charts to print before the wizard starts.
 * NextCommandImpl turns the chosen option into a list of wizard pages, numbers the steps of each
 * page view model, and records the configuration on the shared LFPWizardData. It then hands the
 * list to the wizard window, hides this window, opens the wizard and closes itself. The two window
 * commands are assigned from outside and must be set before Next is used.
 */
using InkDensityAdjustmentTool.BusinessLayer;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP
{
    public class SelectChartWindowViewModel : BindableBase
    {
        // 白トップのみ
        private bool isWhiteTopChecked;
        public bool IsWhiteTopChecked
        {
            get { return this.isWhiteTopChecked; }
            set { base.SetProperty(ref this.isWhiteTopChecked, value); }
        }
        // 下地色＋下地濃度のみ
        private bool isColorWhBaseChecked;
        public bool IsColorWhBaseChecked
        {
            get { return this.isColorWhBaseChecked; }
            set { base.SetProperty(ref this.isColorWhBaseChecked, value); }
        }
        // 両方
        private bool isBothOptionChecked = true;
        public bool IsBothOptionChecked
        {
            get { return this.isBothOptionChecked; }
            set { base.SetProperty(ref this.isBothOptionChecked, value); }
        }

        /// <summary>
        /// Collapsed just before the wizard opens, so this window disappears before CloseCommand
        /// runs.
        /// </summary>
        private Visibility windowVisibility = Visibility.Visible;


        public Visibility WindowVisibility
        {
            get { return this.windowVisibility; }
            set { base.SetProperty(ref this.windowVisibility, value); }
        }

        public ICommand NextCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Set by the view; NextCommandImpl calls it without a null check, so it must be assigned
        /// first.
        /// </summary>
        public ICommand CloseCommand { get; set; }

        public ICommand OpenWindowCommand { get; set; }

        /// <summary>
        /// Raised by Cancel with the fixed cancel-confirmation message; the subscriber shows it.
        /// </summary>
        public event EventHandler<MessageBoxEventArgs> MessageBoxRequest;

        private WizardWindowViewModel WizardWindowViewModel { get; set; }
        private PrintWhiteTopPageViewModel PrintWhiteTopPageVM { get; set; }
        private DecideWhiteBasePageViewModel DecideWhiteBasePageVM { get; set; }
        private PrintColorWhBasePageViewModel PrintColorWhBasePageVM { get; set; }
        private DecideColorWhBasePageViewModel DecideColorWhBasePageVM { get; set; }
        private ConfirmPageViewModel ConfirmPageVM { get; set; }
        private LFPWizardData WizardData { get; set; }
        public SelectChartWindowViewModel(
            WizardWindowViewModel wizardWindowViewModel
            , PrintWhiteTopPageViewModel printWhiteTopPageViewModel
            , DecideWhiteBasePageViewModel decideWhiteBasePageViewModel
            , PrintColorWhBasePageViewModel printColorWhBasePageViewModel
            , DecideColorWhBasePageViewModel decideColorWhBasePageViewModel
            , ConfirmPageViewModel confirmPageViewModel
            , LFPWizardData wizardData)
        {
            this.WizardWindowViewModel = wizardWindowViewModel;
            this.PrintWhiteTopPageVM = printWhiteTopPageViewModel;
            this.DecideWhiteBasePageVM = decideWhiteBasePageViewModel;
            this.PrintColorWhBasePageVM = printColorWhBasePageViewModel;
            this.DecideColorWhBasePageVM = decideColorWhBasePageViewModel;
            this.ConfirmPageVM = confirmPageViewModel;
            this.WizardData = wizardData;

            NextCommand = new DelegateCommand(NextCommandImpl);
            CancelCommand = new DelegateCommand(Cancel);
        }

        /// <summary>
        /// The options are checked in a fixed order, white-top only, then colour-and-base only,
        /// then both, so if several flags are true the earliest one wins.
        /// </summary>
        private void NextCommandImpl()
        {
            List<WizardPageInfo> wizardPageList = new List<WizardPageInfo>();
            if (IsWhiteTopChecked)
            {
                wizardPageList.Add(new WizardPageInfo(typeof(PrintWhiteTopPageViewModel), string.Empty));
                wizardPageList.Add(new WizardPageInfo(typeof(DecideWhiteBasePageViewModel), string.Empty));
                // SetStep(current, max) numbers the pages; for example the white-base decision
                // page shows as step 2 of 2 here.
                PrintWhiteTopPageVM.SetStep(1, 2);
                DecideWhiteBasePageVM.SetStep(2, 2);
                WizardData.Configuration = LFPWizardConfiguration.TwoLayerWhiteTopOnly;
            }
            else if (IsColorWhBaseChecked)
            {
                wizardPageList.Add(new WizardPageInfo(typeof(PrintColorWhBasePageViewModel), string.Empty));
                wizardPageList.Add(new WizardPageInfo(typeof(DecideColorWhBasePageViewModel), string.Empty));
                PrintColorWhBasePageVM.SetStep(1, 2);
                DecideColorWhBasePageVM.SetStep(2, 2);
                WizardData.Configuration = LFPWizardConfiguration.TwoLayerColorWhBaseOnly;
            }
            else if (IsBothOptionChecked)
            {
                wizardPageList.Add(new WizardPageInfo(typeof(PrintWhiteTopPageViewModel), string.Empty));
                wizardPageList.Add(new WizardPageInfo(typeof(DecideWhiteBasePageViewModel), string.Empty));
                wizardPageList.Add(new WizardPageInfo(typeof(PrintColorWhBasePageViewModel), string.Empty));
                wizardPageList.Add(new WizardPageInfo(typeof(DecideColorWhBasePageViewModel), string.Empty));
                wizardPageList.Add(new WizardPageInfo(typeof(ConfirmPageViewModel), string.Empty));
                // In the full sequence the colour chart page becomes step 3 of 5, so its
                // IsFirstPage is false.
                PrintWhiteTopPageVM.SetStep(1, 5);
                DecideWhiteBasePageVM.SetStep(2, 5);
                PrintColorWhBasePageVM.SetStep(3, 5);
                DecideColorWhBasePageVM.SetStep(4, 5);
                ConfirmPageVM.SetStep(5, 5);
                WizardData.Configuration = LFPWizardConfiguration.TwoLayerFull;
            }
            else
            {
                // Reached only when no option is checked.
                throw new InvalidOperationException();
            }

            // The wizard receives the page types in this order and shows them in that sequence.
            this.WizardWindowViewModel.InitializeWizard(wizardPageList);

            this.WindowVisibility = Visibility.Collapsed;
            // Opens the wizard before closing this window; both commands must be assigned by the
            // view or this throws.
            this.OpenWindowCommand.Execute(this.WizardWindowViewModel);
            this.CloseCommand.Execute(null);

        }

        /// <summary>
        /// Does not close anything itself; it only asks the subscriber to show the cancel
        /// confirmation.
        /// </summary>
        private void Cancel()
        {
            this.MessageBoxRequest?.Invoke(this, FixedFormMessageBoxEventArgsFactory.CreateCancelMessageBoxEventArgs());
        }

    }
}
