/*
 * Connects the page's view model to message boxes owned by the surrounding window. The DataContext
 * from XAML is cast once, and its request event is watched from Loaded to Unloaded.
 */
using System.Windows;
using System.Windows.Controls;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.LFP
{
    /// <summary>
    /// DecideColorWhBasePage.xaml の相互作用ロジック
    /// </summary>
    public partial class DecideColorWhBasePage : UserControl
    {
        public DecideColorWhBasePage()
        {
            InitializeComponent();

            DecideColorWhBasePageViewModel dataContext = (DecideColorWhBasePageViewModel)DataContext;
            Loaded += (s, e) =>
            {
                dataContext.MessageBoxRequest += MessageBoxShow;
            };
            Unloaded += (s, e) =>
            {
                // Removes the same method group added on Loaded; delegate equality on the method
                // and this page instance makes the removal match.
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
