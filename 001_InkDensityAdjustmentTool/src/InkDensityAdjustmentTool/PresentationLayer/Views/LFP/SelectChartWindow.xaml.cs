/*
 * On Loaded, gives the window's view model three things: a CloseCommand that closes this window,
 * an OpenWindowCommand whose windows are owned by this one, and a handler that shows requested
 * message boxes over this window.
 */
using InkDensityAdjustmentTool.PresentationLayer.ViewModels;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP;
using InkDensityAdjustmentTool.PresentationLayer.Views.Common;
using Prism.Commands;
using System.Windows;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.LFP
{
    /// <summary>
    /// チャート選択ウィンドウ
    /// </summary>
    public partial class SelectChartWindow : NoIconWindow
    {
        /// <summary>
        /// constructor
        /// </summary>
        public SelectChartWindow()
        {
            InitializeComponent();
            Loaded += (sender, args) =>
            {
                // The view model is read from DataContext when Loaded fires, so DataContext must
                // be set by then.
                SelectChartWindowViewModel vm = (SelectChartWindowViewModel)DataContext;
                //Close()を実行するデリゲートコマンドを初期化
                vm.CloseCommand = new DelegateCommand(Close);
                //Window生成時OpenWindowコマンドの初期化
                vm.OpenWindowCommand = new OpenWindowCommand(this);
                //MessageBox表示を要求された場合の処理
                vm.MessageBoxRequest += (s, e) =>
                {
                    //MessageBoxを表示する
                    MessageBoxEventArgsHandler.Show(e, this);
                };
            };
        }
    }
}
