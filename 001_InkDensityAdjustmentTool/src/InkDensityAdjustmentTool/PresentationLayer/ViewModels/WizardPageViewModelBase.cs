/*
 * Base class for the wizard page view models. Pages never navigate on their own: GoBack, GoNext,
 * Finish and Suspend only raise events that the owning wizard handles. The wizard in turn calls
 * OnEntered, OnLeaving and SetStep as the current page changes. Message boxes are requested the
 * same way through MessageBoxRequest. When an event has no subscriber, the matching call does
 * nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Prism.Commands;
using Prism.Mvvm;
using InkDensityAdjustmentTool.Properties;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels
{
    public abstract class WizardPageViewModelBase : BindableBase
    {
        /// <summary>
        /// Raised with this page as sender; each fixed-form message box a page shows goes through
        /// here.
        /// </summary>
        public event EventHandler<MessageBoxEventArgs> MessageBoxRequest;

        #region WizardBarとのコミュニケーション

        /// <summary>
        /// WizardBarから設定する現在ステップ番号
        /// </summary>
        public int CurrentStep { get; set; }

        /// <summary>
        /// WizardBarから設定する最終ステップ番号
        /// </summary>
        public int MaxStep { get; set; }

        #endregion

        #region ウィザードの制御

        // WizardBarに対する操作の通知イベント
        public event Action GoBackEvent;
        public event Action GoNextEvent;
        public event Action FinishEvent;
        public event Action SuspendEvent;

        #endregion

        #region Commands

        public DelegateCommand SuspendCommand { get; protected set; }

        #endregion

        #region コントロールの可／不可制御フラグ

        /// <summary>
        /// Each Can* value is true only while the matching event has a subscriber;
        /// WizardViewModelBase.InitializePages subscribes the back, next and finish events but not
        /// SuspendEvent.
        /// </summary>
        protected virtual bool CanGoBack => this.GoBackEvent != null;

        protected void GoBack()
        {
            this.GoBackEvent?.Invoke();
        }

        protected virtual bool CanGoNext => this.GoNextEvent != null;

        protected void GoNext()
        {
            this.GoNextEvent?.Invoke();
        }

        protected virtual bool CanFinish => this.FinishEvent != null;

        protected void Finish()
        {
            this.FinishEvent?.Invoke();
        }

        protected virtual bool CanSuspend => this.SuspendEvent != null;

        protected void Suspend()
        {
            this.SuspendEvent?.Invoke();
        }

        #endregion

        /// <summary>
        /// Called by the wizard right after this page becomes current; the DT-Film pages reload
        /// their values from the shared job here.
        /// </summary>
        public virtual void OnEntered()
        {
        }

        /// <summary>
        /// Called just before the wizard moves away from this page, including when the wizard
        /// closes, so pages save their edits to shared data here.
        /// </summary>
        public virtual void OnLeaving()
        {
        }

        public virtual bool SkipOnBackwardTransit => false;     // 後退遷移時にスキップする場合はtrue

        public virtual bool SkipOnForwardTransit => false;      // 前進遷移時にスキップする場合はtrue

        /// <summary>
        /// Stores the step numbers; subclasses override it to derive flags such as IsFinalPage from
        /// them.
        /// </summary>
        public virtual void SetStep(int current, int max)
        {
            this.CurrentStep = current;
            this.MaxStep = max;
        }

        protected virtual void DoMessageBoxRequest(MessageBoxEventArgs e)
        {
            this.MessageBoxRequest?.Invoke(this, e);
        }

        /// <summary>
        /// Only asks for confirmation; the application shuts down in the message box callback, and
        /// only on Yes.
        /// </summary>
        protected virtual void Cancel()
        {
            DoMessageBoxRequest(FixedFormMessageBoxEventArgsFactory.CreateCancelMessageBoxEventArgs());
        }
    }
}
