/*
 * Bindable view model with no state or behaviour, only an empty constructor.
 */
using Prism.Mvvm;

namespace eSocialEmpregador.ViewModels
{
    public class ESocialNavigationPageViewModel : BindableBase
    {
        public ESocialNavigationPageViewModel()
        {

        }
    }
}
