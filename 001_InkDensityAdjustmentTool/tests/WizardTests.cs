/*
 * Steps the DT Film and LFP wizards through their view models alone, with the page order given to
 * InitializeWizard. A value decided on one page reaches the next through the wizard data, which
 * the container hands out as one shared instance. The other tests fix the page rules: media width
 * bounding the patch counts, min and max limits kept in order, the step captions, the write-back
 * JSON, and a page that refuses data without a starting value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using InkDensityAdjustmentTool.BusinessLayer;
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using InkDensityAdjustmentTool.DataLayer;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm;
using Unity;
using Xunit;
using LFP = InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP;

namespace InkDensityAdjustmentTool.Tests
{
    /// <summary>The DT Film wizard below its views: the container as App.RegisterTypes fills it, the pages and their rules.</summary>
    public class WizardTests
    {
        /// <summary>
        /// /M 101001 /QUE Queue always come ahead of the test's own arguments. The view models and
        /// DTFilmWizardData are container-controlled, so every page resolved here shares one wizard
        /// data object and one wizard, while the tool agent and the print job are transient. A new
        /// container per test keeps those shared instances from carrying over between tests.
        /// </summary>
        private static IUnityContainer CreateContainer(params string[] args)
        {
            var container = new UnityContainer();
            container.RegisterInstance<ICommandLineParameters>(Parameters.Of(new[] { "/M", "101001", "/QUE", "Queue" }.Concat(args).ToArray()));
            container.RegisterType<ICUIToolServiceAgent, CUIToolServiceAgent>(TypeLifetime.Transient);
            container.RegisterType<ISendToPrinterServiceAgent, SendToPrinterServiceAgent>(TypeLifetime.ContainerControlled);
            container.RegisterType<ISettingFileServiceAgent, SettingFileServiceAgent>(TypeLifetime.ContainerControlled);
            container.RegisterType<IPrintJob, DTFilmJob>(TypeLifetime.Transient);
            foreach (var type in new[]
            {
                typeof(WizardWindowViewModel), typeof(ProgressWindowViewModel), typeof(PrintWhiteTopPageViewModel),
                typeof(DecideWhiteTopPageViewModel), typeof(PrintColorWhBasePageViewModel), typeof(DecideColorWhBasePageViewModel),
                typeof(ConfirmPageViewModel), typeof(DTFilmWizardData),
            })
            {
                container.RegisterType(type, TypeLifetime.ContainerControlled);
            }

            return container;
        }

        [Fact]
        public void TwoLayerWizardCarriesTheDecidedValuesToTheConfirmPage()
        {
            // /CurrentSurfaceWh 70 is the value the decide-white-top page starts with below.
            var container = CreateContainer("/CurrentIDF", "120", "/CurrentSurfaceWh", "70", "/CurrentBaseWh", "60");
            var wizard = container.Resolve<WizardWindowViewModel>();
            // Set before the wizard starts; being container-controlled, this same instance is the
            // one the pages get.
            container.Resolve<DTFilmWizardData>().Configuration = DTFilmWizardConfiguration.TwoLayerFull;
            wizard.InitializeWizard(new[]
            {
                typeof(PrintWhiteTopPageViewModel), typeof(DecideWhiteTopPageViewModel), typeof(PrintColorWhBasePageViewModel),
                typeof(DecideColorWhBasePageViewModel), typeof(ConfirmPageViewModel),
            }.Select(type => new WizardPageInfo(type)));
            WizardViewModelBase.ResultCode? exit = null;
            wizard.ExitEvent += result => exit = result;

            wizard.Start();
            Assert.IsType<PrintWhiteTopPageViewModel>(wizard.CurrentPageViewModel);
            wizard.GoToNextPage();
            var decideWhiteTop = Assert.IsType<DecideWhiteTopPageViewModel>(wizard.CurrentPageViewModel);
            Assert.Equal(70, decideWhiteTop.DecidedWhiteTop);
            decideWhiteTop.DecidedWhiteTop = 40;

            wizard.GoToNextPage();
            var printColor = Assert.IsType<PrintColorWhBasePageViewModel>(wizard.CurrentPageViewModel);
            // The base white range is capped by the decided white top: the 40 set above becomes
            // both the maximum and the caption's upper bound.
            Assert.Equal(40, printColor.MaxBaseWh);
            Assert.Equal(":(0-40(%))", printColor.BaseWhRangeCaption);
            wizard.GoToNextPage();
            var decideColor = Assert.IsType<DecideColorWhBasePageViewModel>(wizard.CurrentPageViewModel);
            // The decided base white starts at the decided white top, 40, not at /CurrentBaseWh
            // 60.
            Assert.Equal(40, decideColor.DecidedBaseWh);
            decideColor.DecidedColor = 150;

            wizard.GoToNextPage();
            var confirm = Assert.IsType<ConfirmPageViewModel>(wizard.CurrentPageViewModel);
            Assert.Equal(new[] { 40, 150, 40 }, new[] { confirm.DecidedWhiteTop, confirm.DecidedColor, confirm.DecidedBaseWh });
            // Next on the last page ends the wizard with Finished.
            wizard.GoToNextPage();
            Assert.Equal(WizardViewModelBase.ResultCode.Finished, exit);

            wizard.Start();
            // Start with a page type opens that page directly; exit still reads Finished, so
            // neither call reported a different result.
            wizard.Start(typeof(DecideColorWhBasePageViewModel));
            Assert.IsType<DecideColorWhBasePageViewModel>(wizard.CurrentPageViewModel);
            Assert.Equal(WizardViewModelBase.ResultCode.Finished, exit);

            wizard.Start();
            // Going back from the first page cancels the wizard.
            wizard.GoToPrevPage();
            Assert.Equal(WizardViewModelBase.ResultCode.Canceled, exit);
        }

        [Fact]
        public void LfpTwoLayerWizardCarriesTheDecidedWhiteBaseToTheConfirmPage()
        {
            // A separate container: the LFP pages get only the parameters, the setting file agent
            // and the job, so no printer or chart tool agent is registered and no /QUE is passed.
            var container = new UnityContainer();
            container.RegisterInstance<ICommandLineParameters>(Parameters.Of("/M", "101001", "/CurrentIDF", "120", "/CurrentSurfaceWh", "70", "/CurrentBaseWh", "60"));
            container.RegisterType<ISettingFileServiceAgent, SettingFileServiceAgent>(TypeLifetime.ContainerControlled);

            // LFPJob's constructor reads App.Current, a WPF type: the job's decided values are all the pages use.
            container.RegisterInstance((LFPJob)FormatterServices.GetUninitializedObject(typeof(LFPJob)));
            var pages = new[]
            {
                typeof(LFP.PrintWhiteTopPageViewModel), typeof(LFP.DecideWhiteBasePageViewModel), typeof(LFP.PrintColorWhBasePageViewModel),
                typeof(LFP.DecideColorWhBasePageViewModel), typeof(LFP.ConfirmPageViewModel),
            };
            foreach (var type in pages.Concat(new[] { typeof(WizardWindowViewModel), typeof(ProgressWindowViewModel), typeof(LFP.LFPWizardData) }))
            {
                container.RegisterType(type, TypeLifetime.ContainerControlled);
            }

            var wizard = container.Resolve<WizardWindowViewModel>();
            container.Resolve<LFP.LFPWizardData>().Configuration = LFP.LFPWizardConfiguration.TwoLayerFull;
            wizard.InitializeWizard(pages.Select(type => new WizardPageInfo(type)));
            wizard.Start();
            wizard.GoToNextPage();
            var decideWhiteBase = Assert.IsType<LFP.DecideWhiteBasePageViewModel>(wizard.CurrentPageViewModel);
            // Unlike the DT Film flow, the LFP second page decides the base white, starting from
            // /CurrentBaseWh 60.
            Assert.Equal(60, decideWhiteBase.DecidedBaseWh);
            decideWhiteBase.DecidedBaseWh = 45;

            wizard.GoToNextPage();
            Assert.Equal(45, Assert.IsType<LFP.PrintColorWhBasePageViewModel>(wizard.CurrentPageViewModel).DecidedBaseWh);
            wizard.GoToNextPage();
            var decideColor = Assert.IsType<LFP.DecideColorWhBasePageViewModel>(wizard.CurrentPageViewModel);
            // The color starts at /CurrentIDF 120, while the base white is the 45 decided two
            // pages back.
            Assert.Equal(new[] { 120, 45 }, new[] { decideColor.DecidedColor, decideColor.DecidedBaseWh });
            decideColor.DecidedColor = 150;

            wizard.GoToNextPage();
            var confirm = Assert.IsType<LFP.ConfirmPageViewModel>(wizard.CurrentPageViewModel);
            Assert.Equal(new[] { 150, 45 }, new[] { confirm.DecidedColor, confirm.DecidedBaseWh });
        }

        [Fact]
        public void WriteBackPrintsOnlyTheDecidedValues()
        {
            var console = Console.Out;
            var output = new StringWriter();
            // WriteBack writes to standard output, so the test captures it; the finally restores
            // the real writer even if a call throws, or later output in the run would go to this
            // StringWriter.
            Console.SetOut(output);
            try
            {
                WriteBackServiceAgent.WriteBack(new WriteBackContent { DecidedSurfaceWh = 40 });
                WriteBackServiceAgent.WriteBack(new WriteBackContent { DecidedIdf = 150, DecidedBaseWh = 30 });
            }
            finally
            {
                Console.SetOut(console);
            }

            // Each WriteBack gives one JSON line holding only the values that were set; unset ones
            // are left out entirely rather than written as null.
            Assert.Equal(
                new[] { "{\"DecidedSurfaceWh\":40}", "{\"DecidedIdf\":150,\"DecidedBaseWh\":30}" },
                output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void MediaWidthBoundsThePatchCountOfBothPrintPages()
        {
            var container = CreateContainer("/CurrentIDF", "120", "/CurrentSurfaceWh", "70", "/CurrentBaseWh", "60");
            var whiteTop = container.Resolve<PrintWhiteTopPageViewModel>();
            // By default both patch counts are 11; a narrower media lowers the maximum and pulls
            // the current count down with it (width 13 gives 10, width 10 gives 7), and the range
            // caption follows.
            Assert.Equal(new[] { 11, 11 }, new[] { whiteTop.Patches, whiteTop.MaxPatchCount });
            Assert.Equal(":(3-11)", whiteTop.PatchesRangeCaption);

            whiteTop.MediaWidth = 13;
            Assert.Equal(new[] { 10, 10 }, new[] { whiteTop.Patches, whiteTop.MaxPatchCount });

            whiteTop.MediaWidth = 10;
            Assert.Equal(new[] { 7, 7 }, new[] { whiteTop.Patches, whiteTop.MaxPatchCount });
            Assert.Equal(":(3-7)", whiteTop.PatchesRangeCaption);

            var color = container.Resolve<PrintColorWhBasePageViewModel>();
            // The color page has its own limit for the same widths: 15 gives 8 and 10 gives 5,
            // with the caption again starting at 3.
            Assert.Equal(":(3-11)", color.HorizontalPatchesRangeCaption);
            color.MediaWidth = 15;
            Assert.Equal(new[] { 8, 8 }, new[] { color.HorizontalPatches, color.MaxHorizontalPatchCount });
            color.MediaWidth = 10;
            Assert.Equal(new[] { 5, 5 }, new[] { color.HorizontalPatches, color.MaxHorizontalPatchCount });
            Assert.Equal(":(3-5)", color.HorizontalPatchesRangeCaption);
        }

        [Fact]
        public void MinAndMaxStayWithinTheirLimitsAndInOrder()
        {
            var container = CreateContainer("/CurrentSurfaceWh", "70");
            var whiteTop = container.Resolve<PrintWhiteTopPageViewModel>();
            whiteTop.MaxWhiteTop = 150;
            // The max white top is clamped to 100, and a max below the min is raised to the min,
            // so 50 becomes 60.
            Assert.Equal(100, whiteTop.MaxWhiteTop);
            whiteTop.MinWhiteTop = 60;
            whiteTop.MaxWhiteTop = 50;
            Assert.Equal(60, whiteTop.MaxWhiteTop);
            // Subscribed only now, so the clamps above are not counted among the names checked at
            // the end.
            var changed = new List<string>();
            whiteTop.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            whiteTop.MinWhiteTop = 80;
            // Raising the min past the max pushes the max up with it (60 becomes 80); lowering the
            // min to -5 clamps it to 0 and leaves the max alone.
            Assert.Equal(new[] { 80, 80 }, new[] { whiteTop.MinWhiteTop, whiteTop.MaxWhiteTop });
            whiteTop.MinWhiteTop = -5;
            Assert.Equal(0, whiteTop.MinWhiteTop);

            var color = container.Resolve<PrintColorWhBasePageViewModel>();
            color.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            color.MinColor = 300;
            Assert.Equal(300, color.MaxColor);
            color.MaxColor = 500;
            Assert.Equal(400, color.MaxColor);
            color.MinBaseWh = 90;
            color.MaxBaseWh = 20;
            Assert.Equal(90, color.MaxBaseWh);
            color.MinBaseWh = 95;
            // A Max name is raised only where its value actually changed: once for the white top
            // push, twice for color (the push to 300 and the clamp to 400) and twice for the base
            // white.
            Assert.Equal(new[] { "MaxWhiteTop", "MaxColor", "MaxColor", "MaxBaseWh", "MaxBaseWh" }, changed.Where(name => name.StartsWith("Max")));
        }

        [Fact]
        public void IntervalCaptionShowsOneStepOrTheTwoNearest()
        {
            var container = CreateContainer("/CurrentIDF", "120");
            var whiteTop = container.Resolve<PrintWhiteTopPageViewModel>();
            // With the default patch count the step is a whole number and shows alone; with 7
            // patches it is not, so the two whole percentages around it are shown.
            Assert.Equal("10:(%)", whiteTop.WhiteTopChartParameterIntervalRange);
            whiteTop.Patches = 7;
            Assert.Equal("16-17:(%)", whiteTop.WhiteTopChartParameterIntervalRange);

            var color = container.Resolve<PrintColorWhBasePageViewModel>();
            color.MaxColor = 80;
            // Color and white base steps have separate captions: lowering the max color to 80
            // gives an even 10, while 4 vertical patches give 33-34.
            Assert.Equal("10:(%)", color.ColorChartParameterIntervalRange);
            color.VerticalPatches = 4;
            Assert.Equal("33-34:(%)", color.WhiteChartParameterIntervalRange);
        }

        [Fact]
        public void DecideWhiteTopPageNeedsAWhiteTopOrAColorValue()
        {
            // The data holds neither /CurrentSurfaceWh nor /CurrentIDF, only /CurrentBaseWh, so
            // the page constructor throws.
            Assert.Throws<InvalidOperationException>(() => new DecideWhiteTopPageViewModel(new DTFilmWizardData(null, Parameters.Of("/CurrentBaseWh", "60"))));
        }
    }
}
