/*
 * Maps a boolean to one of two app resource colors, dark green for true and disabled gray for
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
    public class LimiteNavegacaoToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value falls to the green branch, the same as true.
            if (value != null)
            {
                // A non-null value that is not a bool makes this cast throw InvalidCastException.
                return (bool)value ? Application.Current.Resources["CorVerdeEscuroTituloBotao"] : Application.Current.Resources["CorCinzaDesabilitado"];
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
