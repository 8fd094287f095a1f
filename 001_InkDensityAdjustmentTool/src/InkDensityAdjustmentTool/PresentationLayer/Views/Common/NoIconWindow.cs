/*
 * Removes the icon from a WPF window's title bar: once the native window exists, its extended
 * style gains the dialog-modal-frame flag and the frame is recomputed so Windows draws it without
 * the icon.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.Common
{
    /// <summary>
    /// タイトルバーにアイコンを表示しないウィンドウ
    /// </summary>
    public class NoIconWindow : Window
    {
        /// <summary>
        /// ウィンドウオープン後処理をオーバーライドして
        /// アイコンを非表示にします。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The native handle read below exists only from this point on, which is why the style
            // is changed here rather than in the constructor.
            base.OnSourceInitialized(e);

            var handle = new WindowInteropHelper(this).Handle;
            var extendedStyle = NativeMethods.GetWindowLong(handle, NativeMethods.GWL_EXSTYLE);
            // OR-ing keeps every extended style the window already has and only adds the modal
            // frame.
            NativeMethods.SetWindowLong(handle, NativeMethods.GWL_EXSTYLE, extendedStyle | NativeMethods.WS_EX_DLGMODALFRAME);
            // A style change shows only after the frame is recalculated, which SWP_FRAMECHANGED
            // asks for; NOMOVE, NOSIZE and NOZORDER make the zero position, size and insert-after
            // arguments ignored.
            NativeMethods.SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0,
                NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOSIZE | NativeMethods.SWP_NOZORDER | NativeMethods.SWP_FRAMECHANGED);
        }

        private static class NativeMethods
        {
            public const int GWL_EXSTYLE = -20;
            public const int WS_EX_DLGMODALFRAME = 0x0001;
            public const uint SWP_NOSIZE = 0x0001;
            public const uint SWP_NOMOVE = 0x0002;
            public const uint SWP_NOZORDER = 0x0004;
            public const uint SWP_FRAMECHANGED = 0x0020;

            [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            public static extern Int32 GetWindowLong(IntPtr hWnd, Int32 nIndex);

            [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            public static extern Int32 SetWindowLong(IntPtr hWnd, Int32 nIndex, Int32 dwNewLong);

            [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);
        }
    }
}
