/*
 * Signs the user in through the gov.br identity page shown in a WebView. Arriving on the page
 * points the WebView at the login URL. The view's navigating command passes each URL here, and
 * only the app's callback URL is handled. TrataRedirectLogin takes the code from that URL and
 * exchanges it with the service. It then stores the login type, user name, token and current
 * payroll, registers for push, saves the CPF and opens the payroll screens. Failures show an
 * alert, are logged and go back, except when the service message contains a link.
 */
using eSocialEmpregador.Constantes;
using eSocialEmpregador.Dependencias;
using eSocialeEmpregador.Servicos;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using Microsoft.AspNetCore.WebUtilities;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
    /// <summary>
    /// Older in-app sign-in: the WebView follows the identity-service redirect and the code from it
    /// is exchanged for a session.
    /// </summary>
    [Obsolete("Login agora é feito via browser a partir da TelaLoginViewModel")]
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    public class TelaWebViewGovbrViewModel : ESocialBaseViewModel, INavigatedAware
    {
        #region [ ATRIBUTOS ]
        /// <summary>
        /// Secure storage where the user's name and CPF are written after a successful exchange.
        /// </summary>
        protected IDadosSeguros _dadosSeguros;

        private UrlWebViewSource _url;
        /// <summary>
        /// Query key read from the callback URL; a callback without it is rejected.
        /// </summary>
        public const string PARAM_CODE = "code";

        #endregion

        #region [ PROPRIEDADES ]
        public UrlWebViewSource Url
        {
            get => _url;
            set
            {
                if (value == _url)
                    return;

                SetProperty(ref _url, value);
            }
        }
        /// <summary>
        /// Both command getters create a new DelegateCommand on every read.
        /// </summary>
        public DelegateCommand FecharPopupCommand => new DelegateCommand(async () => await ExecuteFecharPopupAsync());
        /// <summary>
        /// Called by the view with each URL the WebView is about to open.
        /// </summary>
        public DelegateCommand<string> WVNavigatingCommand => new DelegateCommand<string>(async (urlWebview) => await ExecuteWVNavigatingCommand(urlWebview));
        #endregion

        #region [ CONSTRUTOR ]
        public TelaWebViewGovbrViewModel(INavigationService navigationService,
                                         IPageDialogService pageDialogService,
                                         IDadosSettings dadosSettings,
                                         IDadosSeguros dadosSeguros,
                                         IDadosSessao dadosSessao,
                                         ITelemetria telemetria,
                                         IServicosEsocial servicosEsocial)
                    : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            Title = "Login com Gov.br";
            _dadosSeguros = dadosSeguros;
        }
        #endregion
  
        #region [ EXECUÇÃO ]
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Parameters are ignored; every arrival on this page, including a return to it,
            // restarts the gov.br login page.
            Url = new UrlWebViewSource() { Url = AppSettings.URL_LOGIN_GOVBR };
        }

        private async Task ExecuteWVNavigatingCommand(string redirectUri)
        {
            // Only the app's own callback scheme is handled; every other navigation is ignored.
            if (redirectUri != null && redirectUri.StartsWith("appesocial://aut"))
            {
                await TrataRedirectLogin(redirectUri);
            }
        }

        /// <summary>
        /// This flag makes the code exchange happen at most once per view model, even if the
        /// redirect is raised again.
        /// </summary>
        private bool _chamadaCodeJaRealizada = false;
        private async Task TrataRedirectLogin(string redirectUri)
        {
            IsBusy = true;

            try
            {
                // A malformed URL throws here and ends in the catch, which alerts and goes back.
                var uri = new Uri(redirectUri);

                var queryDictionary = QueryHelpers.ParseQuery(uri.Query);
                // A second redirect, or one without a code, lands in the error branch and goes
                // back.
                if (!_chamadaCodeJaRealizada && queryDictionary.ContainsKey(PARAM_CODE))
                {
                    // The flag is set before the service call is awaited, so a repeated redirect
                    // arriving during the exchange is already rejected.
                    _chamadaCodeJaRealizada = true;
                    var code = queryDictionary[PARAM_CODE];

                    var resultado = await _servicosEsocial.LoginGovBrAsync(code);

                    if (await RetornoServicoOK(resultado, nameof(TrataRedirectLogin)))
                    {
                        _dadosSessao.SalvarTipoLogin(Enums.EnumTipoLogin.GovBr);
                        // A null name becomes an empty string before it is saved. A null
                        // Empregador would throw here and be handled by the catch.
                        resultado.Empregador.Nome = resultado.Empregador.Nome ?? "";

                        await _dadosSeguros.SalvarNomeUsuarioAsync(resultado.Empregador.Nome);
                        // Token used by later service calls in this session.
                        _dadosSessao.SalvarTokenAutenticacaoCorrente(resultado.Token);

                        var folhaPagamento = new Entidades.FolhaPagamento();
                        // FiltroCompetencias is read again below for Competencia and
                        // DataCompetencia, so a null filter from the service would throw and go to
                        // the catch.
                        folhaPagamento.FiltroCompetencias = resultado.FiltroCompetencias;

                        // When SubCodigo is 1 the payroll is stored with Codigo -1 and the service
                        // message. If no competence is set, it is filled with the current year and
                        // month padded to two digits, for example 2 becomes "02".
                        if (resultado.SubCodigo == StatusRetornoServico.SUB_CODIGO_MSG_INFORMATIVA)
                        {
                            folhaPagamento.SubCodigo = resultado.SubCodigo;
                            folhaPagamento.Codigo = StatusRetornoServico.ERRO_NEGOCIO;
                            folhaPagamento.Mensagem = resultado.Mensagem;
                            folhaPagamento.FiltroCompetencias.Competencia = folhaPagamento.FiltroCompetencias.Competencia ?? Convert.ToString(DateTime.Now.Year) + eSocialEmpregador.Utils.UtilFormatacao.ZerosEsquerda(Convert.ToString(DateTime.Now.Month), 2);
                        }

                        // The payroll is saved on every successful exchange, with or without the
                        // informative-message fields set above.
                        _dadosSessao.SalvarFolhaCorrente(folhaPagamento);

                        // If push registration fails, the CPF is not saved and no navigation
                        // happens.
                        if (!await RegistrarTokenPush(resultado.Empregador.NumeroInscricao)) return;
                        await _dadosSeguros.SalvarCpfUsuarioAsync(resultado.Empregador.NumeroInscricao);

                        // A December competence goes to the screen for choosing a December
                        // payroll.
                        if (folhaPagamento != null && folhaPagamento.FiltroCompetencias.DataCompetencia.Month == 12)
                        {
                            await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaSelecionarFolhaDezembro");
                        }
                        else
                        {
                            await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaFolhaPagamento");

                        }
                    }
                    else
                    {
                        // Cleared before any dialog or navigation so the busy state does not stay
                        // on while the page remains open for a message with a link.
                        IsBusy = false;
                        // When the failure message contains a link, the page stays open. Otherwise
                        // it goes back.
                        if (!ContemLink(resultado))
                        {
                            await _navigationService.GoBackAsync();
                            return;
                        }
                    }
                }
                else
                {
                    IsBusy = false;
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível efetuar login no momento, tente novamente mais tarde.", "OK");
                    DependencyService.Get<IAnalyticsService>().LogErro("Erro em LoginGovBrAsync. Url retorno: " + redirectUri);
                    await _navigationService.GoBackAsync();
                    return;
                }
            }
            catch (Exception ex)
            {
                // Covers parse errors, service exceptions and null data alike with one alert, then
                // returns to the previous page.
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível efetuar login no momento, tente novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em LoginGovBrAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
                await _navigationService.GoBackAsync();
                return;
            }
        }

        /// <summary>
        /// Bound to the close action; it just leaves the page.
        /// </summary>
        private async Task ExecuteFecharPopupAsync()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// True when the message mentions the gov.br access help path. A null result or an empty
        /// message gives false.
        /// </summary>
        private bool ContemMensagemCredenciaisInvalidas(ESocial.Web.Servicos.Entidades.Result.LoginFolhaResult resultado)
        {
            return resultado != null
                   && !string.IsNullOrEmpty(resultado.Mensagem)
                   && resultado.Mensagem.Contains("acesso-ao-esocial-por-meio-do-gov.br");
        }

        /// <summary>
        /// A plain substring test for "href", so any message with an anchor attribute counts as
        /// having a link.
        /// </summary>
        private bool ContemLink(ESocial.Web.Servicos.Entidades.Result.LoginFolhaResult resultado)
        {
            return resultado != null
                   && !string.IsNullOrEmpty(resultado.Mensagem)
                   && resultado.Mensagem.Contains("href");
        }
        #endregion
    }
}
