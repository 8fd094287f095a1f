/*
 * Shows a progress window that its view model closes through a command, and hides the title-bar
 * close button by editing the native window style. The style change runs in OnSourceInitialized
 * because the window handle only exists once WPF has created the native window.
 */
using InkDensityAdjustmentTool.PresentationLayer.ViewModels;
using Prism.Commands;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using static InkDensityAdjustmentTool.PresentationLayer.ViewModels.WizardWindowViewModel;

namespace InkDensityAdjustmentTool.PresentationLayer.Views
{
    /// <summary>
    /// ProgressWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgressWindow : Common.NoIconWindow
    {
        public ProgressWindow()
        {
            InitializeComponent();

            ProgressWindowViewModel dataContext = (ProgressWindowViewModel)DataContext;
            // The view model closes the window by running this command, which is the code's own
            // close path once the close button is gone.
            dataContext.CloseCommand = new DelegateCommand(Close);
        }

        /// <summary>
        /// ウィンドウオープン後処理をオーバーライドして
        /// 閉じるボタンを非表示にします。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            var handle = new WindowInteropHelper(this).Handle;
            // Reads the current style bits; only WS_SYSMENU is cleared and every other bit is
            // kept. For example, 0x16CF0000 becomes 0x16C70000.
            var currentStyle = NativeMethods.GetWindowLong(handle, NativeMethods.GWL_STYLE);
            currentStyle &= ~NativeMethods.WS_SYSMENU;
            // Writing the style back applies it; removing the system menu also removes the close
            // button from the title bar.
            NativeMethods.SetWindowLong(handle, NativeMethods.GWL_STYLE, currentStyle);
        }

        /// <summary>
        /// Win32 style constants and user32 imports, used by OnSourceInitialized to change the
        /// window style.
        /// </summary>
        private static class NativeMethods
        {
            public const int GWL_STYLE = -16;
            public const int WS_SYSMENU = 0x80000;

            /// <summary>
            /// ウィンドウの「long」値を取得します。
            /// </summary>
            /// <param name="hWnd">値を取得するウィンドウのハンドルです。</param>
            /// <param name="nIndex">取得のオフセットです。</param>
            /// <returns>指定したオフセットの値です。</returns>
            [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            public static extern Int32 GetWindowLong(IntPtr hWnd, Int32 nIndex);

            /// <summary>
            /// ウィンドウの「long」値を変更します。
            /// </summary>
            /// <param name="hWnd">変更するウィンドウのハンドルです。</param>
            /// <param name="nIndex">設定するオフセットです。</param>
            /// <param name="dwNewLong">置き換える新しい値です。</param>
            /// <returns>正常終了時は、指定したオフセットの以前の値を返却し、失敗時は0を返却します。</returns>
            [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            public static extern Int32 SetWindowLong(IntPtr hWnd, Int32 nIndex, Int32 dwNewLong);
        }
    }
}
