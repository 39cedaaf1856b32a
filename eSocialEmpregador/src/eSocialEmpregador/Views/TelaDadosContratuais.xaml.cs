/*
 * Xamarin.Forms page whose layout lives in its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelaDadosContratuais : ContentPage
    {
        public TelaDadosContratuais()
        {
            // Builds the XAML-declared controls; they must exist before any later access.
            InitializeComponent();
        }
    }
}
