/*
 * Generic page that, once off screen, removes any string message subscription it holds under
 * "MSG_CENTER_URL_WEBVIEW".
 */
using Xamarin.Forms;

namespace eSocialEmpregador.Views
{
    public partial class TelaWebViewGenerica : ContentPage
    {
        public TelaWebViewGenerica()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            // After this, MessagingCenter no longer delivers that message to this page.
            MessagingCenter.Unsubscribe<string>(this, "MSG_CENTER_URL_WEBVIEW");
        }
    }
}
