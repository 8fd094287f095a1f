/*
 * Wires the chart selection window to its view model on Loaded: the view model receives a command
 * that closes this window, a command that opens windows with it as owner, and a message box
 * handler that uses it as owner.
 */
using System.Windows;
using Prism.Commands;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels;
using InkDensityAdjustmentTool.PresentationLayer.Views.Common;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.DTFilm
{
    /// <summary>
    /// SelectChartWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectChartWindow : NoIconWindow
    {
        public SelectChartWindow()
        {
            InitializeComponent();

            Loaded += (sender, args) =>
            {
                // Cast inside Loaded, so DataContext may be assigned after construction but must
                // be this view model type by then.
                SelectChartWindowViewModel dataContext = (SelectChartWindowViewModel)DataContext;
                dataContext.CloseCommand = new DelegateCommand(Close);
                dataContext.OpenWindowCommand = new OpenWindowCommand(this, true);
                dataContext.MessageBoxRequest += (s, e) =>
                {
                    MessageBoxEventArgsHandler.Show(e, this);
                };
            };
        }
    }
}
