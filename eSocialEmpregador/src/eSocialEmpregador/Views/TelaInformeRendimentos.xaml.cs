/*
 * Xamarin.Forms page with no logic beyond loading its XAML layout.
 */
using Xamarin.Forms;

namespace eSocialEmpregador.Views
{
    public partial class TelaInformeRendimentos : ContentPage
    {
        public TelaInformeRendimentos()
        {
            // Creates the XAML-declared controls; these are unset until this runs.
            InitializeComponent();
        }
    }
}
