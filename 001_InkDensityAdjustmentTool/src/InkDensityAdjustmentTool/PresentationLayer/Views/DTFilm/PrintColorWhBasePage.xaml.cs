/*
 * Gives the page's view model a way to open windows and to show message boxes, both owned by the
 * window that hosts the page. Both are set up on Loaded, since only then is the page inside a
 * window; the message box handler is removed again on Unloaded.
 */
using System.Windows;
using System.Windows.Controls;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm;
using InkDensityAdjustmentTool.PresentationLayer.Views.Common;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.DTFilm
{
    /// <summary>
    /// PrintColorWhBasePage.xaml の相互作用ロジック
    /// </summary>
    public partial class PrintColorWhBasePage : UserControl
    {
        public PrintColorWhBasePage()
        {
            InitializeComponent();

            PrintColorWhBasePageViewModel dataContext = (PrintColorWhBasePageViewModel)DataContext;
            Loaded += (s, e) =>
            {
                Window wizardWindow = Window.GetWindow(this);
                // Built on each Loaded, replacing any earlier command, because Window.GetWindow
                // returns null while the page is not yet in a window.
                dataContext.OpenWindowCommand = new OpenWindowCommand(wizardWindow, true);
                dataContext.MessageBoxRequest += MessageBoxShow;
            };
            Unloaded += (s, e) =>
            {
                dataContext.MessageBoxRequest -= MessageBoxShow;
            };
        }

        /// <summary>
        /// ビューモデルからの MessageBox 表示要求を処理します。
        /// </summary>
        /// <param name="sender">イベント送信者。</param>
        /// <param name="e">引数。</param>
        private void MessageBoxShow(object sender, MessageBoxEventArgs e)
        {
            MessageBoxEventArgsHandler.Show(e, Window.GetWindow(this));
        }
    }
}
