/*
 * Drives the chart-selection dialog that comes before the DT film wizard. Two check boxes, white
 * top and color base, both start checked. A tri-state IsBothOptionChecked mirrors them, and
 * HasAnySelected enables the Next command through Prism's ObservesCanExecute. When Next runs, it
 * builds the ordered page list and numbers each page with SetStep. It also records the chosen
 * configuration in the shared DTFilmWizardData, then initializes the wizard, hides this window,
 * opens the wizard and closes the dialog. OpenWindowCommand and CloseCommand are not set by the
 * constructor, so the owner has to assign them before Next can run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using InkDensityAdjustmentTool.Properties;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm
{

    /// <summary>
    /// 測定チャート選択ダイアログのビューモデル。
    /// 選択されたチャートに応じてウィザードのページを構成し、ウィザードを開く。
    /// </summary>
    public class SelectChartWindowViewModel : BindableBase
    {
        /// <summary>
        /// Raised only by Cancel, with the fixed cancel message arguments. The null-conditional
        /// invoke means having no subscriber is not an error.
        /// </summary>
        public event EventHandler<MessageBoxEventArgs> MessageBoxRequest;

        /// <summary>
        /// 測定チャートは白トップチャートと色ベースチャートの2種類。
        /// これはユーザーが白トップチャートを選択しているか。
        /// 
        /// <para>初期状態は選択されている</para>
        /// </summary>
        public bool IsWhiteTopChecked
        {
            get => isWhiteTopChecked;
            set
            {
                // SetProperty returns true only when the value actually changes, so the dependent
                // notifications fire only then. Notifying HasAnySelected is what makes
                // ObservesCanExecute re-evaluate whether the Next button is enabled.
                if (SetProperty(ref isWhiteTopChecked, value))
                {
                    RaisePropertyChanged(nameof(IsBothOptionChecked));
                    RaisePropertyChanged(nameof(HasAnySelected));
                    RaisePropertyChanged(nameof(IncludeWhiteTop));
                }
            }
        }
        /// <summary>
        /// Both flags default to true, so the dialog opens with IsBothOptionChecked true and Next
        /// enabled.
        /// </summary>
        private bool isWhiteTopChecked = true;

        /// <summary>
        /// 測定チャートは白トップチャートと色ベースチャートの2種類。
        /// これはユーザーが色ベースチャートを選択しているか。
        /// 
        /// <para>初期状態は選択されている</para>
        /// </summary>
        public bool IsColorWhBaseChecked
        {
            get => isColorWhBaseChecked;
            set
            {
                // Same notification pattern as the white top setter, so either check box keeps the
                // tri-state box and the Next button in step.
                if (SetProperty(ref isColorWhBaseChecked, value))
                {
                    RaisePropertyChanged(nameof(IsBothOptionChecked));
                    RaisePropertyChanged(nameof(HasAnySelected));
                    RaisePropertyChanged(nameof(IncludeColorWhBase));
                }
            }
        }
        private bool isColorWhBaseChecked = true;

        /// <summary>
        /// 測定チャートは白トップチャートと色ベースチャートの2種類。
        /// それらの選択状態を1つのプロパティで表現する。
        /// 
        /// <para>どちらも選択時にTrue、どちらも選択解除時にFalse、
        /// どちらかだけが選択されているときにnull</para>
        /// </summary>
        public bool? IsBothOptionChecked
        {
            get
            {
                // Truth table: both checked gives true, neither checked gives false, and exactly
                // one checked (for example white top only) gives null, the indeterminate state.
                if (IsWhiteTopChecked && IsColorWhBaseChecked) return true;
                else if (!IsWhiteTopChecked && !IsColorWhBaseChecked) return false;
                else return null;
            }
            set
            {
                // A null write from the check box's indeterminate cycle is ignored and changes
                // neither flag.
                if (!value.HasValue) return;
                // True時：両方選択、False時：どちらも未選択
                bool isChecked = value.Value;
                // どちらかだけが選択されている場合は両方選択にする
                if (IsWhiteTopChecked ^ IsColorWhBaseChecked) isChecked = true;
                // Each assignment raises its own notifications, so between these two lines the
                // getter can briefly report null. The final state is reached only after the second
                // line.
                if (IsWhiteTopChecked != isChecked) IsWhiteTopChecked = isChecked;
                if (IsColorWhBaseChecked != isChecked) IsColorWhBaseChecked = isChecked;
            }
        }

        /// <summary>
        /// These mirror the check boxes one to one. They are refreshed by the same setters that
        /// refresh HasAnySelected.
        /// </summary>
        public bool IncludeWhiteTop => IsWhiteTopChecked;
        public bool IncludeColorWhBase => IsColorWhBaseChecked;

        /// <summary>
        /// 白トップチャートか色ベースチャートのどちらかが
        /// 選択されていれば真
        /// </summary>
        public bool HasAnySelected => IsWhiteTopChecked || IsColorWhBaseChecked;

        /// <summary>
        /// 本ウィンドウの表示状態。
        /// ウィザードを開くときに非表示にする。
        /// </summary>
        public Visibility WindowVisibility
        {
            get => windowVisibility;
            // The bool from SetProperty is discarded; a change notification is raised only when
            // the visibility actually differs.
            set => _ = SetProperty(ref windowVisibility, value);
        }
        /// <summary>
        /// WindowVisibilityの本体
        /// </summary>
        private Visibility windowVisibility;

        /// <summary>
        /// 実行ボタン押下時にExecuteされる関数を参照する
        /// </summary>
        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// キャンセルボタン押下したときに実行したい関数を参照する
        /// </summary>
        public ICommand CancelCommand { get; private set; }


        /// <summary>
        /// 本ウィンドウを閉じるときに実行したい関数を参照する
        /// </summary>
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// ウィザードのウィンドウを開くコマンドを参照しておく
        /// </summary>
        public ICommand OpenWindowCommand { get; set; }

        /// <summary>
        /// 実行でウィザードを開いたときに、次に開くウィンドウを橋渡しするクラスを参照しておく
        /// </summary>
        private WizardWindowViewModel WizardWindowViewModel { get; set; }

        /// <summary>
        /// 「実行で開くウィンドウ」に白トップ測定チャートの出力ページを与えるためのフィールド
        /// </summary>
        private PrintWhiteTopPageViewModel PrintWhiteTopPageVM { get; set; }

        /// <summary>
        /// 「実行で開くウィンドウ」に白トップ測定結果の入力ページを与えるためのフィールド
        /// </summary>
        private DecideWhiteTopPageViewModel DecideWhiteTopPageVM { get; set; }

        /// <summary>
        /// 「実行で開くウィンドウ」に色ベース測定チャートの出力ページを与えるためのフィールド
        /// </summary>
        private PrintColorWhBasePageViewModel PrintColorWhBasePageVM { get; set; }

        /// <summary>
        /// 「実行で開くウィンドウ」に色ベース測定結果の入力ページを与えるためのフィールド
        /// </summary>
        private DecideColorWhBasePageViewModel DecideColorWhBasePageVM { get; set; }

        /// <summary>
        /// 「実行で開くウィンドウ」に反映確認を与えるためのフィールド
        /// </summary>
        private ConfirmPageViewModel ConfirmPageVM { get; set; }

        /// <summary>
        /// すべての情報を含む、ウィザードに与えるための情報を保持するフィールド
        /// </summary>
        private DTFilmWizardData WizardData { get; set; }

        /// <summary>
        /// <inheritdoc cref="SelectChartWindowViewModel"/>
        /// </summary>
        /// <param name="wizardWindowViewModel"></param>
        /// <param name="printWhiteTopPageViewModel"></param>
        /// <param name="decideWhiteTopPageViewModel"></param>
        /// <param name="printColorWhBasePageViewModel"></param>
        /// <param name="decideColorWhBasePageViewModel"></param>
        /// <param name="confirmPageViewModel"></param>
        /// <param name="wizardData"></param>
        public SelectChartWindowViewModel(WizardWindowViewModel wizardWindowViewModel,
                                          PrintWhiteTopPageViewModel printWhiteTopPageViewModel,
                                          DecideWhiteTopPageViewModel decideWhiteTopPageViewModel,
                                          PrintColorWhBasePageViewModel printColorWhBasePageViewModel,
                                          DecideColorWhBasePageViewModel decideColorWhBasePageViewModel,
                                          ConfirmPageViewModel confirmPageViewModel,
                                          DTFilmWizardData wizardData)
        {
            // NextCommandImpl calls SetStep on these same injected page instances to give each
            // page its position.
            WizardWindowViewModel = wizardWindowViewModel;
            PrintWhiteTopPageVM = printWhiteTopPageViewModel;
            DecideWhiteTopPageVM = decideWhiteTopPageViewModel;
            PrintColorWhBasePageVM = printColorWhBasePageViewModel;
            DecideColorWhBasePageVM = decideColorWhBasePageViewModel;
            ConfirmPageVM = confirmPageViewModel;

            // Shared wizard data; NextCommandImpl writes Configuration into it before the wizard
            // opens.
            WizardData = wizardData;

            // 実行ボタン押下で呼ばれる、ウィザードを開く関数を参照する
            NextCommand = new DelegateCommand(NextCommandImpl)
                     .ObservesCanExecute(() => HasAnySelected);
            // キャンセル実行で本ウィンドウを閉じるメソッドのデリゲートを生成
            CancelCommand = new DelegateCommand(Cancel);
        }

        /// <summary>
        /// 実行ボタン押下で実行される関数。
        /// 選択されたチャートに応じてウィザードのページを構成し、ウィザードを開く。
        /// </summary>
        private void NextCommandImpl()
        {
            // チャートが未選択ならウィザードを開かずに終了
            if (!IsWhiteTopChecked && !IsColorWhBaseChecked) return;

            // Pages are added in display order, so the order of the Add calls is the order of the
            // wizard pages.
            List<WizardPageInfo> wizardPageInfos = new List<WizardPageInfo>();

            // With both charts, the wizard gets five pages: print and decide for white top, print
            // and decide for color base, then the confirm page.
            if (IsWhiteTopChecked && IsColorWhBaseChecked)
            {
                wizardPageInfos.Add(new WizardPageInfo(
                    typeof(PrintWhiteTopPageViewModel),
                    string.Empty));
                wizardPageInfos.Add(new WizardPageInfo(
                    typeof(DecideWhiteTopPageViewModel),
                    string.Empty));
                wizardPageInfos.Add(new WizardPageInfo(
                    typeof(PrintColorWhBasePageViewModel),
                    string.Empty));
                wizardPageInfos.Add(new WizardPageInfo(
                    typeof(DecideColorWhBasePageViewModel),
                    string.Empty));
                wizardPageInfos.Add(new WizardPageInfo(
                    typeof(ConfirmPageViewModel),
                    string.Empty));

                // SetStep takes the current position and the total; for example, the color base
                // print page becomes step 3 of 5.
                PrintWhiteTopPageVM.SetStep(1, 5);
                DecideWhiteTopPageVM.SetStep(2, 5);
                PrintColorWhBasePageVM.SetStep(3, 5);
                DecideColorWhBasePageVM.SetStep(4, 5);
                ConfirmPageVM.SetStep(5, 5);

                // Recording the configuration here lets the pages, which share WizardData, know
                // which layout was chosen.
                WizardData.Configuration = DTFilmWizardConfiguration.TwoLayerFull;
            }
            else if (IsWhiteTopChecked)
            {
                // White top only gets two pages and no confirm page, numbered 1 of 2 and 2 of 2.
                wizardPageInfos.Add(new WizardPageInfo(
                    typeof(PrintWhiteTopPageViewModel),
                    string.Empty));
                wizardPageInfos.Add(new WizardPageInfo(
                    typeof(DecideWhiteTopPageViewModel),
                    string.Empty));
                
                PrintWhiteTopPageVM.SetStep(1, 2);
                DecideWhiteTopPageVM.SetStep(2, 2);

                WizardData.Configuration = DTFilmWizardConfiguration.TwoLayerWhiteTopOnly;
            }
            else
            {
                // The early return guarantees at least one box is checked, so reaching this branch
                // means color base only, again two pages without a confirm page.
                wizardPageInfos.Add(new WizardPageInfo(
                    typeof(PrintColorWhBasePageViewModel),
                    string.Empty));
                wizardPageInfos.Add(new WizardPageInfo(
                    typeof(DecideColorWhBasePageViewModel),
                    string.Empty));
                
                PrintColorWhBasePageVM.SetStep(1, 2);
                DecideColorWhBasePageVM.SetStep(2, 2);

                WizardData.Configuration = DTFilmWizardConfiguration.TwoLayerColorWhBaseOnly;
            }

            // The wizard receives its page list before it is opened.
            WizardWindowViewModel.InitializeWizard(wizardPageInfos);

            // ウィザードを開く前に本ウィンドウを非表示にする
            WindowVisibility = Visibility.Collapsed;
            // The wizard view model is passed as the parameter to the externally assigned open
            // command. The dialog is then closed through CloseCommand with no parameter.
            OpenWindowCommand.Execute(WizardWindowViewModel);
            CloseCommand.Execute(null);
        }

        /// <summary>
        /// Cancel does not close anything itself; it only asks the subscriber of MessageBoxRequest
        /// to show the fixed cancel message.
        /// </summary>
        private void Cancel()
        {
            MessageBoxRequest?.Invoke(this, FixedFormMessageBoxEventArgsFactory.CreateCancelMessageBoxEventArgs());
        }
    }

    // CombinedStringはチャートの区画の案内に使う文字列を束ねる
    public static class CombinedString
    {
        /// <summary>
        /// Joins two resource strings into the form "White ( WhiteOnlyArea )" with no extra spaces,
        /// rebuilt on every read.
        /// </summary>
        public static string OptionWhiteTop => string.Join(string.Empty, new string[]
        {
            Resources.WhiteString,
            " (",
            Resources.WhiteOnlyAreaString,
            ")"
        });
    }
}
