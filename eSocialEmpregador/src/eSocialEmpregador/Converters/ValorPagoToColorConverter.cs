/*
 * Maps a boolean to a color, giving the dark green app resource for true or null and white for
 * false; converting back always yields null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Prism;

namespace eSocialEmpregador.Converters
{
    [Preserve(AllMembers = true)]
    public class ValorPagoToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // White is a fixed Color value, while green is looked up in the application
                // resources.
                return (bool)value ? Application.Current.Resources["CorVerdeEscuroTituloBotao"] : Color.White;
            }
            else
                return Application.Current.Resources["CorVerdeEscuroTituloBotao"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
