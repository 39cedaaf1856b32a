/*
 * Lists past payroll competences year by year, one page at a time. The constructor fills the year
 * picker from the current year down to 2015 and selects the newest year. Unless the page is
 * returning with paramBackValoresPagos, each arrival clears the list and loads the page ending at
 * December of the selected year. Each load also sets competenciaLimite to the month before the
 * last item received, and the load-more command continues from there. Tapping an entry fetches
 * that payroll, stores it in the session and opens TelaFolhaPagamento. The values-paid icon
 * fetches the payments and passes them to TelaValoresPagos.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Services;
using eSocialEmpregador.Command;
using eSocialEmpregador.Constantes;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using eSocialeEmpregador.Servicos;
using eSocialEmpregador.Utils;
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;

namespace eSocialEmpregador.ViewModels
{
    public class TelaFolhaMesesAnterioresViewModel : ESocialBaseViewModel,
        IBackButtonAware
    {
        /// <summary>
        /// The competence where the next page starts. OnNavigatedTo seeds it with the selected year
        /// followed by "12", so year YYYY gives "YYYY12". After each non-empty load it becomes the
        /// month before the last item.
        /// </summary>
        string competenciaLimite;

        #region Commands
        /// <summary>
        /// Each read of the getter builds a new eSocialCommand instance that wraps MaisFolhasAsync.
        /// </summary>
        public eSocialCommand MaisFolhasCommand
        {
            get
            {
                return new eSocialCommand(async () => await MaisFolhasAsync());
            }
        }
        /// <summary>
        /// Bound to the year picker; it reloads the list for the newly selected year.
        /// </summary>
        public eSocialCommand SelectedIndexChangedAnoCommand
        {
            get
            {
                return new eSocialCommand(async () => await ExecuteSelecaoPickerAno());
            }
        }
        public ESocialCommand<FolhaMesesAnteriores> DetalhesFolhaCommand
        {
            get
            {
                // The lambda receives the tapped FolhaMesesAnteriores item and passes it on
                // unchanged.
                return new ESocialCommand<FolhaMesesAnteriores>(async (Folha) => await ExibirDetalhesFolhaAsync(Folha));
            }
        }
        public ESocialCommand<FolhaMesesAnteriores> ExibirValoresPagosCommand
        {
            get
            {
                return new ESocialCommand<FolhaMesesAnteriores>(async (Folha) => await ExibirValoresPagosAsync(Folha));
            }
        }
        #endregion Commands

        #region Properties

        private ObservableCollection<FolhaMesesAnteriores> _listaFolhaMesesAnteriores;
        public ObservableCollection<FolhaMesesAnteriores> ListaFolhaMesesAnteriores
        {
            get { return _listaFolhaMesesAnteriores; }
            set { SetProperty(ref _listaFolhaMesesAnteriores, value); }
        }

        /// <summary>
        /// Holds the last item built in CarregaListaAsync. After the loop, it is the entry the next
        /// page's competenciaLimite is derived from.
        /// </summary>
        private FolhaMesesAnteriores folhaMesesAnteriores;

        private ObservableCollection<string> _listaAnoAnterior;
        public ObservableCollection<string> ListaAnoAnterior
        {
            get { return _listaAnoAnterior; }
            set { SetProperty(ref _listaAnoAnterior, value); }
        }

        /// <summary>
        /// Holds the task of the most recent load that was started without an await, from either
        /// the constructor or OnNavigatedTo.
        /// </summary>
        private Task initialization;
        public Task Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        private string _anoSelectedItem;
        public string AnoSelectedItem
        {
            get { return _anoSelectedItem; }
            set
            {
                // Skips SetProperty when the picker reports the same year again.
                if (_anoSelectedItem != value)
                {
                    SetProperty(ref _anoSelectedItem, value);
                }
            }
        }

        public IDadosSessao DadosSessao { get; }

        private bool _mostrarCarregarMais;
        public bool MostrarCarregarMais
        {
            get
            {
                return _mostrarCarregarMais;
            }
            set
            {
                SetProperty(ref _mostrarCarregarMais, value);
            }
        }

        #endregion Properties

        public TelaFolhaMesesAnterioresViewModel(INavigationService navigationService,
                                          IPageDialogService pageDialogService,
                                          IDadosSettings dadosSettings,
                                          IDadosSessao dadosSessao,
                                          ITelemetria telemetria,
                                          IServicosEsocial servicosEsocial)
                    : base(navigationService,
                          pageDialogService,
                          dadosSettings,
                          telemetria,
                          dadosSessao,
                          servicosEsocial)
        {
            Title = "Meses Anteriores";

            ListaFolhaMesesAnteriores = new ObservableCollection<FolhaMesesAnteriores>();
            _listaAnoAnterior = new ObservableCollection<string>();
            // The try body of CarregarListaAnoDisponivelAsync contains no await, so the year list
            // and AnoSelectedItem are already set when the constructor returns, unless an
            // exception sends it into the catch.
            Initialization = CarregarListaAnoDisponivelAsync();
        }

        private async Task CarregarListaAnoDisponivelAsync()
        {
            IsBusy = true;
            _dadosSessao.SalvarIsBusy(true);
            try
            {
                ListaAnoAnterior.Clear();

                // Fills the list newest first: year Y, Y-1 and so on down to 2015. If the device
                // year is before 2015, the list stays empty and First() below throws into the
                // catch alert.
                int AnoAnterior = DateTime.Now.Year;
                while (AnoAnterior >= 2015)
                {
                    ListaAnoAnterior.Add(AnoAnterior.ToString());
                    AnoAnterior--;
                }

                // A default is picked only when nothing is selected yet, and it is the current
                // year because the list starts with it.
                if (AnoSelectedItem == null)
                    AnoSelectedItem = ListaAnoAnterior.First();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao carregar a lista das folhas, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro($"Erro em CarregarListaAnoDisponivelAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
                _dadosSessao.SalvarIsBusy(false);
            }
        }

        private async Task ExecuteSelecaoPickerAno()
        {
            // Clears the list first because CarregaListaAsync appends; the new year's December
            // starts a fresh list, and that load resets competenciaLimite and the load-more
            // button.
            if (AnoSelectedItem != null)
            {
                ListaFolhaMesesAnteriores.Clear();
                await CarregaListaAsync(AnoSelectedItem + "12");
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // A navigation carrying paramBackValoresPagos keeps the list exactly as it was. Any
            // other arrival clears the list, hides the load-more button and reloads from December
            // of the selected year.
            if (!parameters.ContainsKey("paramBackValoresPagos"))
            {
                ListaFolhaMesesAnteriores.Clear();
                competenciaLimite = AnoSelectedItem + "12";
                IsBusy = false;
                MostrarCarregarMais = false;

                Initialization = CarregaListaAsync(competenciaLimite);
            }
        }

        private async Task CarregaListaAsync(string competencia)
        {
            IsBusy = true;
            _dadosSessao.SalvarIsBusy(true);
            try
            {
                ListarCompetenciaResult resultado;
                // A null competence falls back to December of the current year, written as the
                // year followed by "12".
                if (competencia == null)
                {
                    resultado = await _servicosEsocial.ObterListaDeFolhasAsync(DateTime.Now.Year + "12");
                }
                else
                {
                    resultado = await _servicosEsocial.ObterListaDeFolhasAsync(competencia);
                }

                // On a not-OK result this returns before touching the list; the finally block
                // still clears both busy flags, and MostrarCarregarMais keeps its previous value.
                if (!await RetornoServicoOK(resultado, nameof(CarregaListaAsync)))
                {
                    return;
                }

                // Items are appended, never replaced, so successive load-more pages accumulate.
                // Callers that want a new list clear it before calling.
                foreach (var folha in resultado.ListaCompetencia)
                {
                    folhaMesesAnteriores = new FolhaMesesAnteriores
                    {
                        Competencia = folha.Competencia,
                        CompetenciaTexto = folha.CompetenciaTexto,
                        Situacao = folha.Situacao,
                        SituacaoRdoc = folha.SituacaoRdoc,
                        SituacaoTexto = folha.SituacaoTexto,
                        ValorPago = folha.ValorPago,
                        ListaDesmembramento = folha.ListaDesmembramento,
                        Rdocs = folha.Rdocs,
                    };
                    ListaFolhaMesesAnteriores.Add(folhaMesesAnteriores);
                    // Only on iOS, each addition is followed by a 10 ms await, so items arrive one
                    // by one; other platforms add them back to back.
                    if (Device.RuntimePlatform == Device.iOS)
                        await Task.Delay(10);
                }

                //Seta variavel para carregar no botão + meses
                // An empty page has no month to go on from, and hides the button.
                if (resultado.ListaCompetencia.Count > 0)
                    competenciaLimite = UtilData.CompetenciaAnterior(folhaMesesAnteriores.Competencia);

                //Apresenta o botão + meses anteriores
                MostrarCarregarMais = resultado.ListaCompetencia.Count > 0;
            }
            catch (Exception ex)
            {
                // After a failure the load-more button is hidden. Items already added before the
                // exception stay in the list.
                MostrarCarregarMais = false;
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao carregar a lista das folhas, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro($"Erro em CarregaListaAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                _dadosSessao.SalvarIsBusy(false);
                IsBusy = false;
            }
        }

        private async Task MaisFolhasAsync()
        {
            // Continues from competenciaLimite, which the previous load set from its last item
            // through UtilData.CompetenciaAnterior.
            await CarregaListaAsync(competenciaLimite);
        }

        private async Task ExibirDetalhesFolhaAsync(FolhaMesesAnteriores folha)
        {
            IsBusy = true;

            try
            {
                // Fetches the full payroll for the tapped competence, unlike the list entry, which
                // carries only summary fields.
                var folhaRetorno = await _servicosEsocial.ObterFolhaAsync(folha.Competencia);
                if (!await RetornoServicoOK(folhaRetorno, nameof(ExibirDetalhesFolhaAsync)))
                {
                    return;
                }

                //Verifica se é erro parcial unico na folha, para nao habilitar combos de filtro
                if (folhaRetorno.SubCodigo.Equals(StatusRetornoServico.SUB_CODIGO_MSG_INFORMATIVA))
                {
                    // For this sub-code, the filter is pinned to the tapped competence with
                    // situation Todas before saving. A null SubCodigo would throw into the catch.
                    folhaRetorno.FiltroCompetencias.Competencia = folha.Competencia;
                    folhaRetorno.FiltroCompetencias.SituacaoFolha = EnumSituacaoFolha.Todas;
                }
                // Saved to the session before the navigation, which is relative and is pushed onto
                // the current stack, so back returns to this list.
                _dadosSessao.SalvarFolhaCorrente(folhaRetorno);

                await _navigationService.NavigateAsync("TelaFolhaPagamento");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível carregar a folha de pagamento. Tente mais tarde ou utilize a aplicação web.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro($"Erro em ExibirDetalhesFolhaAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ExibirValoresPagosAsync(FolhaMesesAnteriores folha)
        {
            // A disabled icon makes the tap a no-op, without setting the busy flag.
            if (!folha.HabilitaIconeValoresPagos)
            {
                return;
            }

            IsBusy = true;

            try
            {
                var valoresPagos = await _servicosEsocial.ObterValoresPagosAsync(folha.Competencia);
                if (!await RetornoServicoOK(valoresPagos, nameof(ExibirValoresPagosAsync)))
                {
                    return;
                }

                var parametros = new NavigationParameters();
                // The target page receives the fetched result and the competence under these two
                // keys.
                parametros.Add("paramValoresPagos", valoresPagos);
                parametros.Add("paramCompetencia", folha.Competencia);

                await _navigationService.NavigateAsync("TelaValoresPagos", parametros);

            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível exibir a lista de Valores Pagos, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro($"Erro em ExibirValoresPagosAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns false on every press and does nothing else.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
