/*
 * Code-behind for a XAML content view; its constructor only loads the compiled layout and adds no
 * behaviour.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityIndicatorView : ContentView
    {
        public ActivityIndicatorView()
        {
            InitializeComponent();
        }

        #region Metodos
        #endregion
    }
}
