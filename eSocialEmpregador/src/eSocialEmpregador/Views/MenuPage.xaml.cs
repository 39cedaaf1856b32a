/*
 * Menu flyout page that hands the back button to the top detail page's view model and sends the
 * user home when that view model declines.
 */
using System.Linq;
using eSocialEmpregador.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : MasterDetailPage, IMasterDetailPageOptions, IFlyoutPageOptions
    {
        private MenuPageViewModel _vm;

        public MenuPage()
        {
            InitializeComponent();
            _vm = (MenuPageViewModel) BindingContext;
        }
        /// <summary>
        /// Tells Prism to close the flyout after each navigation.
        /// </summary>
        public bool IsPresentedAfterNavigation => false;

        protected override bool OnBackButtonPressed()
        {
            var navigationStack = Detail.Navigation.NavigationStack;
            var currentPage = navigationStack.Last();
        
            if (currentPage.BindingContext is IBackButtonAware vm)
            {
                var result = vm.OnBackButtonPressed();

                // A false answer sends the app home and returns true, consuming the press; true
                // returns false, so the platform's default back handling runs.
                if (!result)
                    _vm.NavigateHome();
                
                return !result;
            }
            
            return base.OnBackButtonPressed();
        }
    }
}
