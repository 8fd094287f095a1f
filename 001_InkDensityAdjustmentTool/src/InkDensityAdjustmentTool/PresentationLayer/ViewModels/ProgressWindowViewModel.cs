using Prism.Mvvm;
using System.Windows.Input;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels
{
    /// <summary>
    /// 処理中ウィンドウのViewModel
    /// </summary>
    public class ProgressWindowViewModel : BindableBase
    {
        /// <summary>
        /// ウィンドウを閉じるコマンド
        /// </summary>
        public ICommand CloseCommand { get; set; }
    }
}
