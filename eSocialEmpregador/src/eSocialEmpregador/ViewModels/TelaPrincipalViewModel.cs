/*
 * Shows the current payroll as one card per worker, built from the FolhaPagamento held in the
 * session, with arrows to step between cards and commands that open rubric editing or contract
 * data for the card on screen. CarregarEmpregadosAsync runs when OnNavigatedTo gets a true
 * "rubricasAlteradas" or "carregardetalhes" flag. It splits each worker's first receipt into
 * earnings, deductions and informative rubrics, totals them, updates the Empregados collection in
 * place and then chooses the selected card. Before leaving for another screen the selected index
 * is written to the session, so the next load restores that card instead of looking up the
 * session's current contract.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using eSocialEmpregador.Command;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using eSocialEmpregador.Utils;
using eSocialeEmpregador.EntidadesSimplificadas;
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
	public class TelaPrincipalViewModel : ESocialBaseViewModel, IBackButtonAware
	{
		protected INomesRubricasReduzidos _nomesRubricasReduzidos;

		/// <summary>
		/// Re-read from the session by both CarregarEmpregadosAsync and SelecionaEmpregado, so it
		/// always reflects the latest stored payroll.
		/// </summary>
		FolhaPagamento folhaPagamento;
		/// <summary>
		/// Holds -1 until a first selection finds workers; while it stays -1 the selection is
		/// looked up by contract, and after that it comes from the session.
		/// </summary>
		int indexEmpregado;

		ObservableCollection<Empregado> _listaEmpregados;
		bool _isVisibleIndicador;
		int _empregadoSelecionado;

		string _mesFolhaExtensoFormatado;
		string _anoFolhaFormatado;
		string _totalGuiaFormatado;
		string _totalLiquidoFormatado;

		private bool _isEnableEmpregadoAnterior;
		private bool _isEnableEmpregadoPosterior;
		private Color _corBotaoEditar;

		public ObservableCollection<Empregado> Empregados
		{
			get { return _listaEmpregados; }
			set { this.SetProperty(ref _listaEmpregados, value); }
		}

		public bool IsVisibleIndicador
		{
			get { return _isVisibleIndicador; }
			set { this.SetProperty(ref _isVisibleIndicador, value); }
		}

		public int EmpregadoSelecionado
		{
			get { return _empregadoSelecionado; }
			set
			{
				// A value of -1 is ignored, so the previous selection and arrow states remain.
				if (value != -1)
				{
					this.SetProperty(ref _empregadoSelecionado, value);
					HabilitaDesabilitaSetasNavegacao();
				}

			}

		}

		public string MesFolhaExtensoFormatado
		{
			get { return _mesFolhaExtensoFormatado; }
			set { this.SetProperty(ref _mesFolhaExtensoFormatado, value); }
		}
		public string AnoFolhaFormatado
		{
			get { return _anoFolhaFormatado; }
			set { this.SetProperty(ref _anoFolhaFormatado, value); }
		}
		public string TotalGuiaFormatado
		{
			get { return _totalGuiaFormatado; }
			set { this.SetProperty(ref _totalGuiaFormatado, value); }
		}
		public string TotalLiquidoFormatado
		{
			get { return _totalLiquidoFormatado; }
			set { this.SetProperty(ref _totalLiquidoFormatado, value); }
		}

		public bool IsEnableEmpregadoAnterior
		{
			get { return _isEnableEmpregadoAnterior; }
			set { this.SetProperty(ref _isEnableEmpregadoAnterior, value); }
		}

		public bool IsEnableEmpregadoPosterior
		{
			get { return _isEnableEmpregadoPosterior; }
			set { this.SetProperty(ref _isEnableEmpregadoPosterior, value); }
		}

		public Color CorBotaoEditar
		{
			get { return _corBotaoEditar; }
			set { this.SetProperty(ref _corBotaoEditar, value); }
		}

		public eSocialCommand ProximoEmpregadoCommand { get => new eSocialCommand(() => NavegarEmpregado(1), NavegarProxEmpregadoCanExecute); }

		public eSocialCommand EmpregadoAnteriorCommand { get => new eSocialCommand(() => NavegarEmpregado(-1), NavegarEmpregadoAntCanExecute); }
		public eSocialCommand EditarCommand { get => new eSocialCommand(async () => await EditarCommandAsync(), CanExecuteEditarCommand); }

		public eSocialCommand DadosContratuaisCommand { get => new eSocialCommand(async () => await DadosContratuaisCommandAsync()); }

		public TelaPrincipalViewModel(
			INavigationService navigationService,
			IPageDialogService pageDialogService,
			IDadosSettings dadosSettings,
			IDadosSessao dadosSessao,
			ITelemetria telemetria,
			eSocialeEmpregador.Servicos.IServicosEsocial servicosEsocial,
			INomesRubricasReduzidos nomesRubricasReduzidos) : base(
			navigationService: navigationService,
			pageDialogService: pageDialogService,
			dadosSettings: dadosSettings,
			telemetria: telemetria,
			dadosSessao: dadosSessao,
			servicosEsocial: servicosEsocial
			)
		{
			Title = "FOLHA DE PAGAMENTO";
			_listaEmpregados = new ObservableCollection<Empregado>();
			_nomesRubricasReduzidos = nomesRubricasReduzidos;
			indexEmpregado = -1;
		}

		bool CanExecuteEditarCommand()
		{
			FolhaPagamento folha;
			bool retorno;

			folha = _dadosSessao.ObterFolhaPagamentoCorrente();
			// Editing is allowed when no payroll is stored or its situation is anything but
			// Encerrado; a null FiltroCompetencias also allows editing.
			retorno = folha == null || folha.FiltroCompetencias?.SituacaoFolha != ESocial.Web.Servicos.Entidades.EnumSituacaoFolha.Encerrado;

			// Besides returning the flag, this updates the button colour: the dark green resource
			// when enabled, LightGray when not.
			CorBotaoEditar = retorno ? (Color)(OnPlatform<Color>)Application.Current.Resources["CorVerdeEscuroTituloBotao"] : Color.LightGray;

			return retorno;
		}

		bool NavegarEmpregadoAntCanExecute()
		{
			return EmpregadoSelecionado > 0;
		}

		bool NavegarProxEmpregadoCanExecute()
		{
			// With 3 cards, index 2 gives 2 < 2, false, so the last card disables the forward
			// arrow.
			return EmpregadoSelecionado < Empregados.Count - 1;
		}

		public void NavegarEmpregado(int navegacao)
		{

			var emprSel = EmpregadoSelecionado;
			var emprSelNav = emprSel + navegacao;
			// ElementAtOrDefault returns null for an index below 0 or past the end, so a step
			// beyond either end leaves the selection unchanged.
			var empr = Empregados?.ElementAtOrDefault(emprSelNav);

			if (empr != null)
			{
				EmpregadoSelecionado = emprSelNav;
			}

			HabilitaDesabilitaSetasNavegacao();
		}

		/// <summary>
		/// Sets which card is shown once the collection is filled.
		/// </summary>
		private void SelecionaEmpregado()
		{

			folhaPagamento = _dadosSessao.ObterFolhaPagamentoCorrente();

			if (indexEmpregado == -1)
			{
				// Every worker advances indexEmpregado, so the match on IdContratoCorrente selects
				// its position. For example, with three workers and the current contract second,
				// the selection becomes 1 and indexEmpregado ends at 2. With no match the
				// selection is left as it was, and with duplicate matches the last one wins.
				foreach (TrabalhadorFolha trab in folhaPagamento.FiltroCompetencias.ListaTrabalhadorFolha)
				{
					indexEmpregado++;

					if (trab.IdContrato == folhaPagamento.IdContratoCorrente)
						EmpregadoSelecionado = indexEmpregado;
				}
			}
			else {
				// Restores the index saved by EditarCommandAsync or DadosContratuaisCommandAsync
				// before they navigated away.
				indexEmpregado = _dadosSessao.ObterIndiceEmpregadoSelecionadoCarrouselFolha();
				EmpregadoSelecionado = indexEmpregado;
			}

			IsVisibleIndicador = true;
		}

		private void HabilitaDesabilitaSetasNavegacao()
		{
			IsEnableEmpregadoAnterior = EmpregadoSelecionado > 0;
			// Empregados?.Count - 1 is a nullable int, so a null collection compares as false and
			// disables the forward arrow.
			IsEnableEmpregadoPosterior = EmpregadoSelecionado < (Empregados?.Count - 1);
		}

		/// <summary>
		/// Rebuilds the cards from the session payroll and fills the header and total labels.
		/// </summary>
		public async Task CarregarEmpregadosAsync()
		{
			decimal totalLiquido = 0;
			int indiceEmpregado = 0;

			folhaPagamento = _dadosSessao.ObterFolhaPagamentoCorrente();

			// With no stored payroll the method alerts and returns, and the previous cards and
			// labels stay as they were.
			if (folhaPagamento == null)
			{
				await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível carregar a folha de pagamento. Tente mais tarde ou utilize a aplicação web.", "OK");

				DependencyService.Get<IAnalyticsService>().LogErro("Erro em CarregaFolhaAsync - A folha de pagamento está vazia");
				return;
			}

			MesFolhaExtensoFormatado = folhaPagamento.MesFolhaExtensoFormatado;
			AnoFolhaFormatado = folhaPagamento.AnoFolhaFormatado;
			TotalGuiaFormatado = folhaPagamento.TotalGuiaFormatado;
			Title = "Folha de " + MesFolhaExtensoFormatado + " | " + AnoFolhaFormatado;

			Empregado empregadoFolha;
			eSocialeEmpregador.EntidadesSimplificadas.RubricaPagamentos rubricaPagamentos;
			string descReduzida;

			try
			{

				foreach (TrabalhadorFolha emp in folhaPagamento.FiltroCompetencias.ListaTrabalhadorFolha)
				{

					empregadoFolha = new Empregado();

					empregadoFolha.Nome = emp.Nome;
					empregadoFolha.IdContrato = emp.IdContrato;
					empregadoFolha.ListaVencimentos = new List<eSocialeEmpregador.EntidadesSimplificadas.RubricaPagamentos>();
					empregadoFolha.ListaDescontos = new List<eSocialeEmpregador.EntidadesSimplificadas.RubricaPagamentos>();
					empregadoFolha.ListaInformativa = new List<eSocialeEmpregador.EntidadesSimplificadas.RubricaPagamentos>();

					empregadoFolha.IsVisibleVencimento = false;
					empregadoFolha.IsVisibleDesconto = false;
					empregadoFolha.IsVisibleInformativa = false;

					// Only the first receipt is read. An empty list throws and lands in the catch
					// below, which shows the load-failure alert.
					ReciboPagamento rec = emp.RemuneracaoWeb.RecibosPagamento[0];

					empregadoFolha.VlrTotalVencimentos = 0;
					empregadoFolha.VlrTotalDescontos = 0;
					empregadoFolha.VlrTotalInformativa = 0;

					foreach (RemuneracaoRubrica rem in rec.Rubricas)
					{

						// When DescricaoReduzida returns "Erro", each branch below falls back to
						// the rubric's full description.
						descReduzida = _nomesRubricasReduzidos.DescricaoReduzida(rem.Rubrica.CodigoSped);

						// Rubrics with ExibeInterface false match no branch, so they count in no
						// list and no total.
						if (rem.Rubrica.Tipo == TipoRubrica.Vencimento && (rem.Rubrica.ExibeInterface) && !rem.Rubrica.RubricaInformativa)
						{
							rubricaPagamentos = new eSocialeEmpregador.EntidadesSimplificadas.RubricaPagamentos
							{
								TpRubrica = rem.Rubrica.Tipo,
								DscRubrica = descReduzida.CompareTo("Erro") == 0 ? rem.Rubrica.Descricao : descReduzida,
								VlrRubrica = rem.Valor,
								Codigo = rem.Rubrica.CodigoSped
							};
							empregadoFolha.VlrTotalVencimentos += rem.Valor;
							empregadoFolha.ListaVencimentos.Add(rubricaPagamentos);
							empregadoFolha.IsVisibleVencimento = true;
						}
						else if (rem.Rubrica.Tipo == TipoRubrica.Desconto && rem.Rubrica.ExibeInterface && !rem.Rubrica.RubricaInformativa)
						{
							rubricaPagamentos = new eSocialeEmpregador.EntidadesSimplificadas.RubricaPagamentos
							{
								TpRubrica = rem.Rubrica.Tipo,
								DscRubrica = descReduzida.CompareTo("Erro") == 0 ? rem.Rubrica.Descricao : descReduzida,
								VlrRubrica = rem.Valor,
								Codigo = rem.Rubrica.CodigoSped
							};
							empregadoFolha.VlrTotalDescontos += rem.Valor;
							empregadoFolha.ListaDescontos.Add(rubricaPagamentos);
							empregadoFolha.IsVisibleDesconto = true;
						}
						else if (rem.Rubrica.ExibeInterface && rem.Rubrica.RubricaInformativa)
						{
							rubricaPagamentos = new eSocialeEmpregador.EntidadesSimplificadas.RubricaPagamentos
							{
								TpRubrica = rem.Rubrica.Tipo,
								DscRubrica = descReduzida.CompareTo("Erro") == 0 ? rem.Rubrica.Descricao : descReduzida,
								VlrRubrica = rem.Valor,
								Codigo = rem.Rubrica.CodigoSped
							};
							empregadoFolha.VlrTotalInformativa += rem.Valor;
							empregadoFolha.ListaInformativa.Add(rubricaPagamentos);
							empregadoFolha.IsVisibleInformativa = true;
						}
					}

					empregadoFolha.DtPagamento = rec.DataPagamento;
					// Net is earnings minus deductions. For example, 1500 and 100 in earnings with
					// 120 in deductions give 1480.
					empregadoFolha.VlrTotalLiquido = empregadoFolha.VlrTotalVencimentos - empregadoFolha.VlrTotalDescontos;
					totalLiquido += empregadoFolha.VlrTotalLiquido;

					// Existing cards are replaced in place by position, and extra ones are
					// appended. After a reload with fewer workers, the surplus cards are removed
					// below.
					if (Empregados.Count > indiceEmpregado)
					{
						Empregados[indiceEmpregado] = empregadoFolha;
					}
					else
					{
						Empregados.Add(empregadoFolha);
					}

					indiceEmpregado++;

				}

				// Drops the surplus trailing cards. For example, a reload that goes from 4 cards
				// to 3 workers leaves indiceEmpregado at 3 and removes position 3.
				while (Empregados.Count > indiceEmpregado)
					Empregados.RemoveAt(indiceEmpregado);

				TotalLiquidoFormatado = UtilFormatacao.FormataNumeroComMoeda(totalLiquido);

				// Runs after the collection reaches its final size, so the chosen index and the
				// arrow states match the cards present.
				SelecionaEmpregado();
			}
			catch (Exception ex)
			{
				await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível carregar a folha de pagamento. Tente mais tarde ou utilize a aplicação web.", "OK");
				DependencyService.Get<IAnalyticsService>().LogErro("Erro em CarregaFolhaAsync");
				DependencyService.Get<IAnalyticsService>().LogException(ex);
			}

		}

		public DelegateCommand<Empregado> RubricasCommand
		{
			get
			{
				return new DelegateCommand<Empregado>(async (Empregado empregado) => await RubricasAsync(empregado));
			}
		}

		public async Task RubricasAsync(Empregado empregado)
		{
			await _pageDialogService.DisplayAlertAsync("Titulo", "Mensagem de exemplo, para teste de um commad " + empregado.Nome, "OK");
		}

		public override async void OnNavigatedTo(INavigationParameters parameters)
		{
			// Each true flag triggers its own load, so both flags together rebuild the cards
			// twice.
			if (parameters != null && parameters.ContainsKey("rubricasAlteradas"))
			{
				if ((bool)parameters["rubricasAlteradas"])
				{
					await CarregarEmpregadosAsync();
				}
			}

			if (parameters != null && parameters.ContainsKey("carregardetalhes"))
			{
				if ((bool)parameters["carregardetalhes"])
				{
					await CarregarEmpregadosAsync();
				}
			}
		}

		public async Task EditarCommandAsync()
		{
			// With no card loaded (no payroll, or one that failed to load) there is no worker to edit.
			if (Empregados.Count == 0)
				return;

			// The saved index lets SelecionaEmpregado restore this card when the payroll reloads
			// on return.
			var contratoEmpregadoSel = Empregados[EmpregadoSelecionado].IdContrato;
			_dadosSessao.SalvarIndiceEmpregadoSelecionadoCarrouselFolha(EmpregadoSelecionado);

			var parametros = new NavigationParameters();
			parametros.Add("IdContratoEmpregadoSelecionado", contratoEmpregadoSel);

			await _navigationService.NavigateAsync("TelaEdicaoRubricas", parametros);

		}

		public async Task DadosContratuaisCommandAsync()
		{
			IsBusy = true;
			try
			{
				// The current salary data is fetched for the selected contract before the
				// contract-data screen opens.
				var contratoEmpregadoSel = Empregados[EmpregadoSelecionado].IdContrato;
				AlterarSalarioResult alterarSalarioResult = await _servicosEsocial.ObterAlterarSalarioAsync(contratoEmpregadoSel.ToString());
				// On a failed result the method returns, and the finally block still clears
				// IsBusy.
				if (!await RetornoServicoOK(alterarSalarioResult, nameof(DadosContratuaisCommandAsync))) {
					return;
				}
                // The contract id is set on the readjustment before it goes into the session,
                // where the next screen reads it.
                alterarSalarioResult.ReajusteSalarioTrabalhador.IdContrato = contratoEmpregadoSel;

                _dadosSessao.SalvarReajusteSalario(alterarSalarioResult.ReajusteSalarioTrabalhador);
                _dadosSessao.SalvarIndiceEmpregadoSelecionadoCarrouselFolha(EmpregadoSelecionado);

				var parametros = new NavigationParameters();
				parametros.Add("IdContratoEmpregadoSelecionado", contratoEmpregadoSel);

				await _navigationService.NavigateAsync("TelaDadosContratuais", parametros);
				IsBusy = false;
			}
			catch (Exception ex)
			{
				// The alert refers to the salary because this flow prepares the salary-editing
				// data.
				await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O Salário não foi editado, um erro ocorreu, favor tentar novamente mais tarde.", "OK");
				DependencyService.Get<IAnalyticsService>().LogErro("Erro ao Recuperar salario atual para edição");
				DependencyService.Get<IAnalyticsService>().LogException(ex);
			}
			finally
			{
				IsBusy = false;
			}
		}

		//Metodo para impedir usuario de navegar pra voltar no app
		public bool OnBackButtonPressed() => false;
	}
}
