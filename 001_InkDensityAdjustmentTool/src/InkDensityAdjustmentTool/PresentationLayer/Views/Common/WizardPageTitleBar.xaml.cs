/*
 * Title bar for a wizard page that shows a page title and a step indicator text. MaxStep,
 * CurrentStep and PageTitle are dependency properties for binding. A change to either step value
 * runs OnStepChanged, which rebuilds StepIndication from the StepFormat resource. StepIndication
 * is a plain property with a private setter, so it reports its own changes through
 * INotifyPropertyChanged.
 */
using InkDensityAdjustmentTool.Properties;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.Common
{
    /// <summary>
    /// ｳｨｻﾞｰﾄﾞの各ページのﾀｲﾄﾙﾊﾞｰ用ｺﾝﾄﾛｰﾙ
    /// </summary>
    public partial class WizardPageTitleBar : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// 総ステップ数の依存プロパティ
        /// </summary>
        public static readonly DependencyProperty MaxStepProperty =
            DependencyProperty.Register("MaxStep", typeof(int), typeof(WizardPageTitleBar),
                new PropertyMetadata(0, OnStepChanged));

        /// <summary>
        /// 現在地の依存プロパティ
        /// </summary>
        public static readonly DependencyProperty CurrentStepProperty =
            DependencyProperty.Register("CurrentStep", typeof(int), typeof(WizardPageTitleBar),
                new PropertyMetadata(0, OnStepChanged));

        /// <summary>
        /// ページ名の依存プロパティ
        /// </summary>
        public static readonly DependencyProperty PageTitleProperty =
            DependencyProperty.Register("PageTitle", typeof(string), typeof(WizardPageTitleBar), 
                new PropertyMetadata(""));

        /// <summary>
        /// ステップ表示文字列
        /// </summary>
        private string stepIndication = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WizardPageTitleBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 総ステップ数の依存プロパティ
        /// </summary>
        public int MaxStep
        {
            set
            {
                // Setting MaxStep goes through the dependency property, so OnStepChanged runs on a
                // change whether it is set here or by a binding.
                this.SetValue(MaxStepProperty, value);
            }
            get
            {
                return (int)this.GetValue(MaxStepProperty);
            }
        }

        /// <summary>
        /// 現在のステップの依存プロパティ
        /// </summary>
        public int CurrentStep
        {
            set
            {
                this.SetValue(CurrentStepProperty, value);
            }
            get
            {
                return (int)this.GetValue(CurrentStepProperty);
            }
        }

        /// <summary>
        /// ページタイトルの依存プロパティ
        /// </summary>
        public string PageTitle
        {
            set
            {
                // PageTitle has no change callback and does not affect StepIndication.
                this.SetValue(PageTitleProperty, value);
            }
            get
            {
                return (string)this.GetValue(PageTitleProperty);
            }
        }

        /// <summary>
        /// ステップ表示
        /// </summary>
        public string StepIndication 
        {
            private set
            {
                // Notifies only when the text actually changes.
                if(stepIndication != value)
                {
                    stepIndication = value;
                    NotifyPropertyChanged("StepIndication");
                }
            }
            get
            {
                return stepIndication;
            }
        }

        /// <summary>
        /// ステップ数が変更された時
        /// </summary>
        /// <param name="d">依存関係オブジェクト</param>
        /// <param name="e">値が変更された情報</param>
        private static void OnStepChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Both step properties share this callback, so the text is always built from the
            // current values of both, not just the one that changed.
            WizardPageTitleBar control = (WizardPageTitleBar)d;
            // The resource format receives CurrentStep as {0} and MaxStep as {1}, so CurrentStep 2
            // and MaxStep 5 call Format(StepFormat, 2, 5). Both steps default to 0 and the
            // callback runs only on a change, so StepIndication stays empty until a step is set to
            // a non-zero value.
            control.StepIndication = 
                string.Format(InkDensityAdjustmentTool.Properties.Resources.StepFormat, control.CurrentStep, control.MaxStep);
        }
        /// <summary>
        /// プロパティ変更イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
