/*
 * A plain Entry subclass whose type alone sets it apart.
 */
using Xamarin.Forms;

namespace eSocialEmpregador.CustomRenderers
{
    public class RoundEntry : Entry
    {
        public RoundEntry()
        {
        }
    }
}
