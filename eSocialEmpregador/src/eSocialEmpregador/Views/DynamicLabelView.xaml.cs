/*
 * Shows one bold, start-aligned Label whose text, size and color come from three bindable
 * properties. The Label is built in code and replaces Content each time Texto changes. Cor and
 * TamanhoFonte are only read at that moment, so set them before Texto, or set Texto again, for
 * them to show. Cor is used as a resource key, not a color value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicLabelView : ContentView
    {
        public DynamicLabelView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stored under CorTextoProperty, which is registered with the name "Cor".
        /// </summary>
        public string Cor
        {
            get { return (string)GetValue(CorTextoProperty); }
            set { SetValue(CorTextoProperty, value); }
        }

        public string Texto
        {
            get { return (string)GetValue(TextoProperty); }
            set { SetValue(TextoProperty, value); }
        }

        public double TamanhoFonte
        {
            get { return (double)GetValue(TamanhoFonteProperty); }
            set { SetValue(TamanhoFonteProperty, value); }
        }
        /// <summary>
        /// Has no change callback, so a new key takes effect only when the Label is next rebuilt.
        /// </summary>
        public static readonly BindableProperty CorTextoProperty = BindableProperty.Create(
                             propertyName: "Cor",
                             returnType: typeof(string),
                             declaringType: typeof(DynamicLabelView),
                             defaultValue: default(string),
                             defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty TextoProperty = BindableProperty.Create(
                             propertyName: "Texto",
                             returnType: typeof(string),
                             declaringType: typeof(DynamicLabelView),
                             defaultValue: default(string),
                             propertyChanged: OnTextPropertyChanged,
                             defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Defaults to the standard Label font size, so an unset size matches a plain Label.
        /// </summary>
        public static readonly BindableProperty TamanhoFonteProperty = BindableProperty.Create(
                             propertyName: "TamanhoFonte",
                             returnType: typeof(double),
                             declaringType: typeof(DynamicLabelView),
                             defaultValue: Label.FontSizeProperty.DefaultValue, 
                             defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Creates a fresh Label from the current Texto, TamanhoFonte and Cor. It makes that Label
        /// the whole Content, replacing the previous one.
        /// </summary>
        static void OnTextPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as DynamicLabelView;
            if (control != null)
            {
                
                var label = new Label
                {
                    Text = control.Texto,
                    FontSize = control.TamanhoFonte,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                // Dynamic resource link, so the color updates if the resource behind the key is
                // replaced later.
                label.SetDynamicResource(Label.TextColorProperty, control.Cor);
                control.Content = label;
            }
        }
    }
}
