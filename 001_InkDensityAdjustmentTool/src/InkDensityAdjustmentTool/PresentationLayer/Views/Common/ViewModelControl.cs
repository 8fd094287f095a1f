/*
 * Shows whatever view ViewLocator resolves for the object in ViewModel, as the control's single
 * visual child. Changing ViewModel clears the old view's DataContext and swaps in the new view.
 * The Child setter keeps the visual tree and layout in step, and the layout overrides hand the
 * whole constraint and arrange area straight to that child.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.Common
{
    /// <summary>
    /// 汎用的な ViewModel 専用の表示用コントロール
    /// </summary>
    public class ViewModelControl : Control
    {
        /// <summary>
        /// ビューモデルのプロパティ
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(
                "ViewModel",
                typeof(Object),
                typeof(ViewModelControl),
                new PropertyMetadata(
                    (d, e) =>
                    {
                        ((ViewModelControl)d).OnViewModelChanged(e.OldValue, e.NewValue);
                    }));

        /// <summary>
        /// プロパティのビューモデルを提供します。
        /// </summary>
        public object ViewModel
        {
            get { return GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// ビューモデルの変更
        /// </summary>
        protected void OnViewModelChanged(object oldViewModel, object newViewModel)
        {
            // Setting ViewModel to null, or to an object with no matching view, leaves Child null,
            // so nothing is shown.
            if (oldViewModel != newViewModel)
            {
                if (this.Child != null)
                {
                    // Clearing the old view's DataContext drops its reference to the previous view
                    // model.
                    this.Child.DataContext = null;
                }

                this.Child = ViewLocator.GetViewFromViewModel(newViewModel);
            }
        }

        /// <summary>
        /// 子要素
        /// </summary>
        private FrameworkElement child;
        private FrameworkElement Child
        {
            get { return child; }
            set
            {
                if (child != value)
                {
                    // The old child leaves the visual tree before the new one is added; layout is
                    // then invalidated so the new view is measured and arranged.
                    this.RemoveVisualChild(child);
                    child = value;
                    this.AddVisualChild(child);
                    this.InvalidateMeasure();
                    this.InvalidateArrange();
                }
            }
        }
        
        /// <summary>
        /// 指定されたビューを返す
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            // Only index 0 is valid, and only while a child exists, which matches
            // VisualChildrenCount.
            if (this.Child == null || index != 0)
                throw new ArgumentOutOfRangeException();

            return this.Child;
        }

        /// <summary>
        /// ビューの数
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return (this.Child == null) ? 0 : 1;
            }
        }

        /// <summary>
        /// 要素が測定された後、そのサイズを計算します。
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (this.Child == null)
            {
                return Size.Empty;
            }

            Child.Measure(constraint);
            return Child.DesiredSize;
        }

        /// <summary>
        /// 子要素を配置します。
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The child always receives the full arranged area from the top-left corner, whatever
            // its desired size.
            this.Child?.Arrange(new Rect(0, 0, arrangeBounds.Width, arrangeBounds.Height));
            return arrangeBounds;
        }

    }
}
