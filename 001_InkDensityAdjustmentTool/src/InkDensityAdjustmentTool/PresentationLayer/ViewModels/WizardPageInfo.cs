/*
 * Describes one wizard page before it exists: the view-model type that the container resolves for
 * it, plus its heading texts.
 */
using System;

namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels
{
    public class WizardPageInfo
    {
        public Type PageType { get; }

        public string PageTitle { get; set; } = ""; // このページの見出し

        public string ParentTitle { get; set; } = ""; // 親ページの見出し（このページがサブページである場合）

        public WizardPageInfo(Type type, string title = "")
        {
            this.PageType = type;
            this.PageTitle = title;
        }
    }
}
