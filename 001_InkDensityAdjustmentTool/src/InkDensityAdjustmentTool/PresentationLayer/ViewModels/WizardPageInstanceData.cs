/*
 * Pairs a resolved page view model with the description used to create it.
 */
namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels
{
    public class WizardPageInstanceData
    {
        public WizardPageViewModelBase Instance { get; set; }

        public WizardPageInfo Info { get; set; }
    }
}
