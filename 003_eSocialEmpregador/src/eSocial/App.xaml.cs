using System;
using System.Net;
using System.Net.Security;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using eSocialEmpregador.ViewModels;
using eSocialEmpregador.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AspNetCore.WebUtilities;

namespace eSocial
{
    public partial class App : PrismApplication
    {

        public App() : this(null)
        {
            
            
            

        }

        public App(IPlatformInitializer initializer) : base(initializer)
        {

        }

        public void OnAppDeepLinkRequestReceived(Uri uri)
        {
            if (uri != null && uri.Scheme.StartsWith("esocial", StringComparison.OrdinalIgnoreCase))
            {
                if (uri.Segments != null)
                {
                    var parsedQuery = QueryHelpers.ParseQuery(uri.Query);

                    var token = parsedQuery["token"];

                    if(!string.IsNullOrEmpty(token))
                    {

                        // Navigation touches the UI, so it is marshalled to the main thread in
                        // case the link arrives on another thread.
                        Device.BeginInvokeOnMainThread(async () =>
                       {

                           NavigationParameters parametros = new NavigationParameters();

                           parametros.Add("DeepLinkToken", token);

                           // The absolute URI resets the stack, making the login screen the new
                           // root.
                           await NavigationService.NavigateAsync("eSocialEmpregador:///TelaLogin", parametros);

                       });

                    }
                    

                }

            }
        }

        protected override async void OnInitialized()
        {
            // Loads the shared colours, fonts and converters before any page looks them up.
            InitializeComponent();

            // Applies process-wide: only certificates with no policy errors are accepted.
            ServicePointManager.ServerCertificateValidationCallback =
            (message, cert, chain, errors) =>
            {
                return errors == SslPolicyErrors.None;
            };

            ExperimentalFeatures.Enable("ShareFileRequest_Experimental");

            // Push setup failures are swallowed so the login screen still opens.
            try
            {
                Container.Resolve<eSocialEmpregador.Servicos.IControlePushFCM>().Inicializar();
            }
            catch (Exception e)
            {
                
            }           

            await NavigationService.NavigateAsync("ESocialNavigationPage/TelaLogin");
        }

        protected override void OnStart()
        {
            
        }
    }
}
