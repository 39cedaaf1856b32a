/*
 * Xamarin.Forms page with no behavior beyond loading its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    public partial class TelaValoresPagos : ContentPage
    {

        public TelaValoresPagos()
        {
            InitializeComponent();
        }
    }
}
