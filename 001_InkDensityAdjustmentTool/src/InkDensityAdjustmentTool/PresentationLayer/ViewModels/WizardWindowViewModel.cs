/*
 * Connects the wizard to its window. The Loaded command starts it, and the Closing command
 * finishes it. ExitEvent asks the window to close through CloseCommand unless the window is
 * already closing. IsWindowClosed keeps a close begun by the window from being requested a second
 * time.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using Unity;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels
{
    public class WizardWindowViewModel : WizardViewModelBase
    {
        #region Commands

        public ICommand LoadedCommand { get; private set; }

        public ICommand ClosingCommand { get; private set; }

        /// <summary>
        /// Public setter so the view can supply the close action; while it is null, an exit leaves
        /// the window open.
        /// </summary>
        public ICommand CloseCommand { get; set; }

        private bool IsWindowClosed { get; set; }
        #endregion

        public WizardWindowViewModel(IUnityContainer container) : base(container)
        {
            this.LoadedCommand = new DelegateCommand(() =>
            {
                // Reset on every load so that a later exit closes the window again.
                this.IsWindowClosed = false;
                this.Start();
            });

            this.ClosingCommand = new DelegateCommand(() =>
            {
                if (!this.IsWindowClosed)
                {
                    this.IsWindowClosed = true;
                }

                // Finish raises ExitEvent with Finished; since IsWindowClosed is already true, the
                // handler skips CloseCommand.
                this.Finish();
            });

            this.ExitEvent += (result) =>
            {
                if (!this.IsWindowClosed)
                {
                    this.CloseCommand?.Execute(null);
                    this.IsWindowClosed = true;
                }
            };
        }

        #region メニューから呼び出される本ウィザードの初期化
        public void InitializeWizard(IEnumerable<WizardPageInfo> pageInfos)
        {
            // Replaces any previous pages, because InitializePages clears the list first.
            this.InitializePages(pageInfos);
        }
        #endregion
    }
}
