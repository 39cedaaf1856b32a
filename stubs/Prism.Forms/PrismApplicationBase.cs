// Stand-in for Prism.PrismApplicationBase and Prism.IPlatformInitializer (Prism.Forms 8): the
// Xamarin.Forms Application that builds the container, registers Prism's own services, lets the
// platform and the app register theirs, and then calls OnInitialized.
using System;
using Microsoft.Extensions.DependencyInjection;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        /// <summary>The page whose view model is being built, so that INavigationService resolves to that page's service.</summary>
        [ThreadStatic]
        static Page _wiringPage;

        protected PrismApplicationBase() : this(null)
        {
        }

        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            PlatformInitializer = platformInitializer;
            ContainerImpl = new Container();
            var services = ContainerImpl.Services;
            services.AddSingleton<IContainerProvider>(ContainerImpl);
            services.AddSingleton<Application>(this);
            services.AddSingleton(typeof(PrismApplicationBase), this);
            services.AddSingleton(GetType(), this);
            services.AddSingleton<IPageDialogService, PageDialogService>();
            services.AddTransient<INavigationService>(_ => new PageNavigationService(this, _wiringPage));

            platformInitializer?.RegisterTypes(ContainerImpl);
            RegisterTypes(ContainerImpl);
            ContainerImpl.Build();

            ViewModelLocator.ViewModelFactory = (view, viewModelType) =>
            {
                var saved = _wiringPage;
                _wiringPage = view as Page;
                try
                {
                    return ContainerImpl.Resolve(viewModelType);
                }
                finally
                {
                    _wiringPage = saved;
                }
            };
            NavigationService = new PageNavigationService(this, null);
            OnInitialized();
        }

        public new static PrismApplicationBase Current => (PrismApplicationBase)Application.Current;

        internal Container ContainerImpl { get; }

        public IContainerProvider Container => ContainerImpl;

        protected IPlatformInitializer PlatformInitializer { get; }

        /// <summary>The application's navigation service: it belongs to no page, so it navigates from the root.</summary>
        protected INavigationService NavigationService { get; set; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
