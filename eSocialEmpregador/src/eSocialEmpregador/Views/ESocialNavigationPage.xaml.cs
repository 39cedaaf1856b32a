/*
 * NavigationPage subclass whose only code loads its XAML-defined appearance in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESocialNavigationPage : NavigationPage
    {
        public ESocialNavigationPage()
        {
            InitializeComponent();
        }
    }
}
