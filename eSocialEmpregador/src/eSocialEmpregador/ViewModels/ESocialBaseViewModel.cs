/*
 * Base view model for the app's pages. It holds the services that derived view models share and
 * turns each eSocial service reply into UI effects. RetornoServicoOK first unwraps the reply with
 * ObtemEntidadeRetorno. It then chooses a branch by return code: it saves the refreshed auth token
 * into the session, splits a message that contains links into the bound text and URL properties
 * for an inline alert, or shows a dialog, ends the session and returns to login. The link commands
 * read those same properties when tapped. Programming leave and push token registration are shared
 * flows built on the same reply handling.
 */
using ESocial.Web.Servicos.Entidades.Ferias;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.Constantes;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Dependencias;
using eSocialEmpregador.Enums;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using eSocialeEmpregador.Servicos;
using Plugin.FirebasePushNotification;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
    /// <summary>
    /// Implements Prism's INavigationAware and IDestructible with empty virtual hooks, so derived
    /// view models override only the events they need.
    /// </summary>
    public class ESocialBaseViewModel : BindableBase, INavigationAware, IDestructible
    {
        #region Propriedades

        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }
        /// <summary>
        /// Holds the CPF or CNPJ bound to the view; nothing in this class assigns it.
        /// </summary>
        private string _cpfcnpjlogado;
        public string CpfCnpjLogado
        {
            get => _cpfcnpjlogado;
            set => SetProperty(ref _cpfcnpjlogado, value);
        }

        /// <summary>
        /// The alert is split into pieces so the view can show plain text around tappable links.
        /// The fields are filled only by the link branches of RetornoServicoOK and stay as last
        /// parsed until overwritten.
        /// </summary>
        private string _mensagemRetornoTextoPreLink;
        public string MensagemRetornoTextoPreLink
        {
            get => _mensagemRetornoTextoPreLink;
            set => SetProperty(ref _mensagemRetornoTextoPreLink, value);
        }

        private string _mensagemRetornoTextoPreLink2;
        public string MensagemRetornoTextoPreLink2
        {
            get => _mensagemRetornoTextoPreLink2;
            set => SetProperty(ref _mensagemRetornoTextoPreLink2, value);
        }

        private string _mensagemRetornoTextoLink;
        public string MensagemRetornoTextoLink
        {
            get => _mensagemRetornoTextoLink;
            set => SetProperty(ref _mensagemRetornoTextoLink, value);
        }

        private string _mensagemRetornoTextoLink2;
        public string MensagemRetornoTextoLink2
        {
            get => _mensagemRetornoTextoLink2;
            set => SetProperty(ref _mensagemRetornoTextoLink2, value);
        }

        private string _mensagemRetornoTextoPosLink;
        public string MensagemRetornoTextoPosLink
        {
            get => _mensagemRetornoTextoPosLink;
            set => SetProperty(ref _mensagemRetornoTextoPosLink, value);
        }

        private string _mensagemRetornoTextoPosLink2;
        public string MensagemRetornoTextoPosLink2
        {
            get => _mensagemRetornoTextoPosLink2;
            set => SetProperty(ref _mensagemRetornoTextoPosLink2, value);
        }

        private string _mensagemRetornoUrlLink;
        public string MensagemRetornoUrlLink
        {
            get => _mensagemRetornoUrlLink;
            set => SetProperty(ref _mensagemRetornoUrlLink, value);
        }

        private string _mensagemRetornoUrlLink2;
        public string MensagemRetornoUrlLink2
        {
            get => _mensagemRetornoUrlLink2;
            set => SetProperty(ref _mensagemRetornoUrlLink2, value);
        }
        
        /// <summary>
        /// Set true by every link branch of RetornoServicoOK; set false only by the two close
        /// commands.
        /// </summary>
        private bool _isVisibleAlert;
        public bool IsVisibleAlert
        {
            get => _isVisibleAlert;
            set => SetProperty(ref _isVisibleAlert, value);
        }

        /// <summary>
        /// Set true only when the message has a second link tag; a later single-link message does
        /// not reset it.
        /// </summary>
        private bool _isVisibleSegundoLink;
        public bool IsVisibleSegundoLink
        {
            get => _isVisibleSegundoLink;
            set => SetProperty(ref _isVisibleSegundoLink, value);
        }


        #endregion

        /// <summary>
        /// Protected so derived view models call the same navigation, dialog, session, settings,
        /// telemetry and service instances injected here.
        /// </summary>
        protected readonly INavigationService _navigationService;
        protected readonly IDadosSettings _dadosSettings;
        protected readonly IPageDialogService _pageDialogService;
        protected readonly IDadosSessao _dadosSessao;
        protected readonly ITelemetria _telemetria;
        protected readonly IServicosEsocial _servicosEsocial;

        public ESocialBaseViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
                                    IDadosSettings dadosSettings, ITelemetria telemetria,
                                    IDadosSessao dadosSessao, IServicosEsocial servicosEsocial)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _dadosSettings = dadosSettings;
            _dadosSessao = dadosSessao;
            _telemetria = telemetria;
            _servicosEsocial = servicosEsocial;
        }

        /// <summary>
        /// A new command is built on each read. The fixed fallback page is used while the
        /// property holds no address: before any link message has been parsed, or when the
        /// pattern did not match and left it empty.
        /// </summary>
        public DelegateCommand NavegarPortalGovBr
        { get => new DelegateCommand(async () => await Launcher.OpenAsync(new Uri(string.IsNullOrEmpty(MensagemRetornoUrlLink) ? "https://www.gov.br/esocial/pt-br/acesso-ao-sistema/acesso-ao-esocial-por-meio-do-gov.br" : MensagemRetornoUrlLink))); }

        /// <summary>
        /// Same fallback rule as NavegarPortalGovBr, but reads the second parsed URL, so it only
        /// differs when a message with the second link tag was parsed.
        /// </summary>
        public DelegateCommand NavegarSegundaURL
        { get => new DelegateCommand(async () => await Launcher.OpenAsync(new Uri(string.IsNullOrEmpty(MensagemRetornoUrlLink2) ? "https://www.gov.br/esocial/pt-br/acesso-ao-sistema/acesso-ao-esocial-por-meio-do-gov.br" : MensagemRetornoUrlLink2))); }

        /// <summary>
        /// A new command is created on each read, like the link commands.
        /// </summary>
        public DelegateCommand FecharAlertCommand
            => new DelegateCommand(FecharAlert);

        /// <summary>
        /// Hides the alert and the second link together, so a later single-link alert does not show
        /// a stale second link.
        /// </summary>
        private void FecharAlert()
        {
            IsVisibleAlert = false;
            IsVisibleSegundoLink = false;
        }

        public DelegateCommand FecharAlertGovCommand
            => new DelegateCommand(async () => await FecharAlertGovAsync());

        /// <summary>
        /// Clears the same flags as FecharAlert, then pops the current page. Used where the alert
        /// closes the screen too.
        /// </summary>
        private async Task FecharAlertGovAsync()
        {
            IsVisibleAlert = false;
            IsVisibleSegundoLink = false;
            await _navigationService.GoBackAsync();
        }

        #region Métodos Auxiliares

        /// <summary>
        /// Returns true when the caller may go on and false when it must stop. A null result or an
        /// empty list counts as success with no UI. Every branch that returns false has already
        /// told the user, through an alert or a dialog, or has left the page.
        /// </summary>
        protected async Task<bool> RetornoServicoOK(Object objRetorno, string metodoOrigem)
        {
            var entidadeRetorno = ObtemEntidadeRetorno(objRetorno);
            var dicionario = new Dictionary<string, string>();

            if (entidadeRetorno != null)
            {
                // For a successful call, every path below returns true. Link messages fill the
                // alert properties, and any other non-empty message becomes a dialog.
                if (entidadeRetorno.Codigo.Equals(StatusRetornoServico.CHAMADA_OK))
                {
                    // The service can send a renewed token with any reply; saving it keeps later
                    // calls authenticated.
                    if (entidadeRetorno.Token != null)
                        _dadosSessao.SalvarTokenAutenticacaoCorrente(entidadeRetorno.Token);

                    // The two-link check must come before the plain "href" check, because a
                    // two-link message also contains "href" and would otherwise be parsed with the
                    // single-link pattern.
                    if (!string.IsNullOrEmpty(entidadeRetorno.Mensagem) && entidadeRetorno.Mensagem.Contains("<a2"))
                    {
                        IsVisibleAlert = true;
                        IsVisibleSegundoLink = true;
                        // The pattern expects an "a" tag followed by an "a2" tag, each with a
                        // double-quoted href. When it does not match, every group value is the
                        // empty string, so the URL stays empty and the link commands fall back to
                        // the fixed page.
                        string regexMensagem = @"(?<preLink>.+)?<a\s+href=""(?<urlLink>.+)""\s*>(?<textoLink>.+)</a>(?<posLink>.+)?<a2\s+href=""(?<urlLink2>.+)""\s*>(?<textoLink2>.+)</a2>(?<posLink2>.+)?";
                        var match = Regex.Match(entidadeRetorno.Mensagem, regexMensagem, RegexOptions.IgnoreCase);

                        MensagemRetornoTextoPreLink = match.Groups["preLink"].Value;
                        MensagemRetornoUrlLink = match.Groups["urlLink"].Value;
                        MensagemRetornoTextoLink = match.Groups["textoLink"].Value;
                        MensagemRetornoTextoPosLink = match.Groups["posLink"].Value;
                        // This branch sets the text before the second link to the empty string;
                        // the business-error branch sets it to a single space.
                        MensagemRetornoTextoPreLink2 = "";
                        MensagemRetornoUrlLink2 = match.Groups["urlLink2"].Value;
                        MensagemRetornoTextoLink2 = match.Groups["textoLink2"].Value;
                        MensagemRetornoTextoPosLink2 = match.Groups["posLink2"].Value;

                        return true;
                    }
                    else if (!string.IsNullOrEmpty(entidadeRetorno.Mensagem) && entidadeRetorno.Mensagem.Contains("href"))
                    {
                        IsVisibleAlert = true;
                        // Example: the message Veja <a href="U">aqui</a>. gives preLink "Veja ",
                        // urlLink "U", textoLink "aqui" and posLink ".". This branch leaves the
                        // second-link properties as they were.
                        string regexMensagem = @"(?<preLink>.+)?<a\s+href=""(?<urlLink>.+)""\s*>(?<textoLink>.+)</a>(?<posLink>.+)?";
                        var match = Regex.Match(entidadeRetorno.Mensagem, regexMensagem, RegexOptions.IgnoreCase);

                        MensagemRetornoTextoPreLink = match.Groups["preLink"].Value;
                        MensagemRetornoUrlLink = match.Groups["urlLink"].Value;
                        MensagemRetornoTextoLink = match.Groups["textoLink"].Value;
                        MensagemRetornoTextoPosLink = match.Groups["posLink"].Value;
                        return true;
                    }
                    else
                    {
                        // A null or empty message shows nothing and still counts as success.
                        if (!string.IsNullOrEmpty(entidadeRetorno.Mensagem))
                        {
                            await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", entidadeRetorno.Mensagem, "OK");
                        }
                    }

                    return true;
                }
                else if (entidadeRetorno.Codigo.Equals(StatusRetornoServico.ERRO_NEGOCIO))
                {
                    if (entidadeRetorno.Token != null)
                        _dadosSessao.SalvarTokenAutenticacaoCorrente(entidadeRetorno.Token);

                    // The informational subcode returns true before any message handling, so its
                    // text is never shown.
                    if (entidadeRetorno.SubCodigo.Equals(StatusRetornoServico.SUB_CODIGO_MSG_INFORMATIVA)) return true;

                    if (!string.IsNullOrEmpty(entidadeRetorno.Mensagem) && entidadeRetorno.Mensagem.Contains("<a2"))
                    {
                        IsVisibleAlert = true;
                        IsVisibleSegundoLink = true;
                        string regexMensagem = @"(?<preLink>.+)?<a\s+href=""(?<urlLink>.+)""\s*>(?<textoLink>.+)</a>(?<posLink>.+)?<a2\s+href=""(?<urlLink2>.+)""\s*>(?<textoLink2>.+)</a2>(?<posLink2>.+)?";
                        var match = Regex.Match(entidadeRetorno.Mensagem, regexMensagem, RegexOptions.IgnoreCase);

                        MensagemRetornoTextoPreLink = match.Groups["preLink"].Value;
                        MensagemRetornoUrlLink = match.Groups["urlLink"].Value;
                        MensagemRetornoTextoLink = match.Groups["textoLink"].Value;
                        MensagemRetornoTextoPosLink = match.Groups["posLink"].Value;
                        MensagemRetornoTextoPreLink2 = " ";
                        MensagemRetornoUrlLink2 = match.Groups["urlLink2"].Value;
                        MensagemRetornoTextoLink2 = match.Groups["textoLink2"].Value;
                        MensagemRetornoTextoPosLink2 = match.Groups["posLink2"].Value;
                        return false;
                    }
                    else if (!string.IsNullOrEmpty(entidadeRetorno.Mensagem) && entidadeRetorno.Mensagem.Contains("href"))
                    {
                        IsVisibleAlert = true;
                        string regexMensagem = @"(?<preLink>.+)?<a\s+href=""(?<urlLink>.+)""\s*>(?<textoLink>.+)</a>(?<posLink>.+)?";
                        var match = Regex.Match(entidadeRetorno.Mensagem, regexMensagem, RegexOptions.IgnoreCase);

                        MensagemRetornoTextoPreLink = match.Groups["preLink"].Value;
                        MensagemRetornoUrlLink = match.Groups["urlLink"].Value;
                        MensagemRetornoTextoLink = match.Groups["textoLink"].Value;
                        MensagemRetornoTextoPosLink = match.Groups["posLink"].Value;
                        return false;
                    }
                    else
                    {
                        // This branch does not check the message for null or empty before showing
                        // it.
                        await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", entidadeRetorno.Mensagem, "OK");
                    }

                    return false;
                }
                else if (entidadeRetorno.Codigo.Equals(StatusRetornoServico.SESSAO_EXPIRADA))
                {
                    // The session is ended only after the user dismisses the dialog. The absolute
                    // "///" URI makes Prism reset the navigation stack, so the user cannot go back
                    // into the logged-in pages.
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "A sessão foi finalizada. Favor executar o login novamente.", "OK");
                    _dadosSessao.FinalizarSessao();
                    await _navigationService.NavigateAsync("eSocialEmpregador:///TelaLogin");
                    return false;
                }
                else if (entidadeRetorno.Codigo.Equals(StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA))
                {
                    // Only logged, not sent as an analytics event, unlike the general-error
                    // branches.
                    DependencyService.Get<IAnalyticsService>().LogErro($"ERRO GERAL API eSocial - 404 HttpStatusCode.NotFound - Código: { entidadeRetorno.Codigo} - Mensagem: {entidadeRetorno.Mensagem} TICKET: {entidadeRetorno.Ticket}");
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível obter informações no servidor.", "OK");
                    return false;
                }
                else if (entidadeRetorno.Codigo.Equals(StatusRetornoServico.ERRO_GERAL))
                {
                    // With no token the session is ended and the app returns to login. Either way
                    // the code below still logs the error and shows the generic error dialog, so
                    // in the no-token case two dialogs appear in turn.
                    if (entidadeRetorno.Token != null)
                        _dadosSessao.SalvarTokenAutenticacaoCorrente(entidadeRetorno.Token);
                    else
                    {
                        await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível obter informações no servidor. Favor logar novamente", "OK");
                        _dadosSessao.FinalizarSessao();
                        await _navigationService.NavigateAsync("eSocialEmpregador:///TelaLogin");
                    }

                    // The dictionary is new on each call, so these Add calls cannot collide with
                    // earlier keys.
                    dicionario.Add("Codigo", entidadeRetorno.Codigo.ToString());
                    dicionario.Add("Mensagem", entidadeRetorno.Mensagem);
                    dicionario.Add("Ticket", entidadeRetorno.Ticket);
                    dicionario.Add("MetodoOrigem", metodoOrigem);
                    DependencyService.Get<IAnalyticsService>().SendEvent($"ERRO_GERAL_APIeSocial", dicionario);
                    DependencyService.Get<IAnalyticsService>().LogErro($"ERRO_GERAL_APIeSocial - Código: { entidadeRetorno.Codigo} - Mensagem: {entidadeRetorno.Mensagem} TICKET: {entidadeRetorno.Ticket}");

                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao tentar efetuar a operação. Tente novamente mais tarde.", "OK");
                    return false;
                }
                else
                {
                    // Any code not matched above lands here and is logged under a different event
                    // name, marked as unmapped.
                    dicionario.Add("Codigo", entidadeRetorno.Codigo.ToString());
                    dicionario.Add("Mensagem", entidadeRetorno.Mensagem);
                    dicionario.Add("Ticket", entidadeRetorno.Ticket);
                    dicionario.Add("MetodoOrigem", metodoOrigem);
                    DependencyService.Get<IAnalyticsService>().SendEvent("ERRO GERAL API eSocial", dicionario);
                    DependencyService.Get<IAnalyticsService>().LogErro($"ERRO GERAL API eSocial - Código de retorno não mapeado - Código: { entidadeRetorno.Codigo} - Mensagem: {entidadeRetorno.Mensagem} TICKET: {entidadeRetorno.Ticket}");

                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao tentar efetuar a operação. Tente novamente mais tarde.", "OK");
                    return false;
                }
            }
            else
            {
                // A null reply, for example from an empty list, is treated as success.
                return true;
            }
        }

        /// <summary>
        /// A generic List returns its first element, or null when empty. Any other object,
        /// including null, is cast straight to ModelResult. An object that is neither a List nor a
        /// ModelResult throws InvalidCastException.
        /// </summary>
        protected ModelResult ObtemEntidadeRetorno(Object objRetorno)
        {
            ModelResult entidade;

            if (IsList(objRetorno))
            {
                var retornoList = (IList)objRetorno;

                if (retornoList.Count > 0)
                {
                    // Only the first element carries the return code; any later items are not read
                    // here.
                    entidade = (ModelResult)retornoList[0];
                }
                else
                {
                    entidade = null;
                }

            }
            else
            {
                entidade = (ModelResult)objRetorno;
            }

            return entidade;

        }

        /// <summary>
        /// Arrays and non-generic IList types fail the generic check and are handled as single
        /// objects by the caller. For a List of a ModelResult type, for example, the generic
        /// definition is List&lt;&gt; and the check passes.
        /// </summary>
        private bool IsList(object o)
        {
            if (o == null) return false;

            return o is IList &&
                    o.GetType().IsGenericType &&
                    o.GetType().GetGenericTypeDefinition().IsAssignableFrom(typeof(List<>));
        }

        #endregion

        #region INativigationEvents

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatingTo(INavigationParameters parameters)
        {
        }

        #endregion

        #region IDestructible

        public virtual void Destroy()
        {
        }

        #endregion

        #region Comandos

        /// <summary>
        /// Stores the selected worker, loads that contract's acquisition period, and navigates to
        /// telaDestino only when the service reply is accepted.
        /// </summary>
        public async Task ProgramarFeriasCommandAsync(TrabalhadorResult trabalhador, string telaDestino)
        {
            if (!IsBusy)
                IsBusy = true;

            try
            {
                // Saved before the service call, so the session holds this worker even when the
                // call fails and no navigation happens.
                _dadosSessao.SalvarTrabalhadorSelecionado(trabalhador);

                var periodoAquisitivoFerias = await _servicosEsocial.ObterPeriodoAquisitivoFeriasAsync(trabalhador.IdContrato);

                // RetornoServicoOK has already shown any dialog or alert, so this path only logs.
                // The finally block clears IsBusy on this early return too.
                if (!await RetornoServicoOK(periodoAquisitivoFerias, nameof(ProgramarFeriasCommandAsync)))
                {
                    DependencyService.Get<IAnalyticsService>()
                        .LogErro("carregarPeriodoAquisitivoAsync - Erro retornado pela api ObterInfoPeriodoAquisitivo.");

                    return;
                }

                // Both values go into the session before navigating, so the destination page can
                // read them when it loads.
                _dadosSessao.SalvarInformacoesPeriodoAquisitivo(periodoAquisitivoFerias);
                _dadosSessao.SalvarExibirMensagemFerias(true);

                await _navigationService.NavigateAsync(telaDestino);

                IsBusy = false;
                return;

            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", $"Ocorreu um erro ao tentar programar as férias do empregado, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro ao ProgramarFeriasCommandAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Always returns true, so a failed registration never blocks login. The user is saved as
        /// the last push user only after the service returns CHAMADA_OK.
        /// </summary>
        public async Task<bool> RegistrarTokenPush(string ni)
        {
            //Informando os topicos no qual as notificações serão enviadas
            CrossFirebasePushNotification.Current.Subscribe(new string[] { EnumTopic.all.ToString(), DeviceInfo.Platform == DevicePlatform.Android ? EnumTopic.android.ToString() : EnumTopic.ios.ToString() });

            // This sends the stored FCM token; the ni parameter is used only after a successful
            // reply.
            var resultado = await _servicosEsocial.RegistrarTokenPushAsync(_dadosSettings.ObterTokenPushFCM());
            var entidadeRetorno = ObtemEntidadeRetorno(resultado);

            // The renewed token is saved before the code is checked, so it is kept even when
            // registration fails.
            if (entidadeRetorno?.Token != null)
                _dadosSessao.SalvarTokenAutenticacaoCorrente(entidadeRetorno.Token);

            if (entidadeRetorno == null || !entidadeRetorno.Codigo.Equals(StatusRetornoServico.CHAMADA_OK))
            {
                DependencyService.Get<IAnalyticsService>().LogErro("Erro ao cadastrar o token do dispositivo - não impede o login");
                return true;
            }

            _dadosSettings.SalvarUltimoUsuarioPush(ni);
            return true;
        }

        /// <summary>
        /// The two-button dialog returns true for "Sim". Only then is the session ended before the
        /// native helper closes the app; "Não" leaves everything unchanged.
        /// </summary>
        public async Task TratarOnBackButtonPressed()
        {
            var resposta = await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Deseja sair do aplicativo?", "Sim", "Não");

            if (resposta)
            {
                _dadosSessao.FinalizarSessao();
                DependencyService.Get<INativeHelper>().CloseApp();
            }
        }
        #endregion
    }
}
