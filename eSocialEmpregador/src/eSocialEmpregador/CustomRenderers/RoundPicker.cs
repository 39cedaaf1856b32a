/*
 * A plain Picker subclass whose type alone sets it apart.
 */
using Xamarin.Forms;

namespace eSocialEmpregador.CustomRenderers
{
    public class RoundPicker : Picker
    {
        public RoundPicker()
        {
        }
    }
}
