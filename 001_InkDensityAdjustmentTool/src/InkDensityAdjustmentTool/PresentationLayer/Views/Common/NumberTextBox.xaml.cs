/*
 * Decimal-only text box whose number is kept in the bindable Value, limited by Minimum, Maximum
 * and AfterDecimalPoint decimal places. Keystrokes are filtered in PreviewTextInput and pastes in
 * OnPaste. Each text change that parses is pushed into Value by TextChanged, and a Value set from
 * the data source is written to Text by OnValuePropertyChanged. Clamping to the range and padding
 * to the decimal places happen only on LostFocus.
 */
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace InkDensityAdjustmentTool.PresentationLayer.Views.Common
{
    /// <summary>
    /// 数値専用テキストボックス
    /// </summary>
    public partial class NumberTextBox : TextBox
    {
        #region 依存プロパティ

        /// <summary>
        /// 値そのものの依存プロパティ
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(decimal), typeof(NumberTextBox),
            new PropertyMetadata(decimal.MinValue, OnValuePropertyChanged));

        /// <summary>
        /// 値がデータソース側で変更された時（数値を入力した時）
        /// </summary>
        /// <param name="d">依存関係オブジェクト</param>
        /// <param name="e">値がデータソース側で変更された情報</param>
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumberTextBox control = (NumberTextBox)d;

            string valueToString = e.NewValue.ToUIString();

            // 制約は前述の TextChanged で行うため、Value -> UIを制約なしで設定している
            if (control.Text != valueToString)
            {
                // Writing Text raises TextChanged, which sets Value to the parsed number; when
                // that equals the current Value nothing changes and the round trip ends.
                control.Text = valueToString;
            }
        }

        /// <summary>
        /// 最小値の依存プロパティ
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(decimal), typeof(NumberTextBox),
                new PropertyMetadata(decimal.MinValue));

        /// <summary>
        /// 最大値の依存プロパティ
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(decimal), typeof(NumberTextBox),
                new PropertyMetadata(decimal.MaxValue));

        /// <summary>
        /// 小数点以下の桁数の依存プロパティ
        /// </summary>
        public static readonly DependencyProperty AfterDecimalPointProperty =
            DependencyProperty.Register("AfterDecimalPoint", typeof(int), typeof(NumberTextBox),
                new PropertyMetadata(0));

        #endregion 依存プロパティ

        #region インスタンスメソッド

        private const string m_minus = "-";
        /// <summary>
        /// The UI culture's decimal separator, or "." when there is no current App.
        /// </summary>
        private readonly string m_dot = App.Current?.UIFormatCulture.NumberFormat.NumberDecimalSeparator ?? ".";
        private const string m_regexPattern = "[0-9]";

        /// <summary>
        /// テキスト入力制御
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // newText is the text as it would look after this keystroke: the typed text replaces
            // the selection, or is inserted at the caret when nothing is selected.
            string newText = this.Text;
            if (this.textbox.SelectionLength > 0)
            {
                newText = newText.Remove(this.textbox.SelectionStart, this.textbox.SelectionLength).Insert(this.textbox.SelectionStart, e.Text);
            }
            else
            {
                newText = newText.Insert(this.textbox.CaretIndex, e.Text);
            }
            // Setting Handled to true rejects the keystroke; first, only input that contains a
            // digit or equals the separator passes.
            e.Handled = !new Regex(NumberTextBox.m_regexPattern).IsMatch(e.Text) && e.Text != this.m_dot;
            // When negatives are allowed, a rejected "-" is let through only at caret position 0.
            if (e.Handled && this.Minimum < 0.0M)
                e.Handled = (this.textbox.CaretIndex != 0 || !(e.Text == "-"));
            // Rejects leading zeros: "0" then "5" gives "05", which starts with 0, has no
            // separator at index 1 and is longer than 1, so it is refused; "0" and "0." pass.
            if (!e.Handled)
                e.Handled = (newText.StartsWith("0") && newText.IndexOf(this.m_dot) != 1 && newText.Length != 1);
            // Rejects a second separator, seen as differing first and last separator indexes in
            // newText, and a separator typed into an empty box.
            if (!e.Handled)
                e.Handled = (newText.IndexOf(this.m_dot) != newText.LastIndexOf(this.m_dot) && e.Text == this.m_dot || this.Text.Length == 0 && e.Text == this.m_dot);
        }

        /// <summary>
        /// テキスト変更イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            decimal result = decimal.Zero;
            // Text that does not parse, such as an empty box or a lone "-", leaves Value
            // unchanged.
            if (decimal.TryParse(this.Text, System.Globalization.NumberStyles.Number, App.Current?.UIFormatCulture, out result))
            {
                this.Value = result;
                // If Value did not keep the parsed number, Text is reset to the formatted Value.
                if (this.Value != result)
                {
                    this.Text = this.Value.ToUIString();
                }
            }
            // The caret goes to the end on every change, including changes made from code.
            this.textbox.CaretIndex = this.Text.Length;
        }
        
        /// <summary>
        /// 貼り付け時の検査
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
            {
                decimal unused = decimal.Zero;
                string s = (string)e.SourceDataObject.GetData(DataFormats.UnicodeText);
                // The paste is checked as if it were appended to the end of the current text,
                // whatever the caret or selection; if that does not parse in the UI culture, the
                // paste is cancelled.
                if (!decimal.TryParse(this.Text + s, System.Globalization.NumberStyles.Number, App.Current?.UIFormatCulture, out unused))
                {
                    e.CancelCommand();
                }
            }
        }

        /// <summary>
        /// 丸める値を与えられた最小値と最大値と比較して 出力値を返します。
        /// </summary>
        /// <param name="value">丸める値</param>
        /// <returns>丸められた値</returns>
        private decimal RoundValue(decimal value)
        {
            // With Minimum 0 and Maximum 100, 150 becomes 100 and -5 becomes 0.
            if (value > this.Maximum)
            {
                return this.Maximum;
            }
            else if (value < this.Minimum)
            {
                return this.Minimum;
            }
            else
            {
                return value;
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // A blank box counts as 0 before clamping.
            if (string.IsNullOrWhiteSpace(this.Text))
            {
                this.Value = 0.0M;
            }
            this.Value = this.RoundValue(this.Value);
            // The format string is "0", plus a "." and AfterDecimalPoint zeros: 2 gives "0.00",
            // and 0 gives "0".
            StringBuilder stringBuilder = new StringBuilder("0");
            for (int i = 0; i < this.AfterDecimalPoint; i++)
            {
                if (i == 0)
                {
                    stringBuilder.Append(".");
                }
                stringBuilder.Append("0");
            }
            // Setting Text raises TextChanged, which parses the formatted text back into Value.
            this.Text = this.Value.ToUIString(stringBuilder.ToString());
        }

        /// <summary>
        /// constructor
        /// </summary>
        public NumberTextBox()
        {
            InitializeComponent();
            this.HorizontalContentAlignment = HorizontalAlignment.Left;

            //貼り付けを抑止する
            //アプリケーションで独自に貼り付けを制御する
            DataObject.AddPastingHandler(this, new DataObjectPastingEventHandler(OnPaste));
        }

        #endregion インスタンスメソッド

        #region プロパティ

        /// <summary>
        /// 値そのものの依存プロパティ
        /// </summary>
        /// <remarks>出力値もしくは入力値を表す</remarks>
        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// 最小値の依存プロパティ
        /// </summary>
        /// <remarks>入力値の最小値を表す</remarks>
        public decimal Minimum
        {
            get { return (decimal)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// 最大値の依存プロパティ
        /// </summary>
        /// <remarks>入力値の最大値を表す</remarks>
        public decimal Maximum
        {
            get { return (decimal)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// 小数点以下の桁数の依存プロパティ
        /// </summary>
        /// <remarks>入力値の小数点以下の桁数を表す</remarks>
        public int AfterDecimalPoint
        {
            get { return (int)GetValue(AfterDecimalPointProperty); }
            set { SetValue(AfterDecimalPointProperty, value); }
        }

        #endregion プロパティ
    }
}
