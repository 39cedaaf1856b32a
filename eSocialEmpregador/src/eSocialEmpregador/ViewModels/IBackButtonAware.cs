/*
 * Back-button handler for view models, returning a bool to its caller.
 */
namespace eSocialEmpregador.ViewModels
{
    public interface IBackButtonAware
    {
        bool OnBackButtonPressed();
    }
}
