/*
 * Configures the Prism application: it registers each page with its view model and the shared
 * services in the DryIoc container, choosing a mock or a real eSocial service from a stored
 * setting. Prism calls RegisterTypes before OnInitialized, so services can be resolved during
 * start-up. Start-up loads resources, sets the process-wide certificate check, starts push
 * notifications and opens the login screen inside the navigation page. A deep link whose scheme
 * starts with "esocial" and that carries a token reopens the login screen as the new root, passing
 * that token as a navigation parameter.
 */
using System;
using System.Net;
using System.Net.Security;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using eSocialEmpregador.ArmazenamentoLocal;
using eSocialEmpregador.Constantes;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Utils;
using eSocialEmpregador.ViewModels;
using eSocialEmpregador.Views;
using eSocialeEmpregador.MockServicos;
using eSocialeEmpregador.Servicos;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AspNetCore.WebUtilities;

namespace eSocial
{
    public partial class App : PrismApplication
    {

        /// <summary>
        /// Used when no platform initializer is given; it passes null, so no platform-specific
        /// registrations are added.
        /// </summary>
        public App() : this(null)
        {
            
            
            

        }

        /// <summary>
        /// Platform projects pass their initializer here so their own types join the container
        /// alongside those from RegisterTypes.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer)
        {

        }

        /// <summary>
        /// Navigates only when the URI is non-null, its scheme begins with "esocial" in any letter
        /// case, and the query holds a non-empty token; otherwise it returns without doing
        /// anything. For example, scheme "esocialempregador" with query "?token=abc" sends "abc" to
        /// TelaLogin under PARAM_DEEP_LINK_TOKEN.
        /// </summary>
        public void OnAppDeepLinkRequestReceived(Uri uri)
        {
            if (uri != null && uri.Scheme.StartsWith("esocial", StringComparison.OrdinalIgnoreCase))
            {
                if (uri.Segments != null)
                {
                    // ParseQuery splits the query string into keys and their values and decodes
                    // escaped characters.
                    var parsedQuery = QueryHelpers.ParseQuery(uri.Query);

                    var token = parsedQuery["token"];

                    if(!string.IsNullOrEmpty(token))
                    {

                        // Navigation touches the UI, so it is marshalled to the main thread in
                        // case the link arrives on another thread.
                        Device.BeginInvokeOnMainThread(async () =>
                       {

                           NavigationParameters parametros = new NavigationParameters();

                           parametros.Add(ConstantesSistema.PARAM_DEEP_LINK_TOKEN, token);

                           // The absolute URI resets the stack, making the login screen the new
                           // root.
                           await NavigationService.NavigateAsync("eSocialEmpregador:///TelaLogin", parametros);

                       });

                    }
                    

                }

            }
        }

        /// <summary>
        /// Pages are registered under their class names. IControlePushFCM comes from the
        /// platform's initializer.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // ESocialNavigationPage must stay registered because OnInitialized uses it as the
            // first segment of the start path.
            containerRegistry.RegisterForNavigation<ESocialNavigationPage, ESocialNavigationPageViewModel>();
            containerRegistry.RegisterForNavigation<MenuPage, MenuPageViewModel>();
            containerRegistry.RegisterForNavigation<TelaLogin, TelaLoginViewModel>();
            containerRegistry.RegisterForNavigation<TelaWebViewGovbr, TelaWebViewGovbrViewModel>();
            containerRegistry.RegisterForNavigation<TelaFolhaInicial, TelaFolhaInicialViewModel>();
            containerRegistry.RegisterForNavigation<TelaSelecionarFolhaDezembro, TelaSelecionarFolhaDezembroViewModel>();
            containerRegistry.RegisterForNavigation<TelaFolhaPagamento, TelaFolhaPagamentoViewModel>();
            containerRegistry.RegisterForNavigation<TelaPrincipal, TelaPrincipalViewModel>();
            containerRegistry.RegisterForNavigation<TelaEdicaoRubricas, TelaEdicaoRubricasViewModel>();
            containerRegistry.RegisterForNavigation<TelaValoresPagos, TelaValoresPagosViewModel>();
            containerRegistry.RegisterForNavigation<TelaFolhaMesesAnteriores, TelaFolhaMesesAnterioresViewModel>();
            containerRegistry.RegisterForNavigation<TelaReajustarSalario, TelaReajustarSalarioViewModel>();
            containerRegistry.RegisterForNavigation<TelaDadosContratuais, TelaDadosContratuaisViewModel>();
            containerRegistry.RegisterForNavigation<TelaFeriasInicial, TelaFeriasInicialViewModel>();
            containerRegistry.RegisterForNavigation<TelaListaTrabalhadoresFerias, TelaListaTrabalhadoresFeriasViewModel>();
            containerRegistry.RegisterForNavigation<TelaListaProgramacoesFerias, TelaListaProgramacoesFeriasViewModel>();
            containerRegistry.RegisterForNavigation<TelaProgramarFerias, TelaProgramarFeriasViewModel>();
            containerRegistry.RegisterForNavigation<TelaInformeRendimentos, TelaInformeRendimentosViewModel>();
            containerRegistry.RegisterForNavigation<TelaWebViewGenerica, TelaWebViewGenericaViewModel>();
            containerRegistry.RegisterForNavigation<VisualizarPDF, VisualizarPDFViewModel>();
            containerRegistry.RegisterForNavigation<TelaSobre, TelaSobreViewModel>();

            // Singletons give every view model the same instance for the life of the app, so state
            // held in these services is shared across screens.
            containerRegistry.RegisterSingleton<IDadosSessao, DadosSessao>();
            containerRegistry.RegisterSingleton<IDadosSettings, DadosSettings>();
            containerRegistry.RegisterSingleton<IDadosSeguros, DadosSeguros>();
            containerRegistry.RegisterSingleton<IDadosArquivos, DadosArquivos>();
            containerRegistry.RegisterSingleton<INomesRubricasReduzidos, NomesRubricasReduzidos>();
            containerRegistry.RegisterSingleton<ITelemetria, ServicoTelemetria>();
            // Registered by its concrete type, so consumers request ControleDadosMock itself
            // rather than an interface.
            containerRegistry.RegisterSingleton<ControleDadosMock>();

            // The preference is read once, at start.
            if (new DadosSettings().IsMockLigado())
                containerRegistry.RegisterSingleton<IServicosEsocial, ServicosEsocialMock>();
            else
                containerRegistry.RegisterSingleton<IServicosEsocial, ServicosEsocial>();
        }

        /// <summary>
        /// Steps run in order: resources, then the certificate check and push setup, then
        /// navigation, so the first page is built only after these are in place.
        /// </summary>
        protected override async void OnInitialized()
        {
            // Loads the shared colours, fonts and converters before any page looks them up.
            InitializeComponent();

            // Applies process-wide: only certificates with no policy errors are accepted.
            ServicePointManager.ServerCertificateValidationCallback =
            (message, cert, chain, errors) =>
            {
                // Any policy error, such as a name mismatch or an untrusted chain, makes this
                // return false and the connection fail.
                return errors == SslPolicyErrors.None;
            };

            // Turns on the Xamarin.Essentials flag that file-sharing requests need; it must be set
            // before such a share is attempted.
            ExperimentalFeatures.Enable("ShareFileRequest_Experimental");

            // Push setup failures are swallowed so the login screen still opens.
            try
            {
                Container.Resolve<eSocialEmpregador.Servicos.IControlePushFCM>().Inicializar();
            }
            catch (Exception e)
            {
                
            }           

            // The relative path places TelaLogin inside ESocialNavigationPage, so later pages are
            // pushed onto a navigation stack, unlike the absolute path used for deep links.
            await NavigationService.NavigateAsync("ESocialNavigationPage/TelaLogin");
        }

        /// <summary>
        /// Lifecycle hook left empty; start-up work happens in OnInitialized.
        /// </summary>
        protected override void OnStart()
        {
            
        }
    }
}
