using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelaFolhaInicial : ContentPage
    {
        public TelaFolhaInicial()
        {
            // Only shows the busy indicator while the view model loads and navigates onwards.
            InitializeComponent();
        }
    }
}
