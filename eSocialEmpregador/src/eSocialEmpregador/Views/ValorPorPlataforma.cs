using Xamarin.Forms;

namespace eSocialEmpregador.Views
{
    /// <summary>
    /// Resources defined per platform are stored as OnPlatform&lt;T&gt;, which the template
    /// classes' casts reject; its implicit conversion picks the value for the running platform.
    /// </summary>
    internal static class ValorPorPlataforma
    {
        internal static object Valor(object valor)
        {
            if (valor is OnPlatform<Color> cor)
                return (Color)cor;
            if (valor is OnPlatform<double> numero)
                return (double)numero;
            if (valor is OnPlatform<string> texto)
                return (string)texto;
            return valor;
        }
    }
}
