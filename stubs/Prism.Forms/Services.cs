// Stand-in for Prism.Services.IPageDialogService (Prism.Forms 8): alerts shown on the page the user
// currently sees, through Xamarin.Forms' Page.DisplayAlert.
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Services
{
    /// <summary>
    /// Only the two alert overloads exist here; Prism's interface also declares action-sheet
    /// methods.
    /// </summary>
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
            => PageNavigationService.CurrentPage(Application.Current).DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
            => PageNavigationService.CurrentPage(Application.Current).DisplayAlert(title, message, acceptButton, cancelButton);
    }
}
