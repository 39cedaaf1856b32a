/*
 * A Button with an extra bindable FormattedText property holding a FormattedString, null by
 * default; the class only stores the value and leaves drawing it to whatever reads the property.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace eSocialEmpregador.CustomRenderers
{
    public class FormattedButton : Button
    {
        public FormattedString FormattedText
        {
            get { return (FormattedString)GetValue(FormattedTextProperty); }
            set { SetValue(FormattedTextProperty, value); }
        }
        public static readonly BindableProperty FormattedTextProperty = BindableProperty.Create(nameof(FormattedText),
                                                                                          typeof(FormattedString), typeof(FormattedButton),
                                                                                          defaultValue: default(FormattedString));
    }
}
