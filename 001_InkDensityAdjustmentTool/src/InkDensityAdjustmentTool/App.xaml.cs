/*
 * Starts a Prism/Unity WPF application whose window is chosen from a setting file and the command
 * line. The constructor parses the command-line arguments before anything else runs, so OnStartup,
 * CreateDTFilm and CreateLFP can read them. OnStartup sets the cultures, then the base startup
 * calls RegisterTypes, then CreateShell, then OnInitialized, which shows the window modally.
 * CreateShell picks the LFP or DT film path, and each path uses /CurrentBaseWh, /CurrentSurfaceWh
 * and /CurrentIDF to choose between a chart selection window and a two-page wizard. The wizard
 * setup depends on the singleton registrations made in RegisterTypes.
 */
using CommonServiceLocator;
using InkDensityAdjustmentTool.BusinessLayer;
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using InkDensityAdjustmentTool.DataLayer;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels;
using InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm;
using InkDensityAdjustmentTool.PresentationLayer.Views;
using InkDensityAdjustmentTool.PresentationLayer.Views.DTFilm;
using InkDensityAdjustmentTool.Properties;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using Unity;
using Unity.RegistrationByConvention;
using Unity.ServiceLocation;
using LFP = InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP;
using LFPViews = InkDensityAdjustmentTool.PresentationLayer.Views.LFP;

namespace InkDensityAdjustmentTool
{
    /// <summary>
    /// Application class.
    /// </summary>
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Gets the current <see cref="App"/> instance - this application object.
        /// </summary>
        public new static App Current
        {
            // The `as` cast gives null when Application.Current is not an App.
            get { return Application.Current as App; }
        }

        /// <summary>
        /// Gets or sets command line parameter manager.
        /// </summary>
        private ICommandLineParameters CommandLineParameters { get; set; }

        /// <summary>
        /// Gets or sets Adapter class of Unity IoC container for Common Service Locator.
        /// </summary>
        private UnityServiceLocator UnityLocator { get; set; }

        /// <summary>
        /// Directory where executable file exists
        /// </summary>
        public string ExeDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Format of UI culture.
        /// </summary>
        public CultureInfo UIFormatCulture { get; private set; } = CultureInfo.CurrentCulture;

        /// <summary>
        /// Initializes a new instance of the App class. 
        /// </summary>
        public App()
        {
            // Read command parameters.
            CommandLineParameters commandLineParameters = new();
            // GetCommandLineArgs returns the executable path as its first element, and the whole
            // array is passed on.
            commandLineParameters.Initialize(Environment.GetCommandLineArgs());
            this.CommandLineParameters = commandLineParameters;
        }

        /// <summary>
        /// Invokes when the attributes of framework is loaded.
        /// </summary>
        /// <param name="e"> Startup event arguments.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Set a current UI culture
            var locale = this.CommandLineParameters.GetValue("/Locale", 0);
            // An empty or whitespace /Locale keeps the operating system's UI culture.
            // CreateSpecificCulture turns a neutral name into a specific one, for example "fr"
            // into "fr-FR", and throws on an unknown name.
            if (!string.IsNullOrWhiteSpace(locale))
            {
                // Only the UI culture of this thread changes here, which affects resource lookup.
                // Number and date formatting still follow CurrentCulture.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(locale);
            }

            // キャッシュ
            this.UIFormatCulture = new CultureInfo(CultureInfo.CurrentUICulture.IetfLanguageTag);

            // CurrentCultureの現在の数値書式を、InvariantCultureとあわせる
            var culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            // The culture is cloned because the current culture can be read-only. Only number
            // symbols are copied from the invariant culture, so in de-DE 1.5 formats as "1.5"
            // instead of "1,5". Date, currency and percent formats keep the user's settings.
            culture.NumberFormat.NaNSymbol = CultureInfo.InvariantCulture.NumberFormat.NaNSymbol;
            culture.NumberFormat.NativeDigits = CultureInfo.InvariantCulture.NumberFormat.NativeDigits;
            culture.NumberFormat.NegativeInfinitySymbol = CultureInfo.InvariantCulture.NumberFormat.NegativeInfinitySymbol;
            culture.NumberFormat.NegativeSign = CultureInfo.InvariantCulture.NumberFormat.NegativeSign;
            culture.NumberFormat.NumberDecimalSeparator = CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;
            culture.NumberFormat.NumberGroupSeparator = CultureInfo.InvariantCulture.NumberFormat.NumberGroupSeparator;
            culture.NumberFormat.NumberNegativePattern = CultureInfo.InvariantCulture.NumberFormat.NumberNegativePattern;
            culture.NumberFormat.PositiveInfinitySymbol = CultureInfo.InvariantCulture.NumberFormat.PositiveInfinitySymbol;
            culture.NumberFormat.PositiveSign = CultureInfo.InvariantCulture.NumberFormat.PositiveSign;
            // Setting DefaultThreadCurrentCulture as well makes threads started later use the same
            // number format.
            CultureInfo.CurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;

            // WPF bindings format values with the element's Language, not CurrentCulture, so this
            // sets the default language of every FrameworkElement to the current culture's tag.
            // OverrideMetadata may only be called once for a type per process. It must run before
            // the shell's elements are created.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            // The base startup creates the container and the shell, so the culture settings above
            // must already be in place.
            base.OnStartup(e);
        }

        /// <summary>
        /// Returns Window of PrismApplication.
        /// </summary>
        /// <returns> Window.</returns>
        protected override Window CreateShell()
        {
            // A new agent is created directly rather than resolved from the container. Any value
            // other than exactly "LFP", including null, selects the DT film path.
            ISettingFileServiceAgent settingFileService = new SettingFileServiceAgent();
            string type = settingFileService.LoadPrintType();
            if (type == "LFP")
            {
                // LFP
                return this.CreateLFP();
            }
            else
            {
                // Film
                return this.CreateDTFilm();
            }
        }

        /// <summary>
        /// Registers types at initialization of this instance.
        /// </summary>
        /// <param name="containerRegistry"> Instance of IContainerRegistry.</param>
        protected override void RegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry)
        {
            // The raw Unity container is needed for the convention-based RegisterTypes calls
            // below.
            IUnityContainer unityContainer = containerRegistry.GetContainer();

            // Registers ICommandLineParameters, which has CommandLineParameters as a value.
            unityContainer.RegisterInstance<ICommandLineParameters>(this.CommandLineParameters);

            // Registers types with using the following policy.
            unityContainer.RegisterType<ICUIToolServiceAgent, CUIToolServiceAgent>(TypeLifetime.Transient);
            // ContainerControlled gives one shared instance per container, while Transient creates
            // a new object on every resolve.
            unityContainer.RegisterType<ISendToPrinterServiceAgent, SendToPrinterServiceAgent>(TypeLifetime.ContainerControlled);
            unityContainer.RegisterType<ISettingFileServiceAgent, SettingFileServiceAgent>(TypeLifetime.ContainerControlled);

            // IPrintJob maps only to DTFilmJob. LFPJob is registered as its concrete class and
            // must be resolved by that type.
            unityContainer.RegisterType<IPrintJob, DTFilmJob>(TypeLifetime.Transient);
            unityContainer.RegisterType<LFPJob>(TypeLifetime.Transient);

            // Register VewModels and data
            var types = AllClasses.FromLoadedAssemblies(false, false, false, true);

            // Every scanned class whose name ends in "ViewModel" becomes a singleton under its own
            // type, with no interface mapping. The page view models configured in CreateDTFilm and
            // CreateLFP are therefore the same instances that later resolves of those types
            // return. Same-named classes in the LFP and DT film namespaces are distinct types with
            // separate registrations.
            unityContainer.RegisterTypes(
                types.Where(t => t.Name.EndsWith("ViewModel")),
                WithMappings.None,
                getLifetimeManager: WithLifetime.ContainerControlled);
            // Wizard data classes are singletons too, so the Configuration set when the shell is
            // created is shared with every consumer that resolves the data.
            unityContainer.RegisterTypes(
                types.Where(t => t.Name.EndsWith("WizardData")),
                WithMappings.None,
                getLifetimeManager: WithLifetime.ContainerControlled);

            // for CommonServiceLocator
            this.UnityLocator = new UnityServiceLocator(unityContainer);
            // The provider returns the Unity adapter, so static ServiceLocator lookups resolve
            // from the same container and the same singletons.
            ServiceLocator.SetLocatorProvider(() => this.UnityLocator);
        }

        /// <summary>
        /// Starts the showing of the main window.
        /// </summary>
        protected override void OnInitialized()
        {
            // MainWindow holds the window returned by CreateShell. ShowDialog blocks until that
            // window closes.
            Current.MainWindow?.ShowDialog();
        }

        /// <summary>
        /// Returns the service locator of this application.
        /// </summary>
        /// <returns> Service locator.</returns>
        private IServiceLocator GetServiceLocator()
        {
            return this.UnityLocator;
        }

        /// <summary>
        /// Sets the owner of the specified window handle.
        /// </summary>
        /// <param name="window"> Owner window.</param>
        /// <returns> Successed or not.</returns>
        private bool SetParentWindow(Window window)
        {
            // The value must be a decimal 64-bit integer. Text that fails to parse or overflows is
            // swallowed and leaves the handle at zero, so the window opens without an owner.
            string parentWindowHandleStr = this.CommandLineParameters.GetValue("/ParentWindowHandle", 0);
            IntPtr parentHWindow = IntPtr.Zero;
            if (!string.IsNullOrEmpty(parentWindowHandleStr))
            {
                try
                {
                    parentHWindow = new IntPtr(long.Parse(parentWindowHandleStr, CultureInfo.InvariantCulture));
                }
                catch (Exception) { }
            }

            // WindowInteropHelper can set a native owner before the window has its own handle.
            // Ownership keeps this window above the calling process's window.
            WindowInteropHelper interopHelper = new WindowInteropHelper(window);
            if (parentHWindow != IntPtr.Zero)
            {
                interopHelper.Owner = parentHWindow;
            }

            // The method returns false when no usable handle was given. The callers in this class
            // ignore the result.
            return parentHWindow != IntPtr.Zero;
        }

        /// <summary>
        /// 窓と、その子となる View と ViewModel を作成して返します。
        /// </summary>
        /// <returns>作成した窓</returns>
        private Window CreateDTFilm()
        {
            // 現状値のファイルがあるならばダイアログを表示してファイルを作成する
            if (!string.IsNullOrEmpty(this.CommandLineParameters.GetValue("/CurrentBaseWh", 0)))
            {
                // /CurrentBaseWh takes precedence over the other parameters. This window is
                // returned without any wizard or view model setup.
                var window = new SelectChartWindow();
                this.SetParentWindow(window);
                return window;
            }

            var wizardWindow = new WizardWindow();
            this.SetParentWindow(wizardWindow);

            // 作成するページを決定する
            var windowViewModel = this.Container.Resolve<WizardWindowViewModel>();
            var wizardData = this.Container.Resolve<DTFilmWizardData>();
            var pageInfoList = new List<WizardPageInfo>();
            // /CurrentSurfaceWh is checked before /CurrentIDF, so the white-top wizard wins when
            // both are given.
            if (!string.IsNullOrEmpty(this.CommandLineParameters.GetValue("/CurrentSurfaceWh", 0)))
            {
                // Page view models are resolved and configured before InitializeWizard runs. The
                // SetStep arguments follow the order of the two entries added to pageInfoList, so
                // adding or reordering a page means updating both.
                var page1 = this.Container.Resolve<PrintWhiteTopPageViewModel>();
                var page2 = this.Container.Resolve<DecideWhiteTopPageViewModel>();
                // The page list holds view model types, not instances. The singleton registration
                // makes those types map back to the instances configured here.
                pageInfoList.Add(new WizardPageInfo(typeof(PrintWhiteTopPageViewModel), ""));
                pageInfoList.Add(new WizardPageInfo(typeof(DecideWhiteTopPageViewModel), ""));
                page1.SetStep(1, 2);
                page2.SetStep(2, 2);
                windowViewModel.InitializeWizard(pageInfoList);
                wizardData.Configuration = DTFilmWizardConfiguration.WhiteTop;
                return wizardWindow;
            }
            else if (!string.IsNullOrEmpty(this.CommandLineParameters.GetValue("/CurrentIDF", 0)))
            {
                var page1 = this.Container.Resolve<PrintColorWhBasePageViewModel>();
                var page2 = this.Container.Resolve<DecideColorWhBasePageViewModel>();
                pageInfoList.Add(new WizardPageInfo(typeof(PrintColorWhBasePageViewModel), ""));
                pageInfoList.Add(new WizardPageInfo(typeof(DecideColorWhBasePageViewModel), ""));
                page1.SetStep(1, 2);
                page2.SetStep(2, 2);
                windowViewModel.InitializeWizard(pageInfoList);
                wizardData.Configuration = DTFilmWizardConfiguration.Color;
                return wizardWindow;
            }
            else
            {
                // With none of the three parameters, the exit code reports a command-line format
                // error to the calling process. The new Window only satisfies the return type.
                Environment.ExitCode = Constants.CommandLineFormatError;
                Shutdown();

                return new Window();
            }
        }

        /// <summary>
        /// Builds the LFP window the same way CreateDTFilm does, with the same parameter
        /// precedence, using the LFP views, view models, wizard data and configuration values. The
        /// WizardWindow class is shared with the DT film path.
        /// </summary>
        private Window CreateLFP()
        {
            // 現状値のファイルがあるならばダイアログを表示してファイルを作成する
            if (!string.IsNullOrEmpty(this.CommandLineParameters.GetValue("/CurrentBaseWh", 0)))
            {
                var window = new LFPViews.SelectChartWindow();
                this.SetParentWindow(window);
                return window;
            }

            var wizardWindow = new WizardWindow();
            this.SetParentWindow(wizardWindow);

            // 作成するページを決定する
            var windowViewModel = this.Container.Resolve<WizardWindowViewModel>();
            var wizardData = this.Container.Resolve<LFP.LFPWizardData>();
            var pageInfoList = new List<WizardPageInfo>();
            // As in the DT film path, /CurrentSurfaceWh wins over /CurrentIDF. The white-top
            // wizard here pairs PrintWhiteTopPageViewModel with DecideWhiteBasePageViewModel.
            if (!string.IsNullOrEmpty(this.CommandLineParameters.GetValue("/CurrentSurfaceWh", 0)))
            {
                var page1 = this.Container.Resolve<LFP.PrintWhiteTopPageViewModel>();
                var page2 = this.Container.Resolve<LFP.DecideWhiteBasePageViewModel>();
                pageInfoList.Add(new WizardPageInfo(typeof(LFP.PrintWhiteTopPageViewModel), ""));
                pageInfoList.Add(new WizardPageInfo(typeof(LFP.DecideWhiteBasePageViewModel), ""));
                page1.SetStep(1, 2);
                page2.SetStep(2, 2);
                windowViewModel.InitializeWizard(pageInfoList);
                wizardData.Configuration = LFP.LFPWizardConfiguration.WhiteTop;
                return wizardWindow;
            }
            else if (!string.IsNullOrEmpty(this.CommandLineParameters.GetValue("/CurrentIDF", 0)))
            {
                var page1 = this.Container.Resolve<LFP.PrintColorWhBasePageViewModel>();
                var page2 = this.Container.Resolve<LFP.DecideColorWhBasePageViewModel>();
                pageInfoList.Add(new WizardPageInfo(typeof(LFP.PrintColorWhBasePageViewModel), ""));
                pageInfoList.Add(new WizardPageInfo(typeof(LFP.DecideColorWhBasePageViewModel), ""));
                page1.SetStep(1, 2);
                page2.SetStep(2, 2);
                windowViewModel.InitializeWizard(pageInfoList);
                wizardData.Configuration = LFP.LFPWizardConfiguration.Color;
                return wizardWindow;
            }
            else
            {
                // This failure path matches the DT film one: it sets the exit code, shuts down and
                // returns an unused window.
                Environment.ExitCode = Constants.CommandLineFormatError;
                Shutdown();

                return new Window();
            }

        }
    }
}
