/*
 * Code-behind for a Xamarin.Forms page; its constructor only builds the layout declared in XAML.
 */
using Xamarin.Forms;
using Prism.Navigation;
using eSocialEmpregador.ViewModels;

namespace eSocialEmpregador.Views
{
    public partial class TelaListaTrabalhadoresFerias : ContentPage
    {
        public TelaListaTrabalhadoresFerias()
        {
            // Named XAML elements stay unset until this call creates them.
            InitializeComponent();
        }
    }
}
