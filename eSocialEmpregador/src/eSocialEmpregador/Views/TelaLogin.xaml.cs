/*
 * Xamarin.Forms page whose content comes entirely from its paired XAML markup.
 */
using Xamarin.Forms;

namespace eSocialEmpregador.Views
{
    public partial class TelaLogin : ContentPage
    {
        public TelaLogin()
        {
            // Builds the XAML layout; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
