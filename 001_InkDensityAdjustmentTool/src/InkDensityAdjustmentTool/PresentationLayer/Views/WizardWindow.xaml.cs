/*
 * Binds the wizard window's lifecycle to its view model: closing is exposed to it as a command,
 * and the Loaded and Closing events are forwarded to the view model's commands.
 */
using InkDensityAdjustmentTool.PresentationLayer.ViewModels;
using Prism.Commands;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using static InkDensityAdjustmentTool.PresentationLayer.ViewModels.WizardWindowViewModel;

namespace InkDensityAdjustmentTool.PresentationLayer.Views
{
    /// <summary>
    /// WizardWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class WizardWindow : Common.NoIconWindow
    {
        public WizardWindow()
        {
            InitializeComponent();

            WizardWindowViewModel dataContext = (WizardWindowViewModel)DataContext;
            dataContext.CloseCommand = new DelegateCommand(Close);
            Loaded += (s, e) => dataContext.LoadedCommand.Execute(null);
            // The Closing event arguments are not passed on, so the view model receives no cancel
            // flag through this call.
            Closing += (s, e) => dataContext.ClosingCommand.Execute(null);
        }
    }
}
