/*
 * Lets the employer schedule a worker's vacation from an acquisition period already stored in the
 * session. OnNavigatedTo must run before SalvarCommandAsync, because it loads the selected worker
 * and the period that the save path reads, and it derives the date limits the page shows.
 * SalvarCommandAsync parses the typed day count and start date, warns when the vacation runs past
 * the deadline, rejects counts above the remaining days and asks for confirmation. It then calls
 * the service, reloads the period into the session and goes back to the previous page.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;
using eSocialEmpregador.ViewModels;
using eSocialeEmpregador.Servicos;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Views;
using eSocialEmpregador.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using System.Reflection;
using Prism.Services;
using eSocialEmpregador.DadosLocais;
using ESocial.Web.Servicos.Entidades;
using eSocialEmpregador.Command;
using ESocial.Web.Servicos.Entidades.Ferias;
using Xamarin.Essentials;

namespace eSocialEmpregador.ViewModels
{
    public class TelaProgramarFeriasViewModel : ESocialBaseViewModel
    {
        /// <summary>
        /// Both are set in OnNavigatedTo from the session and read by SalvarCommandAsync, so they
        /// stay null until that navigation has happened.
        /// </summary>
        private TrabalhadorResult _trabalhador;
        private InformacoesPeriodoAquisitivoResult _periodoAquisitivoFerias;

        private bool _venderFerias;
        public bool VenderFerias { get { return _venderFerias; } set { SetProperty(ref _venderFerias, value); } }

        /// <summary>
        /// Raw text of the requested day count, parsed with int.Parse on save; an empty value
        /// counts as zero days.
        /// </summary>
        private string _quantosDias;
        public string QuantosDias { get { return _quantosDias; } set { SetProperty(ref _quantosDias, value); } }

        private string _dataInicioFerias;
        public string DataInicioFerias { get { return _dataInicioFerias; } set { SetProperty(ref _dataInicioFerias, value); } }

        /// <summary>
        /// Holds the same default start date as DataInicioFerias but month-first, while
        /// DataInicioFerias is day-first and is the value the save path parses.
        /// </summary>
        private string _dataInicioFeriasCalendario;
        public string DataInicioFeriasCalendario { get { return _dataInicioFeriasCalendario; } set { SetProperty(ref _dataInicioFeriasCalendario, value); } }

        private string _dataFimFerias;
        public string DataFimFerias { get { return _dataFimFerias; } set { SetProperty(ref _dataFimFerias, value); } }

        private string _numeroDiasDisponiveis;
        public string NumeroDiasDisponiveis { get { return _numeroDiasDisponiveis; } set { SetProperty(ref _numeroDiasDisponiveis, value); } }

        private string _dataFinalUsufruir;
        public string DataFinalUsufruir { get { return _dataFinalUsufruir; } set { SetProperty(ref _dataFinalUsufruir, value); } }

        private string _dataMinimoFeriasIniciar;
        public string DataMinimoFeriasIniciar { get { return _dataMinimoFeriasIniciar; } set { SetProperty(ref _dataMinimoFeriasIniciar, value); } }

        private string _dataMaximoFeriasIniciar;
        public string DataMaximoFeriasIniciar { get { return _dataMaximoFeriasIniciar; } set { SetProperty(ref _dataMaximoFeriasIniciar, value); } }

        private string _dataFinalFerias;
        public string DataFinalFerias { get { return _dataFinalFerias; } set { SetProperty(ref _dataFinalFerias, value); } }

        private string _dataRetornoDasFerias;
        public string DataRetornoDasFerias { get { return _dataRetornoDasFerias; } set { SetProperty(ref _dataRetornoDasFerias, value); } }

        private string _corVenderFerias1;
        public string CorVenderFerias1 { get { return _corVenderFerias1; } set { SetProperty(ref _corVenderFerias1, value); } }

        private string _corVenderFerias2;
        public string CorVenderFerias2 { get { return _corVenderFerias2; } set { SetProperty(ref _corVenderFerias2, value); } }

        public eSocialCommand SalvarCommand => new eSocialCommand(async () => await SalvarCommandAsync());
        public TelaProgramarFeriasViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDadosSettings dadosSettings, IDadosSessao dadosSessao, ITelemetria telemetria, IServicosEsocial servicosEsocial) : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            Title = "Programar Férias";
            IsBusy = false;
            // The start date defaults to two days from now, and the payment date is computed as
            // start minus two days, so the default payment date is today.
            DataInicioFerias = DateTime.Now.AddDays(2).ToString("dd/MM/yyyy");
            DataInicioFeriasCalendario = DateTime.Now.AddDays(2).ToString("MM/dd/yyyy");
        }

        public async Task SalvarCommandAsync()
        {
            IsBusy = true;
            bool confirma = false;
            // DataInicioFerias is day-first text, so it is parsed with the pt-BR culture and not
            // the device culture.
            CultureInfo culture = CultureInfo.CreateSpecificCulture("pt-BR");
            DateTimeStyles styles = DateTimeStyles.None;
            int qtdeDias = 0;

            try
            {
                // Non-numeric text makes int.Parse throw, which lands in the catch block with its
                // generic message and navigation to the list page.
                if (!string.IsNullOrEmpty(QuantosDias))
                    qtdeDias = int.Parse(QuantosDias);

                DateTime dateTime;
                // If parsing fails, the start falls back to default(DateTime), the minimum date,
                // so the deadline check below cannot trigger for it.
                DateTime dataInicioFerias = DateTime.TryParse(DataInicioFerias, culture, styles, out dateTime) ? dateTime : new DateTime();

                // The last vacation day is start plus days minus one, compared with one year after
                // the acquisition end. Example: a start three days before that deadline with 10
                // days gives a last day of start plus 9, six days past it, so the warning appears.
                if (dataInicioFerias.AddDays(qtdeDias - 1) > _periodoAquisitivoFerias.FimPeriodoAquisitivo.AddYears(1))
                {
                    confirma = await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Atenção: o período selecionado ultrapassa a data limite em que as férias devem ser usufruídas. Os dias de férias programados após essa data serão pagos em dobro. Confirma a programação de férias?", "Sim", "Não");
                    if (!confirma)
                        return;
                }

                // Counts outside the range zero to QuantidadeDiasRestantes are refused, and zero
                // passes.
                if (qtdeDias > _periodoAquisitivoFerias.QuantidadeDiasRestantes || qtdeDias < 0)
                {
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", $"Programação de férias não concluída: o número de dias de férias deve ser igual ou inferior a {_periodoAquisitivoFerias.QuantidadeDiasRestantes}.", "OK");
                    return;
                }

                // A yes on the deadline warning has already set confirma, so the user is asked
                // only once.
                if (!confirma)
                {
                    confirma = await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Deseja realmente programar as férias?", "Sim", "Não");
                }
                if (confirma)
                {
                    DateTime dataPagamento = dataInicioFerias.AddDays(-2);
                    ModelResult retorno = await _servicosEsocial.ProgramarFeriasAsync(_periodoAquisitivoFerias.IdPeriodoAquisitivo, _trabalhador.IdContrato, dataInicioFerias, dataPagamento, qtdeDias, VenderFerias);

                    if (!await RetornoServicoOK(retorno, nameof(SalvarCommandAsync)))
                        return;

                    // After a successful save, the period is fetched again and replaces the
                    // session copy, so it carries the updated remaining days.
                    InformacoesPeriodoAquisitivoResult periodoAquisitivoFerias = await _servicosEsocial.ObterPeriodoAquisitivoFeriasAsync(_trabalhador.IdContrato);

                    if (!await RetornoServicoOK(periodoAquisitivoFerias, nameof(SalvarCommandAsync)))
                        return;

                    _dadosSessao.SalvarInformacoesPeriodoAquisitivo(periodoAquisitivoFerias);

                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Férias programadas com sucesso!", "OK");
                    await _navigationService.GoBackAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a parse failure or a service error, shows a generic
                // message, is logged through the analytics service and sends the user to the
                // vacation schedule list instead of going back.
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", $"Ocorreu um erro na programação das ferias, por favor tente novamente mais tarde", "OK");
                DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogErro($"Erro em {nameof(SalvarCommandAsync)}");
                DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogException(ex);

                await _navigationService.NavigateAsync("TelaListaProgramacoesFerias");
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _trabalhador = _dadosSessao.ObterTrabalhadorSelecionado();
            _periodoAquisitivoFerias = _dadosSessao.ObterInformacoesPeriodoAquisitivo();
            NumeroDiasDisponiveis = _periodoAquisitivoFerias.QuantidadeDiasRestantes.ToString();
            // The number of days that may be sold is handed to a static member of the page class,
            // not bound through a property.
            TelaProgramarFerias.diasVendidos = _periodoAquisitivoFerias.QuantidadeDiasDisponiveisVenda;
            // The usable deadline is one year after the acquisition end, the earliest start is one
            // year after the acquisition start, and the latest start is the deadline minus the
            // remaining days. For example, 30 remaining days puts the latest start 30 days before
            // the deadline. The calendar bounds are month-first.
            DataFinalUsufruir = _periodoAquisitivoFerias.FimPeriodoAquisitivo.AddYears(1).ToString("dd/MM/yyyy");
            DataMinimoFeriasIniciar = _periodoAquisitivoFerias.InicioPeriodoAquisitivo.AddYears(1).ToString("MM/dd/yyyy");
            DataMaximoFeriasIniciar = _periodoAquisitivoFerias.FimPeriodoAquisitivo.AddYears(1).AddDays(-_periodoAquisitivoFerias.QuantidadeDiasRestantes).ToString("MM/dd/yyyy");
        }

        public bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
