/*
 * Maps a view model object to a view instance by naming convention. The view model's full type
 * name loses its "ViewModel" suffix and has ".ViewModels." replaced with ".Views.". That type is
 * looked up in the same assembly, and an instance is obtained from the common service locator. A
 * null view model, a name without the suffix, a type that is not found, or one that is not a
 * FrameworkElement all give null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.Common
{
    /// <summary>
    /// 既存の ModelView-ViewModel の慣例からビューのインスタンスを作成する便利な静的クラス。
    /// </summary>
    public static class ViewLocator
    {
        private static readonly string viewModelSuffix = "ViewModel";
        private static readonly string viewNameSpace = ".Views.";
        private static readonly string viewModelNameSpace = ".ViewModels.";

        /// <summary>
        /// 渡された ViewModel に関連するビューを返します。
        /// </summary>
        public static FrameworkElement GetViewFromViewModel(object viewModel)
        {
            if (viewModel == null)
            {
                return null;
            }

            // ビューモデルの名前空間をビューの名前空間に置き換え、
            // 接尾語 "ViewModel" でトリミングしましょう。
            Type viewType = ViewModelTypeToViewType(viewModel.GetType());

            if (viewType == null)
            {
                return null;
            }

            // FrameworkElementからの派生を確認する
            if (!viewType.IsSubclassOf(typeof(FrameworkElement)))
            {
                return null;
            }

            // ビューをインスタンス化する
            return (FrameworkElement)CommonServiceLocator.ServiceLocator.Current.GetInstance(viewType);
        }


        /// <summary>
        /// ViewModelの型からViewの型を作り出します
        /// ViewModelをVIewに、NamespaceをModelからViewに、Viewモデルの接尾語を削除。
        /// </summary>
        /// <param name="viewModelType">viewModelの型</param>
        /// <returns>Viewの型</returns>
        public static Type ViewModelTypeToViewType(Type viewModelType)
        {
            if (viewModelType == null)
            {
                throw new ArgumentNullException();
            }

            // FullName can be null, for example for generic type parameters; the empty fallback
            // then fails the suffix test below.
            string viewModelFullName = viewModelType.FullName ?? string.Empty;
            string assemblyFullName = viewModelType.Assembly.FullName ?? string.Empty;

            // ViewModel以外は除外。
            if (!viewModelFullName.EndsWith(viewModelSuffix))
            {
                return null;
            }

            // Example: "App.PresentationLayer.ViewModels.LFP.SelectChartWindowViewModel" becomes
            // "App.PresentationLayer.Views.LFP.SelectChartWindow, " followed by the assembly's
            // full name.
            string viewTypeName = viewModelFullName.Substring(0, viewModelFullName.Length - viewModelSuffix.Length).Replace(
                viewModelNameSpace,
                viewNameSpace) + ", " + assemblyFullName;

            // Given an assembly-qualified name, Type.GetType returns null when no such type
            // exists.
            Type viewType = Type.GetType(viewTypeName);

            return viewType;
        }
    }
}
