// Stand-in for Prism.Mvvm (Prism.Forms 8): BindableBase, and ViewModelLocator's AutowireViewModel
// attached property, which gives a view its view model as BindingContext. Also Prism's XAML
// namespace http://prismlibrary.com.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Behaviors")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Commands")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Navigation.Xaml")]

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Stores the value and raises PropertyChanged; false when the value was already equal.</summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var viewModelType = GetViewModelType(bindable.GetType());
                    if ((bool?)newValue == true && viewModelType != null)
                        bindable.BindingContext = ViewModelFactory(bindable, viewModelType);
                });

        /// <summary>View type → view model type, from RegisterForNavigation&lt;TView, TViewModel&gt;.</summary>
        internal static readonly Dictionary<Type, Type> Registrations = new Dictionary<Type, Type>();

        /// <summary>Builds the view model of a view; set by PrismApplicationBase.</summary>
        internal static Func<BindableObject, Type, object> ViewModelFactory;

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        /// <summary>As registered, else by convention X.Views.Page → X.ViewModels.PageViewModel in the view's
        /// assembly; null when there is none (the view then keeps its BindingContext).</summary>
        internal static Type GetViewModelType(Type viewType)
        {
            if (Registrations.TryGetValue(viewType, out var registered))
                return registered;
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(name);
        }
    }
}
