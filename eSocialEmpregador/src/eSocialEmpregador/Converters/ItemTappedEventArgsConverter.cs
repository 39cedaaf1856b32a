/*
 * Turns a list's ItemTappedEventArgs into the tapped item itself, so a binding receives the item
 * rather than the event arguments; only this direction is supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace eSocialEmpregador.Converters
{
    [Preserve(AllMembers = true)]
    public class ItemTappedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var eventArgs = value as ItemTappedEventArgs;
            // Any other input, null included, throws ArgumentException rather than passing
            // through.
            if (eventArgs == null)
            {
                throw new ArgumentException("Valor nao é do tipo ItemTappedEventArgs", nameof(value));
            }

            return eventArgs.Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
