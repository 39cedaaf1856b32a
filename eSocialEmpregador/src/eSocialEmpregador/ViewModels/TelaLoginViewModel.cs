/*
 * Signs an employer in through gov.br, either by a browser flow started from LoginGovBrCommand or
 * by a deep-link token received in OnNavigatedTo. Both paths send the credential to the eSocial
 * service. On success they store the login type, user name and authentication token, build the
 * current FolhaPagamento in the session and register the push token. Only when that registration
 * returns true is the employer's NumeroInscricao stored, and the app opens the payroll screen, or
 * the December selection screen when the competence month is 12. On failure the browser path
 * usually goes back to the previous page, while the deep-link path stays on this page.
 */
using System;
using System.Threading.Tasks;
using eSocialEmpregador.Command;
using eSocialEmpregador.Constantes;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Dependencias;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Enums;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{

	public class TelaLoginViewModel : ESocialBaseViewModel, INavigatedAware
	{

		private Task initialization;
		/// <summary>
		/// Secure storage that receives the user name and, after push registration, the
		/// NumeroInscricao.
		/// </summary>
		protected readonly IDadosSeguros _dadosSeguros;
		protected bool _exibeVersaoAmbiente;
		protected string _versaoAPP;

		public bool ExibeVersaoAmbiente
		{
			get => _exibeVersaoAmbiente;
			set => SetProperty(ref _exibeVersaoAmbiente, value);
		}

		public string VersaoAPP
		{
			get => _versaoAPP;
			set => this.SetProperty(ref _versaoAPP, value);
		}

		public Task Initialization
		{
			get { return initialization; }
			set { initialization = value; }
		}
		/// <summary>
		/// A new command is built on every read of the property; each one runs the browser login.
		/// </summary>
		public eSocialCommand LoginGovBrCommand { get => new eSocialCommand(async () => await LoginGovBrAsync()); }
		public TelaLoginViewModel(
			INavigationService navigationService,
			IPageDialogService pageDialogService,
			IDadosSettings dadosSettings,
			IDadosSessao dadosSessao,
			IDadosSeguros dadosSeguros,
			ITelemetria telemetria,
			eSocialeEmpregador.Servicos.IServicosEsocial servicosEsocial) : base(
			navigationService: navigationService,
			pageDialogService: pageDialogService,
			dadosSettings: dadosSettings,
			telemetria: telemetria,
			dadosSessao: dadosSessao,
			servicosEsocial: servicosEsocial
			)
		{

			Title = "Login";
			_dadosSeguros = dadosSeguros;
			IsVisibleAlert = false;
			// The label is always built with the "(PRODUCAO)" suffix, whatever the running build
			// is, and stays hidden because ExibeVersaoAmbiente is set to false next.
			VersaoAPP = $"Versão {DependencyService.Get<IInformacaoApp>().ObtemVersao()} (PRODUCAO)";
			ExibeVersaoAmbiente = false;

		}

		public async void OnDisappearing()
		{
			// Only yields for one millisecond; no state is touched.
			await Task.Delay(1);
		}

		async Task LoginGovBrAsync()
		{
			try
			{
				// The callback URI must match the scheme the app registers, or the browser never
				// returns control to WebAuthenticator.
				WebAuthenticatorResult authResult = await WebAuthenticator.AuthenticateAsync(new Uri(AppSettings.URL_LOGIN_GOVBR), new Uri("appesocial://aut"));
				string code = "";
				// The authorization code arrives under the "code" key. If the key is absent,
				// TryGetValue sets code to null, and the next step treats null as an empty
				// code.
				authResult?.Properties.TryGetValue("code", out code);

				// A null or empty code is passed on anyway; LoginGovBrBrowserAsync turns it into
				// the failure alert.
				await LoginGovBrBrowserAsync(code);
			}
			catch (TaskCanceledException)
			{
			}
			catch (Exception ex)
			{
				// Reached for any failure except TaskCanceledException, which WebAuthenticator
				// raises when the user closes the browser; that case is ignored so that cancelling
				// stays silent.
				await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível efetuar login no momento, tente novamente mais tarde.", "OK");
				DependencyService.Get<IAnalyticsService>().LogErro("Erro em LoginGovBr com browser");
				DependencyService.Get<IAnalyticsService>().LogException(ex);
			}
		}

		/// <summary>
		/// Exchanges the authorization code for a session. Every failure branch clears IsBusy, and
		/// most of them go back to the previous page.
		/// </summary>
		async Task LoginGovBrBrowserAsync(string code)
		{
			IsBusy = true;
			try
			{
				if (!string.IsNullOrEmpty(code))
				{                    
					LoginFolhaResult resultado = await _servicosEsocial.LoginGovBrAsync(code);
					// RetornoServicoOK decides success; the method name is passed along for its
					// logging.
					if (await RetornoServicoOK(resultado, nameof(LoginGovBrBrowserAsync))) {
						_dadosSessao.SalvarTipoLogin(EnumTipoLogin.GovBr);
						// A missing name is stored as an empty string rather than null.
						resultado.Empregador.Nome = resultado.Empregador.Nome ?? "";
						await _dadosSeguros.SalvarNomeUsuarioAsync(resultado.Empregador.Nome);
						_dadosSessao.SalvarTokenAutenticacaoCorrente(resultado.Token);

						FolhaPagamento folhaPagamento = new FolhaPagamento();
						// The payroll shares the same FiltroCompetencias instance as the result,
						// so the Competencia default below also changes the result object.
						folhaPagamento.FiltroCompetencias = resultado.FiltroCompetencias;
						

						if (resultado.SubCodigo == StatusRetornoServico.SUB_CODIGO_MSG_INFORMATIVA) {
							folhaPagamento.SubCodigo = resultado.SubCodigo;
							folhaPagamento.Codigo = StatusRetornoServico.ERRO_NEGOCIO;
							folhaPagamento.Mensagem = resultado.Mensagem;
							// A null Competencia defaults to the current year followed by the
							// current month, run through ZerosEsquerda with length 2, so month 7
							// gives the year followed by "07".
							folhaPagamento.FiltroCompetencias.Competencia = folhaPagamento.FiltroCompetencias.Competencia ?? Convert.ToString(DateTime.Now.Year) + Utils.UtilFormatacao.ZerosEsquerda(Convert.ToString(DateTime.Now.Month), 2);
						}

						_dadosSessao.SalvarFolhaCorrente(folhaPagamento);
						// Navigation happens only when the server confirms push registration for
						// this NumeroInscricao; otherwise the flow stops here.
						var tokenPushRegistradoServer = await RegistrarTokenPush(resultado.Empregador.NumeroInscricao);

						if (tokenPushRegistradoServer)
						{

							await _dadosSeguros.SalvarCpfUsuarioAsync(resultado.Empregador.NumeroInscricao);
							// Competence month 12 opens the December selection screen, and every
							// other month opens the payroll screen.
							if (folhaPagamento.FiltroCompetencias.DataCompetencia.Month != 12)
							{
								await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaFolhaPagamento");
							}
							else
							{
								await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaSelecionarFolhaDezembro");
							}							
						}
					}
					else {
						IsBusy = false;
						// When the service message holds an "href" link the page stays open, so
						// the user can still see it; other failures go back.
						if (!ContemLink(resultado)) {
							await _navigationService.GoBackAsync();
						}
					}
				}
				else
				{
					IsBusy = false;
					await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível efetuar login no momento, tente novamente mais tarde.", "OK");
					DependencyService.Get<IAnalyticsService>().LogErro("Erro em LoginGovBrBrowserAsync.");
					await _navigationService.GoBackAsync();
				}
			}
			catch (Exception ex)
			{
				IsBusy = false;
				await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível efetuar login no momento, tente novamente mais tarde.", "OK");
				DependencyService.Get<IAnalyticsService>().LogErro("Erro em LoginGovBrBrowserAsync");
				DependencyService.Get<IAnalyticsService>().LogException(ex);
				await _navigationService.GoBackAsync();
			}
		}

		/// <summary>
		/// True only for a non-null result whose non-empty Mensagem contains the text "href".
		/// </summary>
		private bool ContemLink(LoginFolhaResult resultado) {
			return resultado != null && !string.IsNullOrEmpty(resultado.Mensagem) && resultado.Mensagem.Contains("href");
		}

		/// <summary>
		/// Same session setup as the browser path, started from a deep-link token. A failed service
		/// result only clears IsBusy and does not navigate back, and an exception shows its own
		/// alert.
		/// </summary>
		async Task LoginGovBrDeepLinkAsync(string token)
		{
			IsBusy = true;
			try
			{
				LoginFolhaResult resultado = await _servicosEsocial.LoginGovBrDeepLinkAsync(token);
				if (await RetornoServicoOK(resultado, nameof(LoginGovBrDeepLinkAsync))) {

					_dadosSessao.SalvarTipoLogin(EnumTipoLogin.GovBrDeepLink);
					resultado.Empregador.Nome = resultado.Empregador.Nome ?? "";
					await _dadosSeguros.SalvarNomeUsuarioAsync(resultado.Empregador.Nome);
					_dadosSessao.SalvarTokenAutenticacaoCorrente(resultado.Token);

					FolhaPagamento folhaPagamento = new FolhaPagamento();
					folhaPagamento.FiltroCompetencias = resultado.FiltroCompetencias;

					if (resultado.SubCodigo == StatusRetornoServico.SUB_CODIGO_MSG_INFORMATIVA)
					{
						folhaPagamento.SubCodigo = resultado.SubCodigo;
						folhaPagamento.Codigo = StatusRetornoServico.ERRO_NEGOCIO;
						folhaPagamento.Mensagem = resultado.Mensagem;
						folhaPagamento.FiltroCompetencias.Competencia = folhaPagamento.FiltroCompetencias.Competencia ?? Convert.ToString(DateTime.Now.Year) + Utils.UtilFormatacao.ZerosEsquerda(Convert.ToString(DateTime.Now.Month), 2);
					}

					_dadosSessao.SalvarFolhaCorrente(folhaPagamento);
					var tokenPushRegistradoServer = await RegistrarTokenPush(resultado.Empregador.NumeroInscricao);

					if (tokenPushRegistradoServer)
					{                        
						await _dadosSeguros.SalvarCpfUsuarioAsync(resultado.Empregador.NumeroInscricao);
						if (folhaPagamento.FiltroCompetencias.DataCompetencia.Month != 12)
							await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaFolhaPagamento");
						else
							await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaSelecionarFolhaDezembro");

					}
				}
				else {
					// No alert or back navigation here; any message to the user comes from
					// RetornoServicoOK.
					IsBusy = false;
				}
			}
			catch (Exception ex)
			{
				await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro no processo de Login Único. Tente novamente mais tarde.", "OK");
				DependencyService.Get<IAnalyticsService>().LogErro("[" + GetType().Name + "]");
				DependencyService.Get<IAnalyticsService>().LogException(ex);
				IsBusy = false;
			}
		}        

		/// <summary>
		/// The deep-link login starts only when the navigation parameters carry
		/// PARAM_DEEP_LINK_TOKEN; its value is converted with ToString before use.
		/// </summary>
		public override async void OnNavigatedTo(INavigationParameters parameters)
		{

			if (parameters != null && parameters.ContainsKey(ConstantesSistema.PARAM_DEEP_LINK_TOKEN))
			{
			
				var token = parameters[ConstantesSistema.PARAM_DEEP_LINK_TOKEN].ToString();
				await LoginGovBrDeepLinkAsync(token);
			}
		}
	}
}
