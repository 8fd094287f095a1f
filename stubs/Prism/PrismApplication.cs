// Stand-in for Prism.Unity.PrismApplication, Prism.Ioc.IContainerRegistry and the GetContainer extension
// (packages Prism.Wpf and Prism.Unity, not served here): the members the wizard calls.
using System.Windows;
using System.Windows.Markup;
using Prism.Ioc;
using Unity;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
    }
}

namespace Prism.Unity
{
    public static class PrismIocExtensions
    {
        public static IUnityContainer GetContainer(this IContainerRegistry containerRegistry)
        {
            return ((UnityContainerRegistry)containerRegistry).Container;
        }
    }

    internal class UnityContainerRegistry : IContainerRegistry
    {
        public UnityContainerRegistry(IUnityContainer container)
        {
            this.Container = container;
        }

        public IUnityContainer Container { get; }
    }

    /// <summary>
    /// On startup creates the Unity container, lets the application register its types,
    /// makes the shell the main window and then calls OnInitialized.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        protected IUnityContainer Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            this.Container = new UnityContainer();
            this.RegisterTypes(new UnityContainerRegistry(this.Container));
            this.MainWindow = this.CreateShell();
            this.OnInitialized();
        }

        protected abstract Window CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual void OnInitialized()
        {
            this.MainWindow?.Show();
        }
    }
}
