/*
 * Code-behind for a Xamarin.Forms page whose content comes from XAML compiled at build time.
 */
using eSocialEmpregador.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelaFolhaMesesAnteriores : ContentPage
    {
        public TelaFolhaMesesAnteriores()
        {
            // Builds the controls declared in XAML; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
