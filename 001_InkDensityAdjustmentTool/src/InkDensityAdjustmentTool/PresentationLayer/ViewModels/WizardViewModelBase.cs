/*
 * Drives a wizard as a linked list of page view models resolved from a Unity container.
 * InitializePages resolves each page type in order, subscribes to its navigation events and
 * appends it. Start picks the resume page or the first page that does not skip. Navigation then
 * walks the list forward or backward, passing over pages that ask to be skipped. Every change of
 * page goes through the CurrentPageNode setter, which calls OnLeaving on the old page before
 * OnEntered on the new one. Running off the front cancels and running off the end finishes, and
 * both raise ExitEvent with the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Prism.Mvvm;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels
{
    public abstract class WizardViewModelBase : BindableBase
    {
        public enum ResultCode
        {
            Finished,
            Canceled,
        }

        public event Action<ResultCode> ExitEvent;

        #region Container injected from outside to handle registration and resolution.
        private IUnityContainer Container { get; set; }
        #endregion

        #region CurrentPageNode提供
        private LinkedListNode<WizardPageInstanceData> currentPageNode;

        private LinkedListNode<WizardPageInstanceData> CurrentPageNode
        {
            get => this.currentPageNode;
            set
            {
                // Reassigning the same node is ignored, so the page does not get an OnLeaving and
                // OnEntered pair without moving.
                if (this.currentPageNode == value)
                {
                    return;
                }

                this.currentPageNode?.Value?.Instance?.OnLeaving();

                this.currentPageNode = value;
                // The notification is raised before OnEntered, so bindings move to the new page
                // first and the property changes made in its OnEntered still reach the view.
                this.RaisePropertyChanged(nameof(CurrentPageViewModel));

                this.currentPageNode?.Value?.Instance?.OnEntered();
            }
        }

        public WizardPageViewModelBase CurrentPageViewModel => this.CurrentPageNode?.Value?.Instance;
        #endregion

        #region 初期化したページの型を登録しておくもの
        /// <summary>
        /// Records the resolved page types so ClearPages can find their container registrations.
        /// </summary>
        private HashSet<Type> InitializedPageTypeSet { get; set; } = new HashSet<Type>();
        #endregion

        private readonly LinkedList<WizardPageInstanceData> PageInstances = new LinkedList<WizardPageInstanceData>();

        protected WizardViewModelBase(IUnityContainer container)
        {
            this.Container = container;
        }

        protected void InitializePages(IEnumerable<WizardPageInfo> wizardPageInfos)
        {
            // Clearing first sets the current page to null, which runs OnLeaving on any page still
            // shown.
            this.ClearPages();

            foreach (var item in wizardPageInfos)
            {
                // The page is resolved by its registered type; ClearPages calls RemoveValue on
                // these registrations' lifetime managers, dropping any held instance so a later
                // Resolve builds a fresh page.
                var pageVM = (WizardPageViewModelBase)this.Container.Resolve(item.PageType);
                pageVM.GoBackEvent += this.GoToPrevPage;
                pageVM.GoNextEvent += this.GoToNextPage;
                pageVM.FinishEvent += this.Finish;
                this.PageInstances.AddLast(new WizardPageInstanceData { Instance = pageVM, Info = item });

                // A page type listed twice adds two list nodes but only one set entry.
                this.InitializedPageTypeSet.Add(item.PageType);
            }
        }

        #region ログ
        /// <summary>
        /// Yields the current page type first, even if that page is marked to skip, then each
        /// earlier page that is not skipped; the sequence is empty when no page is current.
        /// </summary>
        public IEnumerable<Type> EnumPrevPages()
        {
            for (var pageNode = this.CurrentPageNode; pageNode != null; pageNode = this.GetPrevPage(pageNode))
            {
                yield return pageNode.Value?.Info?.PageType;
            }
        }
        #endregion

        #region ページ遷移イベントハンドラ
        private LinkedListNode<WizardPageInstanceData> GetPrevPage(LinkedListNode<WizardPageInstanceData> node)
        {
            do
            {
                // A null starting node returns null at once; otherwise the loop keeps stepping
                // back past pages whose SkipOnBackwardTransit is true.
                node = node?.Previous;
                if (node == null)
                {
                    return null;
                }
            } while (this.SkipOnBackwardTransit(node.Value?.Instance, node.Value?.Info));

            return node;
        }

        public void GoToPrevPage()
        {
            var node = this.GetPrevPage(this.CurrentPageNode);
            if (node != null)
            {
                this.CurrentPageNode = node;
            }
            else
            {
                // Going back from the first reachable page cancels the whole wizard, subject to
                // OnCanceling.
                this.Cancel();
            }
        }

        private LinkedListNode<WizardPageInstanceData> GetNextPage(LinkedListNode<WizardPageInstanceData> node)
        {
            do
            {
                node = node?.Next;
                if (node == null)
                {
                    return null;
                }
            } while (this.SkipOnForwardTransit(node.Value?.Instance, node.Value?.Info));

            return node;
        }

        public void GoToNextPage()
        {
            var node = this.GetNextPage(this.CurrentPageNode);
            if (node != null)
            {
                this.CurrentPageNode = node;
            }
            else
            {
                // Going forward from the last reachable page finishes the wizard, which is how a
                // page's GoNext after Register ends it.
                this.Finish();
            }
        }
        #endregion

        // n.b. 本ウィザード開始時に呼び出される
        public void Start(Type resumePageType = null)
        {
            this.OnStarted();

            // The resume node is the first node with that exact type and is used even if it would
            // be skipped; when no node matches, the normal start below runs.
            if (resumePageType != null)
            {
                var resumeNode = this.PageInstances.First;
                while (resumeNode != null)
                {
                    if (resumeNode.Value.Info?.PageType == resumePageType)
                    {
                        this.CurrentPageNode = resumeNode;
                        return;
                    }

                    resumeNode = resumeNode.Next;
                }
            }

            var node = this.PageInstances.First;
            // A skippable first page is passed over by GetNextPage; if every page skips, or the
            // list is empty, no page becomes current.
            if (this.SkipOnForwardTransit(node?.Value?.Instance, node?.Value?.Info))
            {
                this.CurrentPageNode = this.GetNextPage(node);
            }
            else
            {
                this.CurrentPageNode = node;
            }
        }

        // n.b. 本ウィザードのFinishボタンを押したときや、システムの何かしらの妥当性チェックの合格時に呼び出される
        public void Finish()
        {
            // A derived wizard can return false from OnFinishing to keep the current page open.
            if (!this.OnFinishing())
            {
                return;
            }

            // Clearing the page before ExitEvent runs the last page's OnLeaving, so its values
            // reach the job before listeners react.
            this.CurrentPageNode = null;

            this.ExitEvent?.Invoke(ResultCode.Finished);
        }

        public void Cancel()
        {
            if (!this.OnCanceling())
            {
                return;
            }

            this.CurrentPageNode = null;

            this.ExitEvent?.Invoke(ResultCode.Canceled);
        }

        /// <summary>
        /// The default ignores info and uses the page's own flag; a null page counts as not
        /// skipped.
        /// </summary>
        protected virtual bool SkipOnBackwardTransit(WizardPageViewModelBase page, WizardPageInfo info)
        {
            return page?.SkipOnBackwardTransit ?? false;
        }

        protected virtual bool SkipOnForwardTransit(WizardPageViewModelBase page, WizardPageInfo info)
        {
            return page?.SkipOnForwardTransit ?? false;
        }

        protected virtual void OnStarted()
        {
        }

        protected virtual bool OnFinishing()
        {
            return true;
        }

        protected virtual bool OnCanceling()
        {
            return true;
        }

        protected virtual bool OnSuspending()
        {
            return true;
        }

        /// <summary>
        /// Runs ClearPages first, then removes any held instance from registrations of this
        /// wizard's own runtime type, so a later Resolve of that type builds a new wizard.
        /// </summary>
        public void DetachFromContainer()
        {
            this.ClearPages();

            // 差し替えた型を、もとの型に戻す
            var myTypeMap = this.Container.Registrations.Where(r => r.RegisteredType == this.GetType());
            foreach (var reg in myTypeMap)
            {
                reg.LifetimeManager.RemoveValue();
            }
        }

        public void ClearPages()
        {
            // 保持しているページをクリアする
            this.CurrentPageNode = null;
            // Emptying the list leaves InitializedPageTypeSet intact until the registrations below
            // have been cleaned.
            this.PageInstances.Clear();

            // Containerに登録した情報を削除する
            var targetPageTypeMap = this.Container.Registrations.Where(r => this.InitializedPageTypeSet.Contains(r.RegisteredType));
            foreach (var reg in targetPageTypeMap)
            {
                reg.LifetimeManager.RemoveValue();
            }
            this.InitializedPageTypeSet.Clear();
        }
    }
}
