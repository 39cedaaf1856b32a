/*
 * Xamarin.Forms page code-behind; its constructor only builds the XAML-declared layout via
 * InitializeComponent.
 */
using Prism.Navigation;
using Xamarin.Forms;

namespace eSocialEmpregador.Views
{
    public partial class TelaSobre : ContentPage
    {
        public TelaSobre()
        {
            InitializeComponent();
        }
    }
}
