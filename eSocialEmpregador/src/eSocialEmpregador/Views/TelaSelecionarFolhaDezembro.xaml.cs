/*
 * Xamarin.Forms page whose layout comes from its XAML, compiled at build time, with no added
 * logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelaSelecionarFolhaDezembro : ContentPage
    {
        public TelaSelecionarFolhaDezembro()
        {
            // Builds the XAML-declared controls; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
