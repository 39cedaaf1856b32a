/*
 * Drives the side menu: it builds a fixed list of entries, shows the signed-in user's name and
 * formatted CPF, and turns a selected entry into an action. The constructor fills ListaMenuItem
 * and starts the user lookup, and the view binds to that list and to SelecionarItemMenuCommand.
 * ExecuteSelecaoItemMenuAsync dispatches on each entry's Tipo: screen entries navigate, URL
 * entries open the browser, and the logout entry goes through TrataLogout. Two web-view entries
 * are told apart only by their Titulo text, so titles and dispatch must stay in step.
 */
using eSocialEmpregador.Command;
using eSocialEmpregador.Constantes;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Servicos;
using eSocialeEmpregador.Enums;
using eSocialeEmpregador.Servicos;
using Plugin.Share;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
    public class MenuPageViewModel : ESocialBaseViewModel

    {
        /// <summary>
        /// Source of the stored user name and CPF read by AtualizaUsuarioLogado.
        /// </summary>
        protected IDadosSeguros _dadosSeguros;
        private ItemMenu _selectedItemMenu;
        private string _nomeUsuario;
        private string _cpfUsuario;

        public MenuPageViewModel(INavigationService navigationService,
                                 IPageDialogService pageDialogService,
                                 IDadosSettings dadosSettings,
                                 ITelemetria telemetria,
                                 IDadosSessao dadosSessao,
                                 IDadosSeguros dadosSeguros,
                                 IServicosEsocial servicosEsocial
            )
            : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            _dadosSeguros = dadosSeguros;
            // The collection is get-only, so it must exist before InicializaItensMenu fills it;
            // afterwards it is only cleared and refilled.
            this.ListaMenuItem = new ObservableCollection<ItemMenu>();

            InicializaItensMenu();

            // Not awaited, because it is async void: the constructor returns before NomeUsuario
            // and CpfUsuario are set, and SetProperty notifies the view once the values arrive.
            AtualizaUsuarioLogado();
        }

        public ItemMenu SelectedItemMenu
        {
            set { SetProperty(ref _selectedItemMenu, value); }
            get { return _selectedItemMenu; }
        }

        public string NomeUsuario
        {
            set { SetProperty(ref _nomeUsuario, value); }
            get { return _nomeUsuario; }
        }

        public string CpfUsuario
        {
            set { SetProperty(ref _cpfUsuario, value); }
            get { return _cpfUsuario; }
        }

        public ObservableCollection<ItemMenu> ListaMenuItem { get; }

        /// <summary>
        /// Each read builds a new command that forwards its parameter, expected to be an ItemMenu,
        /// to ExecuteSelecaoItemMenuAsync.
        /// </summary>
        public ESocialCommand<object> SelecionarItemMenuCommand => new ESocialCommand<object>(async (obj) => await ExecuteSelecaoItemMenuAsync(obj));

        private async void AtualizaUsuarioLogado()
        {
            NomeUsuario = await _dadosSeguros.ObterNomeUsuarioAsync();
            // The stored CPF passes through UtilFormatacao.FormataCPF before display; the name is
            // shown as stored.
            CpfUsuario = eSocialEmpregador.Utils.UtilFormatacao.FormataCPF(await _dadosSeguros.ObterCpfUsuarioAsync());
        }

        private void InicializaItensMenu()
        {
            // Clearing first means a repeated call rebuilds the menu instead of appending
            // duplicates.
            this.ListaMenuItem.Clear();

            // Screen entries use an "ESocialNavigationPage/Target" path, so the navigation service
            // builds the navigation page with the target screen inside it.
            this.ListaMenuItem.Add(new ItemMenu { Titulo = "INÍCIO-FOLHA ATUAL", Icone = "\uf015", Tipo = ConstantesSistema.MENU_TIPO_TELA, NavigationPage = $"{NavigationPages.ESocialNavigationPage}/{NavigationPages.TelaFolhaInicial}" });
            this.ListaMenuItem.Add(new ItemMenu { Titulo = "FOLHAS-MESES ANTERIORES", Icone = "\uf272", Tipo = ConstantesSistema.MENU_TIPO_TELA, NavigationPage = $"{NavigationPages.ESocialNavigationPage}/{NavigationPages.TelaFolhaMesesAnteriores}" });
            // This entry and the next both target TelaWebViewGenerica; ExecuteSelecaoItemMenuAsync
            // tells them apart by Titulo, so these titles must match the strings tested there.
            this.ListaMenuItem.Add(new ItemMenu { Titulo = "ADMITIR EMPREGADO", Icone = "\uf2C1", Tipo = ConstantesSistema.MENU_TIPO_TELA, NavigationPage = $"{NavigationPages.ESocialNavigationPage}/{NavigationPages.TelaWebViewGenerica}" });
            this.ListaMenuItem.Add(new ItemMenu { Titulo = "GESTÃO DOS EMPREGADOS", Icone = "\uf0c0", Tipo = ConstantesSistema.MENU_TIPO_TELA, NavigationPage = $"{NavigationPages.ESocialNavigationPage}/{NavigationPages.TelaWebViewGenerica}" });
            this.ListaMenuItem.Add(new ItemMenu { Titulo = "REAJUSTAR SALÁRIO", Icone = "\uf155", Tipo = ConstantesSistema.MENU_TIPO_TELA, NavigationPage = $"{NavigationPages.ESocialNavigationPage}/{NavigationPages.TelaReajustarSalario}" });
            this.ListaMenuItem.Add(new ItemMenu { Titulo = "FÉRIAS", Icone = "\uf5ca", Tipo = ConstantesSistema.MENU_TIPO_TELA, NavigationPage = $"{NavigationPages.ESocialNavigationPage}/{NavigationPages.TelaFeriasInicial}" });

            this.ListaMenuItem.Add(new ItemMenu { Titulo = "INFORME DE RENDIMENTOS", Icone = "\uf0d6", Tipo = ConstantesSistema.MENU_TIPO_TELA, NavigationPage = $"{NavigationPages.ESocialNavigationPage}/{NavigationPages.TelaInformeRendimentos}" });
         
            // URL entries carry a Url made of the base site address plus a service path, and no
            // NavigationPage.
            this.ListaMenuItem.Add(new ItemMenu { Titulo = "PERGUNTAS FREQUENTES", Tipo = ConstantesSistema.MENU_TIPO_URL, Icone = "\uf059", Url = $"{AppSettings.URL_SITE_ESOCIAL_BASE}{AppSettings.URL_SERVICOS_PERGUNTAS_FREQUENTES}" });
            this.ListaMenuItem.Add(new ItemMenu { Titulo = "ACESSO AO MANUAL", Tipo = ConstantesSistema.MENU_TIPO_URL, Icone = "\uf02d", Url = $"{AppSettings.URL_SITE_ESOCIAL_BASE}{AppSettings.URL_SERVICOS_MANUAL}" });
            this.ListaMenuItem.Add(new ItemMenu { Titulo = "SOBRE", Tipo = ConstantesSistema.MENU_TIPO_TELA, Icone = "\uf05a", NavigationPage = $"{NavigationPages.ESocialNavigationPage}/{NavigationPages.TelaSobre}" });
            // The logout path starts from RaizAplicativo instead of the navigation page, and it is
            // followed only after TrataLogout's confirmation.
            this.ListaMenuItem.Add(new ItemMenu { Titulo = "SAIR", Tipo = ConstantesSistema.MENU_TIPO_LOGOUT, Icone = "\uf52b", NavigationPage = $"{NavigationPages.RaizAplicativo}/{NavigationPages.TelaLogin}" });
        }

        private async System.Threading.Tasks.Task ExecuteSelecaoItemMenuAsync(object menuItemSelecionado)
        {
            var menuItem = menuItemSelecionado as ItemMenu;
            // Parameters are filled only for the two web-view entries; other screens navigate
            // without them.
            NavigationParameters parametros = new NavigationParameters();

            if (menuItem.Tipo == ConstantesSistema.MENU_TIPO_TELA)
            {
                // Example: tapping "GESTÃO DOS EMPREGADOS" fails this exact, case-sensitive
                // comparison and matches the next one. It then opens TelaWebViewGenerica with
                // AliasURLWebView = UrlGestaoEmpregado, titleWebView = "Gestão dos empregados" and
                // paramOrigemMenu = true.
                if (menuItem.Titulo.Equals("ADMITIR EMPREGADO"))
                {
                    parametros.Add("AliasURLWebView", EnumWebView.UrlAdmissao);
                    parametros.Add("titleWebView", "Admitir empregado");
                    parametros.Add("paramOrigemMenu", true);
                    await _navigationService.NavigateAsync(menuItem.NavigationPage, parametros);
                }
                else if (menuItem.Titulo.Equals("GESTÃO DOS EMPREGADOS"))
                {
                    parametros.Add("AliasURLWebView", EnumWebView.UrlGestaoEmpregado);
                    parametros.Add("titleWebView", "Gestão dos empregados");
                    parametros.Add("paramOrigemMenu", true);
                    await _navigationService.NavigateAsync(menuItem.NavigationPage, parametros);
                }
                else  
                    await _navigationService.NavigateAsync(menuItem.NavigationPage);
            }
            else if (menuItem.Tipo == ConstantesSistema.MENU_TIPO_LOGOUT)
            {
                await TrataLogout(menuItem);
            }
            else if (menuItem.Tipo == ConstantesSistema.MENU_TIPO_URL)
            {
                // Opens the entry's Url in the device browser through Plugin.Share and does not
                // navigate. A Tipo matching none of the three branches does nothing.
                await CrossShare.Current.OpenBrowser(menuItem.Url, null);
            }
        }

        private async System.Threading.Tasks.Task TrataLogout(ItemMenu menuItem)
        {
            // Any answer other than "Sim" returns without ending the session or navigating.
            var resposta = await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Deseja sair do aplicativo?", "Sim", "Não");

            if (resposta)
            {
                // The local session is ended before the remote logout, so it stays closed even if
                // the browser step below fails.
                _dadosSessao.FinalizarSessao();

                try
                {
                    var authUrl = new Uri(AppSettings.ObtemUrlLogoutGovbr());
                    var callbackUrl = new Uri("appesocial://aut");

                    await WebAuthenticator.AuthenticateAsync(authUrl, callbackUrl);
                }
                catch (Exception ex)
                {
                    // Errors are only logged, so the user still reaches the login screen
                    // afterwards.
                    DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogErro("Erro em LogoutGovbr com browser");
                    DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogException(ex);
                }

                await _navigationService.NavigateAsync(menuItem.NavigationPage); //Login
            }
        }

        public void NavigateHome()
        {
            // Opens TelaFolhaPagamento inside the navigation page. The returned task is not
            // awaited, so the method returns before navigation completes.
            this._navigationService.NavigateAsync($"{NavigationPages.ESocialNavigationPage}/{NavigationPages.TelaFolhaPagamento}");
        }
    }
}
