/*
 * Code-behind for a page whose view model is read from DataContext once, directly after
 * InitializeComponent. On each Loaded the view model receives a new OpenWindowCommand owned by the
 * containing window and a message box handler. Each Unloaded removes that handler again, so
 * subscriptions never pile up across loads.
 */
using InkDensityAdjustmentTool.PresentationLayer.ViewModels;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP;
using InkDensityAdjustmentTool.PresentationLayer.Views.Common;
using System.Windows;
using System.Windows.Controls;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.LFP
{
    /// <summary>
    /// プリンタ白上性補正ページ
    /// </summary>
    public partial class PrintWhiteTopPage : UserControl
    {
        /// <summary>
        /// constructor
        /// </summary>
        public PrintWhiteTopPage()
        {
            InitializeComponent();
            PrintWhiteTopPageViewModel vm =
                (PrintWhiteTopPageViewModel)DataContext;
            Loaded += (s, e) =>
            {
                //Window生成時OpenWindowコマンドの初期化
                vm.OpenWindowCommand = new OpenWindowCommand(Window.GetWindow(this));
                //MessageBox表示を要求された場合の処理
                vm.MessageBoxRequest += OnMessageBoxRequest;
            };
            Unloaded += (s, e) =>
            {
                //MessageBox表示要求イベントのハンドラ登録解除
                vm.MessageBoxRequest -= OnMessageBoxRequest;
            };
        }

        /// <summary>
        /// MessageBox表示要求を受けた場合の処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">メッセージボックス表示用情報</param>
        private void OnMessageBoxRequest(object sender, MessageBoxEventArgs e)
        {
            // The owner is looked up at request time, so the message box sits over whichever
            // window holds the page.
            MessageBoxEventArgsHandler.Show(e, Window.GetWindow(this));
        }
    }
}
