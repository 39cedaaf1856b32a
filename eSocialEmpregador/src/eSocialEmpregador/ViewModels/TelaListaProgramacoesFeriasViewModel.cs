/*
 * Shows the vacation schedules of the worker selected in the session, along with that worker's
 * acquisition period and remaining days, and lets the user issue a receipt PDF, delete a schedule
 * or move on to schedule another one. The session is the shared store: OnNavigatedTo reads the
 * period data and the selected worker from it. After a deletion, the refreshed period is written
 * back to the session, and then the list and header are rebuilt from it. ProgramarFeriasAsync also
 * writes the current period to the session before opening TelaProgramarFerias. IsBusy starts true
 * and is first cleared when OnNavigatedTo rebuilds the list.
 */
using ESocial.Web.Servicos.Entidades.Ferias;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.Command;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Helpers;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using eSocialeEmpregador.Servicos;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
    public class TelaListaProgramacoesFeriasViewModel : ESocialBaseViewModel
    {
        /// <summary>
        /// Acquisition period shown on screen; it is reassigned from the session whenever the list
        /// or header is rebuilt, and from the service after a deletion.
        /// </summary>
        InformacoesPeriodoAquisitivoResult _periodoAquisitivoFerias;
        /// <summary>
        /// Selected worker, set in OnNavigatedTo; its IdContrato is needed to reload the period
        /// after a deletion.
        /// </summary>
        TrabalhadorResult _trabalhador;
        private ObservableCollection<PeriodoFerias> _listaPeriodoFerias;
        private string _nomeTrabalhador;
        private string _dataInicialPeriodoAquisitivo;
        private string _dataFinalPeriodoAquisitivo;
        private string _quantidadeDiasDisponiveis;
        private string _dataFinalUsufruir;
        private bool _isVisibleLabelFeriasProgramadas;
        private bool _isVisibleBotaoProgramar;
        private string _lblDiasDisponiveisProgramacao;

        public ObservableCollection<PeriodoFerias> ListaPeriodoFerias { get => _listaPeriodoFerias; set => SetProperty(ref _listaPeriodoFerias, value); }

        public string NomeTrabalhador { get => _nomeTrabalhador; set => SetProperty(ref _nomeTrabalhador, value); }
        public string DataInicialPeriodoAquisitivo { get => _dataInicialPeriodoAquisitivo; set => SetProperty(ref _dataInicialPeriodoAquisitivo, value); }
        public string DataFinalPeriodoAquisitivo { get => _dataFinalPeriodoAquisitivo; set => SetProperty(ref _dataFinalPeriodoAquisitivo, value); }
        public string QuantidadeDiasDisponiveis { get => _quantidadeDiasDisponiveis; set => SetProperty(ref _quantidadeDiasDisponiveis, value); }
        public string DataFinalUsufruir { get => _dataFinalUsufruir; set => SetProperty(ref _dataFinalUsufruir, value); }
        public bool IsVisibleLabelFeriasProgramadas { get => _isVisibleLabelFeriasProgramadas; set => SetProperty(ref _isVisibleLabelFeriasProgramadas, value); }
        public bool IsVisibleBotaoProgramar { get => _isVisibleBotaoProgramar; set => SetProperty(ref _isVisibleBotaoProgramar, value); }
        public string LblDiasDisponiveisProgramacao { get => _lblDiasDisponiveisProgramacao; set => SetProperty(ref _lblDiasDisponiveisProgramacao, value); }

        public eSocialCommand ProgramarFeriasCommand => new eSocialCommand(async () => await ProgramarFeriasAsync());
        /// <summary>
        /// Both row commands receive the tapped PeriodoFerias as their parameter.
        /// </summary>
        public ESocialCommand<PeriodoFerias> EmitirReciboCommand => new ESocialCommand<PeriodoFerias>(async (PeriodoFerias periodoFerias) => await EmitirReciboAsync(periodoFerias));
        public ESocialCommand<PeriodoFerias> ExcluirPeriodoFeriasCommand => new ESocialCommand<PeriodoFerias>(async (PeriodoFerias periodoFerias) => await ExcluirFeriasAsync(periodoFerias));

        public TelaListaProgramacoesFeriasViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDadosSettings dadosSettings, IDadosSessao dadosSessao, ITelemetria telemetria, IServicosEsocial servicosEsocial)
            : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            Title = "Férias";
            // The page stays busy from construction until OnNavigatedTo builds the list, since
            // nothing is loaded before then.
            IsBusy = true;
            _listaPeriodoFerias = new ObservableCollection<PeriodoFerias>();
        }

        private async Task EmitirReciboAsync(PeriodoFerias periodoFerias)
        {

            // The receipt is written to disk, so on Android the permission check comes first; a
            // refusal returns before IsBusy is set.
            if (Device.RuntimePlatform == "Android")
            {
                //verificar permissão de memória do aplicativo
                bool permissaoMemoria = await _dadosSettings.CheckPermissionArmazenamento();
                if (!permissaoMemoria)
                {
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o recibo do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                    return;
                }
            }
            IsBusy = true;
            try
            {
                // IdProgramacao identifies the schedule whose advance-payment receipt is
                // requested.
                long idFerias = periodoFerias.IdProgramacao;
                ReciboFeriasResult reciboFerias = await _servicosEsocial.EmitirReciboAdiantamentoFeriasAsync(idFerias);
                if (!await RetornoServicoOK(reciboFerias, nameof(EmitirReciboAsync)))
                    return;


                if (reciboFerias != null)
                {
                    // The receipt bytes are saved under reciboFerias followed by the schedule id;
                    // for example, id 7 gives reciboFerias7.pdf. The path is stored in the session
                    // before VisualizarPDF opens.
                    byte[] byteArray = reciboFerias.ReciboFerias;
                    string nomeArquivo = $"reciboFerias{periodoFerias.IdProgramacao}.pdf";
                    var dependency = DependencyService.Get<ILocalFileProvider>();
                    string caminho = dependency.SaveFileToDisk(byteArray, nomeArquivo);
                    _dadosSessao.SalvarCaminhoPDF(caminho);
                    await _navigationService.NavigateAsync("VisualizarPDF");
                    return;
                }
            }
            catch (UnauthorizedAccessException uaex)
            {
                // A denied file write is reported as the missing storage permission instead of a
                // general failure.
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EmitirReciboAsync");
                DependencyService.Get<IAnalyticsService>().LogException(uaex);
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o recibo de férias do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                return;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O recibo de férias do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EmitirReciboAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
                return;
            }
            finally { IsBusy = false; }
        }

        private async Task ExcluirFeriasAsync(PeriodoFerias periodoFerias)
        {
            try
            {
                // Busy is set before the confirmation, so the page stays busy while the dialog is
                // open; answering Não skips everything, and finally clears the flag.
                IsBusy = true;
                bool resposta = await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Deseja realmente excluir esta programação de férias?", "Sim", "Não");
                if (resposta)
                {
                    // If RetornoServicoOK rejects the deletion or the reload that follows it, the
                    // method returns and the list on screen stays unchanged.
                    ModelResult retorno = await _servicosEsocial.ExcluirFeriasAsync(periodoFerias.IdProgramacao);
                    if (!await RetornoServicoOK(retorno, nameof(ExcluirFeriasAsync)))
                        return;

                    // The period is fetched again because removing a schedule changes the
                    // remaining days; this reads _trabalhador, so OnNavigatedTo must have run
                    // first.
                    _periodoAquisitivoFerias = await _servicosEsocial.ObterPeriodoAquisitivoFeriasAsync(_trabalhador.IdContrato);
                    if (!await RetornoServicoOK(_periodoAquisitivoFerias, nameof(ExcluirFeriasAsync)))
                        return;

                    // Saving to the session has to come before the two calls below, because both
                    // read the period from the session, not from this field.
                    _dadosSessao.SalvarInformacoesPeriodoAquisitivo(_periodoAquisitivoFerias);
                    // AtualizarListaPeriodosFerias ends by clearing IsBusy, so the busy state is
                    // already off before finally runs.
                    AtualizarListaPeriodosFerias();
                    CarregarPeriodoAquisitivo(_trabalhador);
                }
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao tentar excluir as férias. Tente novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em ExcluirFeriasAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally { IsBusy = false; }
        }

        private void AtualizarListaPeriodosFerias()
        {
            // This is a synchronous rebuild from the session copy; each service period is copied
            // field by field into a new PeriodoFerias for binding.
            IsBusy = true;
            _periodoAquisitivoFerias = _dadosSessao.ObterInformacoesPeriodoAquisitivo();

            ListaPeriodoFerias.Clear();
            foreach (PeriodoFeriasResult periodo in _periodoAquisitivoFerias.PeriodosFerias)
            {
                var periodoFerias = new PeriodoFerias();
                periodoFerias.DataFim = periodo.DataFim;
                periodoFerias.DataInicio = periodo.DataInicio;
                periodoFerias.DiasVendidos = periodo.DiasVendidos;
                periodoFerias.DataLimitePagtoAntecipacao = periodo.DataLimitePagtoAntecipacao;
                periodoFerias.IdProgramacao = periodo.IdProgramacao;
                periodoFerias.Tipo = periodo.Tipo;
                periodoFerias.ValorDaVenda = periodo.ValorDaVenda;
                periodoFerias.ValorTotal = periodo.ValorTotal;
                ListaPeriodoFerias.Add(periodoFerias);
            }
            // The label above the list shows only when at least one schedule exists.
            if (ListaPeriodoFerias.Count > 0)
                IsVisibleLabelFeriasProgramadas = true;
            else
                IsVisibleLabelFeriasProgramadas = false;
            IsBusy = false;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The list is rebuilt first and the header last, and both read from the session.
            AtualizarListaPeriodosFerias();

            // The worker is taken from the session; its name is bound through NomeTrabalhador, and
            // the object is kept for reloads after deletions.
            _trabalhador = _dadosSessao.ObterTrabalhadorSelecionado();
            NomeTrabalhador = _trabalhador.Nome;

            CarregarPeriodoAquisitivo(_trabalhador);
        }

        private void CarregarPeriodoAquisitivo(TrabalhadorResult trabalhador)
        {
            // The period is re-read from the session on each call, so the header follows the
            // latest saved period; dates are formatted as day/month/year.
            _periodoAquisitivoFerias = _dadosSessao.ObterInformacoesPeriodoAquisitivo();
            DataInicialPeriodoAquisitivo = _periodoAquisitivoFerias.InicioPeriodoAquisitivo.ToString("dd/MM/yyyy");
            DataFinalPeriodoAquisitivo = _periodoAquisitivoFerias.FimPeriodoAquisitivo.ToString("dd/MM/yyyy");
            // The deadline to take the vacation is one year after the acquisition period ends; for
            // example, an end date of 14/03/2024 is shown as 14/03/2025.
            DataFinalUsufruir = _periodoAquisitivoFerias.FimPeriodoAquisitivo.AddYears(1).ToString("dd/MM/yyyy");
            QuantidadeDiasDisponiveis = _periodoAquisitivoFerias.QuantidadeDiasRestantes.ToString();

            // The unit text is " dia" for one day and " dias" otherwise, zero included; the
            // schedule button shows only while days remain.
            if (_periodoAquisitivoFerias.QuantidadeDiasRestantes > 0)
            {
                LblDiasDisponiveisProgramacao = _periodoAquisitivoFerias.QuantidadeDiasRestantes == 1 ? " dia" : " dias";
                IsVisibleBotaoProgramar = true;
            }
            else
            {
                LblDiasDisponiveisProgramacao = " dias";
                IsVisibleBotaoProgramar = false;
            }
        }

        private async Task ProgramarFeriasAsync()
        {
            // The current period, including any refresh after a deletion, is stored in the session
            // before TelaProgramarFerias opens.
            _dadosSessao.SalvarInformacoesPeriodoAquisitivo(_periodoAquisitivoFerias);
            await _navigationService.NavigateAsync("TelaProgramarFerias");
        }

        public bool OnBackButtonPressed()
        {
            return false; // keeps back behavior
        }
    }
}
