// Stand-in for Prism.Ioc (Prism.Forms 8): IContainerRegistry / IContainerProvider and their generic
// extensions, over Microsoft.Extensions.DependencyInjection. Like Prism's DryIoc container, it builds
// concrete classes nobody registered (view models, their concrete dependencies).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Prism.Mvvm;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry Register(Type from, Type to);
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry RegisterInstance(Type type, object instance);
        /// <summary>Makes the view reachable by navigation under name; viewModel null means by convention.</summary>
        IContainerRegistry RegisterForNavigation(Type view, Type viewModel, string name);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    public static class ContainerRegistryExtensions
    {
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.Register(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry Register<T>(this IContainerRegistry registry)
            => registry.Register(typeof(T), typeof(T));

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry)
            => registry.RegisterSingleton(typeof(T), typeof(T));

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance)
            => registry.RegisterInstance(typeof(T), instance);

        /// <summary>The navigation name is the view's type name unless given.</summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null)
            => registry.RegisterForNavigation(typeof(TView), null, name ?? typeof(TView).Name);

        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null)
            => registry.RegisterForNavigation(typeof(TView), typeof(TViewModel), name ?? typeof(TView).Name);
    }

    public static class ContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
    }

    /// <summary>Collects registrations, then (Build) hands them to a Microsoft.Extensions.DependencyInjection provider.</summary>
    internal sealed class Container : IContainerRegistry, IContainerProvider
    {
        readonly ServiceCollection _services = new ServiceCollection();
        readonly List<Type> _toScan = new List<Type>();
        IServiceProvider _provider;

        /// <summary>Navigation name → view type.</summary>
        internal readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>();

        internal IServiceCollection Services => _services;

        /// <summary>
        /// Registrations count only when they are made before Build, because the provider built
        /// there never sees later ones; Prism's DryIoc container accepts registrations at any time.
        /// </summary>
        public IContainerRegistry Register(Type from, Type to) { _services.AddTransient(from, to); return this; }

        public IContainerRegistry RegisterSingleton(Type from, Type to) { _services.AddSingleton(from, to); return this; }

        public IContainerRegistry RegisterInstance(Type type, object instance) { _services.AddSingleton(type, instance); return this; }

        public IContainerRegistry RegisterForNavigation(Type view, Type viewModel, string name)
        {
            Pages[name] = view;
            if (viewModel != null)
                ViewModelLocator.Registrations[view] = viewModel;
            _toScan.Add(view);
            _toScan.Add(ViewModelLocator.GetViewModelType(view) ?? view);
            return this;
        }

        internal void Build()
        {
            // Concrete classes that some constructor asks for but nobody registered are built anew each time.
            var known = new HashSet<Type>(_services.Select(d => d.ServiceType));
            var pending = new Stack<Type>(_services.Select(d => d.ImplementationType).Where(t => t != null).Concat(_toScan));
            while (pending.Count > 0)
                foreach (var ctor in pending.Pop().GetTypeInfo().DeclaredConstructors.Where(c => c.IsPublic && !c.IsStatic))
                    foreach (var type in ctor.GetParameters().Select(p => p.ParameterType))
                        if (type.IsClass && !type.IsAbstract && type != typeof(string) && !type.IsArray && !type.ContainsGenericParameters
                            && !typeof(Delegate).IsAssignableFrom(type) && known.Add(type))
                        {
                            _services.AddTransient(type);
                            pending.Push(type);
                        }
            _provider = _services.BuildServiceProvider();
        }

        public object Resolve(Type type)
        {
            if (type.IsInterface || type.IsAbstract)
                return _provider.GetRequiredService(type);
            return _provider.GetService(type) ?? ActivatorUtilities.CreateInstance(_provider, type);
        }
    }
}
