/*
 * Loads an authenticated portal page, chosen by an EnumWebView alias, into a WebView and reacts to
 * the URLs that page reports. OnNavigatedTo decides whether a fresh load is needed. For a fresh
 * load it clears cookies, shows a loading placeholder and starts ExibirTelaWebViewAsync, which
 * asks the service for a tokenized login URL and puts it in Url. Each reported URL goes to
 * TrataRedirecionamentoUrlWebviewAsync. That method either downloads a vacation receipt, a
 * termination term or a termination DAE, or ends the session and returns to the login screen. A
 * downloaded PDF is saved locally, its path is put in the session, and the VisualizarPDF page
 * opens it.
 */
using ESocial.Web.Servicos.Entidades.Ferias;
using eSocialEmpregador.DadosLocais;
using eSocialeEmpregador.Enums;
using eSocialeEmpregador.Servicos;
using eSocialEmpregador.Dependencias;
using eSocialEmpregador.Helpers;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
    /// <summary>
    /// Shows an authenticated portal page chosen by an EnumWebView alias, and turns the page's
    /// print links into local PDFs.
    /// </summary>
    public class TelaWebViewGenericaViewModel : ESocialBaseViewModel, INavigatedAware, IBackButtonAware
    {
        #region [ ATRIBUTOS ]
        protected IDadosSeguros _dadosSeguros;
        /// <summary>
        /// Alias of the page last loaded, compared with each incoming alias to decide on a reload.
        /// It starts at the enum's default value, so a first alias equal to that default still
        /// loads only because primeiroAcesso starts true.
        /// </summary>
        private EnumWebView aliasUrl;
        /// <summary>
        /// True means the next OnNavigatedTo must reload the page. The constructor sets it, and so
        /// does a new alias or an entry from the menu. Every OnNavigatedTo clears it at its end.
        /// </summary>
        private bool primeiroAcesso;
        /// <summary>
        /// Holds the task of the last page load. ExibirTelaWebViewAsync handles its own errors in a
        /// try/catch, so the task is only kept here and not awaited in this class.
        /// </summary>
        Task initialization;
        private WebViewSource _url;
        #endregion

        #region [ PROPRIEDADES ]
        public Task Initialization
        {
            get { return initialization; }
            set
            {
                initialization = value;
            }
        }
        /// <summary>
        /// Source bound to the WebView; changing it makes the view show a different page.
        /// </summary>
        public WebViewSource Url
        {
            get => _url;
            set
            {
                // Only a different object passes this check. Every assignment in this class builds
                // a new source object, so each one raises the change.
                if (value == _url)
                    return;

                // SetProperty stores the value and raises PropertyChanged, which is what makes the
                // bound WebView switch to the placeholder or to the tokenized URL.
                SetProperty(ref _url, value);
            }
        }
        #endregion

        #region [ CONSTRUTOR ]
        public TelaWebViewGenericaViewModel(INavigationService navigationService,
                                            IPageDialogService pageDialogService,
                                            IDadosSettings dadosSettings,
                                            IDadosSeguros dadosSeguros, 
                                            IDadosSessao dadosSessao,
                                            ITelemetria telemetria,
                                            IServicosEsocial servicosEsocial
            ) 
            : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            _dadosSeguros = dadosSeguros;
            // Starts true so the very first OnNavigatedTo loads a page whatever alias arrives.
            primeiroAcesso = true;
            // The portal page's URLs arrive through MessagingCenter. The subscription is made in
            // the constructor and removed in Destroy, when the page leaves the app.
            MessagingCenter.Subscribe<string>(this, "MSG_CENTER_URL_WEBVIEW", async (url) =>
            {
                await TrataRedirecionamentoUrlWebviewAsync(url);
            });
        }
        #endregion

        #region [ EXECUÇÃO ]
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Example: the first arrival with alias A loads A and clears the flag. Coming back
            // from the PDF viewer without parameters leaves the flag false, so there is no reload.
            // A later arrival with alias B differs from A, so the flag is set again and B is
            // loaded.
            if (parameters != null && parameters.ContainsKey("AliasURLWebView"))
            {
                // The caller must send the alias as an EnumWebView and, with it, a titleWebView
                // string, because both values are cast directly.
                var aliasRecebido = (EnumWebView)parameters["AliasURLWebView"];
                bool paramOrigemMenu = false;

                if (parameters.ContainsKey("paramOrigemMenu"))
                {
                    paramOrigemMenu = (bool)parameters["paramOrigemMenu"];
                }

                // The non-short-circuit | evaluates both sides, but with booleans the result is
                // the same as ||. A new alias or an entry from the menu forces a fresh load.
                if (aliasRecebido != aliasUrl | paramOrigemMenu)
                {
                    primeiroAcesso = true;
                }                   
                aliasUrl = aliasRecebido;
                // The title changes with every alias parameter, even when the page itself is not
                // reloaded.
                Title = (string)parameters["titleWebView"];
            }
            
            // Later returns to the same alias keep the page already loaded, because primeiroAcesso
            // is cleared just below.
            if (primeiroAcesso)
            {
                // Cookies are cleared so the new tokenized login URL starts a session of its own.
                DependencyService.Get<IClearCookies>().Clear();
                // A placeholder page is shown while the service fetches the tokenized URL.
                Url = new HtmlWebViewSource()
                {
                    Html = "<html><body><center><p>Carregando ...</p></center>             \r\n                                                      </body> </html>"
                };

                // The load is started without awaiting; the task is kept in Initialization.
                Initialization = ExibirTelaWebViewAsync(aliasUrl);
                
            }
            primeiroAcesso = false;
        }
        /// <summary>
        /// Sets IsBusy, asks the service for the login URL of the given alias and, on success,
        /// swaps the placeholder for that URL. Any failure leaves the placeholder on screen and
        /// shows an alert.
        /// </summary>
        public async Task ExibirTelaWebViewAsync(EnumWebView webView)
        {
            IsBusy = true;

            try
            {
                // The result carries UrlLoginTokenWebview, the URL with a login token that the
                // WebView loads next.
                var resultado = await _servicosEsocial.ObterUrlWebAsync(webView);

                // On a failed service result this returns early, so IsBusy is cleared here too.
                if (!await RetornoServicoOK(resultado, nameof(ExibirTelaWebViewAsync)))
                {
                    DependencyService.Get<IAnalyticsService>().LogErro("Erro no ExibirTelaWebViewAsync");
                    // Logs the service's own message when it has one, otherwise a fixed text.
                    DependencyService.Get<IAnalyticsService>().LogErro(resultado.Mensagem ?? "Api retornou um erro não tratado no ExibirTelaWebViewAsync");
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível exibir as informações, por favor tente novamente mais tarde.", "OK");
                    IsBusy = false;
                    return;
                }
               
                // Replacing the placeholder source makes the WebView navigate to the tokenized
                // portal page.
                Url = new UrlWebViewSource() { Url = resultado.UrlLoginTokenWebview };
            }
            catch (Exception e)
            {
                // The exception path changes no source, so the "Carregando ..." placeholder stays
                // visible behind the alert.
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível exibir as informações, por favor tente novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro ao ExibirTelaWebViewAsync");
                DependencyService.Get<IAnalyticsService>().LogException(e);
            }
            // Reached after success and after a caught exception alike; the service-error branch
            // clears IsBusy on its own before returning.
            IsBusy = false;
        }
        /// <summary>
        /// Example: a URL ending in Imprimir/ReciboFerias?idFerias=42 matches the first test. 42 is
        /// parsed from the query and EmitirReciboAdiantamentoAsync(42) writes reciboFerias42.pdf.
        /// URLs that match no test are ignored.
        /// </summary>
        private async Task TrataRedirecionamentoUrlWebviewAsync(string urlWebview)
        {
            // The order of these tests matters because they are plain substring checks; the first
            // match wins. Each PDF branch calls long.Parse on a query value, which throws if the
            // parameter is missing or not numeric. No catch here handles that.
            if (urlWebview.Contains("Imprimir/ReciboFerias"))
            {
                var pdfUrl = new Uri(urlWebview); // The url you tap
                var paramIdFerias = HttpUtility.ParseQueryString(pdfUrl.Query).Get("idFerias");
                var idFerias = long.Parse(paramIdFerias);
                await EmitirReciboAdiantamentoAsync(idFerias);
            }
            else if (urlWebview.Contains("Imprimir/TermoRescisao"))
            {
                var pdfUrl = new Uri(urlWebview); // The url you tap
                var paramIdContrato = HttpUtility.ParseQueryString(pdfUrl.Query).Get("idContrato");
                var idContrato = long.Parse(paramIdContrato);
                await EmitirTermoRecisaoAsync(idContrato);

            }
            else if (urlWebview.Contains("/Desligamento/DesligamentoComum/GerarGuiaFGTS"))
            {
                var pdfUrl = new Uri(urlWebview); // The url you tap
                var paramIdContrato = HttpUtility.ParseQueryString(pdfUrl.Query).Get("idContrato");
                var idContrato = long.Parse(paramIdContrato);
                await EmitirDaeRecisorioAsync(idContrato);
            }
            else if (!urlWebview.Contains("?token=") && (urlWebview.Contains("login.esocial") || urlWebview.Contains("login.hom.esocial")))
            {
                _dadosSessao.FinalizarSessao();
                await _navigationService.NavigateAsync("eSocialEmpregador:///TelaLogin");
            }
            else if (urlWebview.Contains("Home/Inicial"))
            {
                // Unlike the login branch, reaching the portal's home page first tells the user
                // the session ended, then does the same logout and reset.
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "A sessão foi finalizada. Favor executar o login novamente.", "OK");
                _dadosSessao.FinalizarSessao();
                await _navigationService.NavigateAsync("eSocialEmpregador:///TelaLogin");
            }
        }
        /// <summary>
        /// Checks the Android storage permission, then marks the page busy and fetches the receipt
        /// bytes. The bytes are saved as a PDF, the path goes to the session, and the VisualizarPDF
        /// page opens. The finally block clears IsBusy on every exit after it was set, including
        /// the early return on a failed service result. A denied permission returns before IsBusy
        /// is set, so nothing needs resetting.
        /// </summary>
        private async Task EmitirReciboAdiantamentoAsync(long idFerias)
        {
            // The storage permission is checked only on Android, before the file is written.
            if (Device.RuntimePlatform == "Android")
            {
                var permissaoMemoria = await _dadosSettings.CheckPermissionArmazenamento();

                if (!permissaoMemoria)
                {
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o recibo do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                    return;
                }
            }

            IsBusy = true;

            try
            {
                ReciboFeriasResult reciboFerias = await _servicosEsocial.EmitirReciboAdiantamentoFeriasAsync(idFerias);
                
                if (!await RetornoServicoOK(reciboFerias, nameof(EmitirReciboAdiantamentoAsync)))
                    return;

                // This branch returns in every case; the null test only guards the file write.
                if (reciboFerias != null)
                {
                    byte[] byteArray = reciboFerias.ReciboFerias;
                    // Example: idFerias 42 gives the file name reciboFerias42.pdf, so the same id
                    // always maps to the same name.
                    string nomeArquivo = "reciboFerias" + idFerias.ToString() + ".pdf";
                    ILocalFileProvider dependency = DependencyService.Get<ILocalFileProvider>();
                    // The saved path is stored in the session so the VisualizarPDF page can open
                    // it.
                    string caminho = dependency.SaveFileToDisk(byteArray, nomeArquivo);
                    _dadosSessao.SalvarCaminhoPDF(caminho);
                    await _navigationService.NavigateAsync("VisualizarPDF");

                    return;
                }
            }
            catch (UnauthorizedAccessException uaex)
            {
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EmitirReciboAsync");
                DependencyService.Get<IAnalyticsService>().LogException(uaex);
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o recibo de férias do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                return;
            }
            catch (Exception e)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O recibo de férias do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EmitirReciboAsync");
                DependencyService.Get<IAnalyticsService>().LogException(e);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Same flow as EmitirReciboAdiantamentoAsync, for the termination term of a contract. Only
        /// the service call, the file name and the messages differ.
        /// </summary>
        private async Task EmitirTermoRecisaoAsync(long idContrato)
        {
            if (Device.RuntimePlatform == "Android")
            {
                var permissaoMemoria = await _dadosSettings.CheckPermissionArmazenamento();

                if (!permissaoMemoria)
                {
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o termo de recisão do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                    return;
                }
            }

            IsBusy = true;

            try
            {
                // The termination term comes back in the same result type as the vacation receipt,
                // with its bytes in the ReciboFerias field.
                ReciboFeriasResult reciboFerias = await _servicosEsocial.EmitirTermoRecisaoAsync(idContrato);
                
                if (!await RetornoServicoOK(reciboFerias, nameof(EmitirTermoRecisaoAsync)))
                    return;
                
                if (reciboFerias != null)
                {
                    byte[] byteArray = reciboFerias.ReciboFerias;
                    // Example: idContrato 7 gives termoRecisao7.pdf.
                    string nomeArquivo = "termoRecisao" + idContrato.ToString() + ".pdf";
                    ILocalFileProvider dependency = DependencyService.Get<ILocalFileProvider>();
                    string caminho = dependency.SaveFileToDisk(byteArray, nomeArquivo);
                    _dadosSessao.SalvarCaminhoPDF(caminho);
                    await _navigationService.NavigateAsync("VisualizarPDF");

                    return;
                }
            }
            catch (UnauthorizedAccessException uaex)
            {
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EmitirTermoRecisaoAsync");
                DependencyService.Get<IAnalyticsService>().LogException(uaex);
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o termo de recisão do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                return;
            }
            catch (Exception e)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O termo de recisão do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EmitirTermoRecisaoAsync");
                DependencyService.Get<IAnalyticsService>().LogException(e);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Same flow again, for the termination DAE reached from the FGTS guide link; the file is
        /// named daeRecisorio plus the contract id, for example daeRecisorio7.pdf.
        /// </summary>
        private async Task EmitirDaeRecisorioAsync(long idContrato)
        {
            if (Device.RuntimePlatform == "Android")
            {
                var permissaoMemoria = await _dadosSettings.CheckPermissionArmazenamento();

                if (!permissaoMemoria)
                {
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o DAE recisório do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                    return;
                }
            }

            IsBusy = true;

            try
            {
                // The same result type is used here too.
                ReciboFeriasResult reciboFerias = await _servicosEsocial.EmitirDAERecisorioAsync(idContrato);
                
                if (!await RetornoServicoOK(reciboFerias, nameof(EmitirDaeRecisorioAsync)))
                    return;

                if (reciboFerias != null)
                {
                    byte[] byteArray = reciboFerias.ReciboFerias;
                    string nomeArquivo = "daeRecisorio" + idContrato.ToString() + ".pdf";
                    ILocalFileProvider dependency = DependencyService.Get<ILocalFileProvider>();
                    string caminho = dependency.SaveFileToDisk(byteArray, nomeArquivo);
                    _dadosSessao.SalvarCaminhoPDF(caminho);
                    await _navigationService.NavigateAsync("VisualizarPDF");

                    return;
                }
            }
            catch (UnauthorizedAccessException uaex)
            {
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EmitirDAERecisorioAsync");
                DependencyService.Get<IAnalyticsService>().LogException(uaex);
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o DAE recisório do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                return;
            }
            catch (Exception e)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O DAE recisório do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EmitirDAERecisorioAsync");
                DependencyService.Get<IAnalyticsService>().LogException(e);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Removes the constructor's subscription, so URLs sent after this page is destroyed no
        /// longer reach this instance or start downloads or logouts.
        /// </summary>
        public override void Destroy()
        {
            MessagingCenter.Unsubscribe<string>(this, "MSG_CENTER_URL_WEBVIEW");
        }
        /// <summary>
        /// Returning false leaves back-button handling to the default behaviour.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            return false;
        }
        #endregion
    }
}
