using System;
using System.Windows;
using System.Windows.Input;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.Common
{
    /// <summary>
    /// インスタンスを確率するためのコマンドクラス
    /// </summary>
    public class OpenWindowCommand : ICommand
    {
        /// <summary>
        /// Gets the owner window.
        /// </summary>
        public Window OwnerWindow { get; private set; }

        /// <summary>
        /// Gets if the execute parameter is shown as a modal window.
        /// </summary>
        public bool IsModal { get; private set; }

        /// <summary>
        /// コンストラクタです。所有者も指定できます。
        /// </summary>
        /// <param name="ownerWindow">所有者ウィンドウを<see cref="Window"/>で指定します。</param>
        /// <param name="isModal">モーダルのかどうか</param>
        public OpenWindowCommand(Window ownerWindow, bool isModal = true)
        {
            this.OwnerWindow = ownerWindow;
            this.IsModal = isModal;
        }

        /// <summary>
        /// Execute時の処理
        /// </summary>
        /// <param name="parameter">ViewModel</param>
        public void Execute(object parameter)
        {
            // ViewModelからウィンドウを作成
            Window openWnd = (Window)ViewLocator.GetViewFromViewModel(parameter);
            // Nothing opens when the view model is null, its type name lacks the "ViewModel"
            // suffix, no matching view type exists, or that type is not a FrameworkElement.
            if (openWnd == null)
            {
                return;
            }

            // 親ウィンドウの設定
            openWnd.Owner = this.OwnerWindow;

            // 所有元からの参照を解除
            openWnd.Closed += (sender, e) =>
            {
                // Clearing the DataContext on close ends the closed window's binding to the view
                // model.
                openWnd.DataContext = null;
            };

            // ShowDialog blocks until the window closes, while Show returns at once.
            if (IsModal)
            {
                // モーダルで表示
                openWnd.ShowDialog();
            }
            else
            {
                // 非モーダルで表示
                openWnd.Show();
            }
        }

        /// <summary>
        /// Executeできるかどうかを返す
        /// </summary>
        /// <param name="parameter">ViewModel</param>
        /// <returns>true 固定</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// 実装してないただのコールバック
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
