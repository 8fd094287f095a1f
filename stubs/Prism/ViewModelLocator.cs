// Stand-in for Prism.Mvvm.ViewModelLocator (package Prism.Wpf, not served here): the AutoWireViewModel attached property.
using System;
using System.Windows;
using CommonServiceLocator;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        /// <summary>
        /// When true, the view …Views.X gets as DataContext the …ViewModels.XViewModel of its assembly,
        /// resolved through the application's service locator.
        /// </summary>
        public static readonly DependencyProperty AutoWireViewModelProperty =
            DependencyProperty.RegisterAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator),
                new PropertyMetadata(false, OnAutoWireViewModelChanged));

        public static bool GetAutoWireViewModel(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoWireViewModelProperty, value);
        }

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement view && (bool)e.NewValue)
            {
                var viewType = view.GetType();
                var viewModelName = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
                var viewModelType = viewType.Assembly.GetType(viewModelName, true);
                view.DataContext = ServiceLocator.Current.GetInstance(viewModelType);
            }
        }
    }
}
