/*
 * Loads the years that have income statements and the workers for each year, lets the user pick a
 * year, and turns a chosen worker's statement into a PDF that is opened on the VisualizarPDF page.
 * The constructor starts CarregarListaAnoDisponivelAsync, which fetches one filter result, fills
 * the year list, selects the first year when none is selected and then fills the worker list.
 * Later year changes go through ExecuteSelecaoPickerAnoInforme, which rebuilds the worker list
 * from that same cached filter result without calling the service again. Busy state is kept both
 * in IsBusy and in the session through SalvarIsBusy, and once the loading or download methods set
 * it, their finally blocks reset both.
 */
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.DadosTrabalhador;
using InformacoesTrabalhador = ESocial.Web.Servicos.Entidades.DadosTrabalhador.InformacoesTrabalhador;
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
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace eSocialEmpregador.ViewModels
{
    public class TelaInformeRendimentosViewModel : ESocialBaseViewModel, IBackButtonAware
    {
        /// <summary>
        /// Filter result from the single service call at load time; AtualizarListaTrabalhadores
        /// reads its year entries and workers from here, so this must be set before a year change
        /// is handled.
        /// </summary>
        private FiltroInformeRendimentosResult filtroInformeRendimentosResult;
        private ObservableCollection<string> _listaAnoDisponivel;
        private ObservableCollection<InformacoesTrabalhador> _listaTrabalhadorAno;
        /// <summary>
        /// Last year handled by the picker command, used to skip repeated change events for the
        /// same year; it starts null, and the load path does not set it.
        /// </summary>
        private string _anoInformeSelecionadoAnterior;
        private string _anoInformeSelectedItem;

        /// <summary>
        /// Bound to the year picker's change event; the command object is built anew each time the
        /// property is read.
        /// </summary>
        public eSocialCommand SelectedIndexChangedAnoInformeCommand => new eSocialCommand(async () => await ExecuteSelecaoPickerAnoInforme());
        public ESocialCommand<InformacoesTrabalhador> ObterInformeRendimentosCommand => new ESocialCommand<InformacoesTrabalhador>(async (Trabalhador) => await ObterInformeRedimentosAsync(Trabalhador));
        public ObservableCollection<string> ListaAnoDisponivel { get => _listaAnoDisponivel; set => SetProperty(ref _listaAnoDisponivel, value); }
        public ObservableCollection<InformacoesTrabalhador> ListaTrabalhadorAno { get => _listaTrabalhadorAno; set => SetProperty(ref _listaTrabalhadorAno, value); }


        Task initialization;
        public Task Initialization { get => initialization; set => initialization = value; }
        public string AnoInformeSelectedItem
        {
            get => _anoInformeSelectedItem;
            set
            {
                if (_anoInformeSelectedItem != value)
                {
                    SetProperty(ref _anoInformeSelectedItem, value);
                }
            }
        }


        private string _msg_Informativa;
        public string Msg_Informativa
        {
            get { return _msg_Informativa; }
            set { SetProperty(ref _msg_Informativa, value); }
        }

        private bool _exibir_Msg_Informativa;
        public bool Exibir_Msg_Informativa
        {
            get { return _exibir_Msg_Informativa; }
            set { SetProperty(ref _exibir_Msg_Informativa, value); }
        }

        private bool _visivel;
        public bool Visivel
        {
            get { return _visivel; }
            set { SetProperty(ref _visivel, value); }
        }

        public TelaInformeRendimentosViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDadosSettings dadosSettings, IDadosSessao dadosSessao, ITelemetria telemetria, IServicosEsocial servicosEsocial)
            : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            Title = "Informe de Rendimentos";

            // Both collections exist before the load starts, because the load clears and fills
            // them instead of replacing them.
            _listaAnoDisponivel = new ObservableCollection<string>();
            _listaTrabalhadorAno = new ObservableCollection<InformacoesTrabalhador>();
            IsBusy = false;

            // The load is started here but not awaited; the task is kept in Initialization so a
            // caller can wait for it.
            Initialization = CarregarListaAnoDisponivelAsync();
        }

        private async Task CarregarListaAnoDisponivelAsync()
        {
            IsBusy = true;
            _dadosSessao.SalvarIsBusy(true);
            try
            {
                filtroInformeRendimentosResult = await _servicosEsocial.ObterFiltroInformeRendimentosAsync();
                // When RetornoServicoOK rejects the result, the method returns early and leaves
                // the lists as they were; finally still clears both busy flags.
                if (!await RetornoServicoOK(filtroInformeRendimentosResult, nameof(CarregarListaAnoDisponivelAsync)))
                    return;

                // Clearing first keeps a reload from appending the same years twice.
                ListaAnoDisponivel.Clear();

                foreach (string anoInforme in filtroInformeRendimentosResult.FiltroPesquisa.ListaAnoDisponivel)
                {
                    ListaAnoDisponivel.Add(anoInforme);
                }

                // The first year is chosen only when nothing is selected yet; an empty year list
                // makes First throw, which lands in the catch below and shows the error alert.
                if (AnoInformeSelectedItem == null)
                    AnoInformeSelectedItem = ListaAnoDisponivel.First();

                await AtualizarListaTrabalhadores();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O informe de rendimentos do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em CarregarListaAnoDisponivelAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally { IsBusy = false;
                _dadosSessao.SalvarIsBusy(false);
            }
        }

        private async Task ExecuteSelecaoPickerAnoInforme()
        {
            // A null selection occurs while the picker is empty, and an equal selection repeats
            // the year already shown; both are ignored.
            if (AnoInformeSelectedItem == null)
                return;

            if (AnoInformeSelectedItem == _anoInformeSelecionadoAnterior)
                return;

            _anoInformeSelecionadoAnterior = AnoInformeSelectedItem;

            await AtualizarListaTrabalhadores();

        }

        async Task AtualizarListaTrabalhadores()
        {
            // The message is reset and the list is shown before the rebuild, so an earlier year's
            // message does not linger.
            Exibir_Msg_Informativa = false;
            Msg_Informativa = "";
            Visivel = true;
            try
            {
                ListaTrabalhadorAno.Clear();



                foreach (TrabalhadorAnoInformeRendimentos trabalhadorAno in filtroInformeRendimentosResult.FiltroPesquisa.ListaTrabalhadorAno)
                {
                    // Each entry belongs to one year, and the selected text is parsed for the
                    // comparison; for example, "2023" matches an entry whose Ano is 2023. Text
                    // that is not a number throws and is handled by the catch below.
                    if (trabalhadorAno.Ano == int.Parse(AnoInformeSelectedItem))
                    {
                        // A non-null Mensagem for the year means no workers are added, and the
                        // empty-list branch below shows that text instead; an empty string also
                        // skips the workers but falls back to the default text.
                        Msg_Informativa = trabalhadorAno.Mensagem;

                        if (Msg_Informativa == null)
                        {

                            foreach (InformacoesTrabalhador trabalhadorAtivo in trabalhadorAno.ListaTrabalhadoresAtivos)
                            {
                                {
                                    ListaTrabalhadorAno.Add(trabalhadorAtivo);
                                }


                            }

                            foreach (InformacoesTrabalhador trabalhadorInativo in trabalhadorAno.ListaTrabalhadoresInativos)
                            {
                                {
                                    // Inactive workers are marked on the cached objects
                                    // themselves, so selecting the same year again writes the same
                                    // values onto the same items.
                                    trabalhadorInativo.Situacao = "Trabalhador Desligado";
                                    trabalhadorInativo.Vinculo = true;
                                    ListaTrabalhadorAno.Add(trabalhadorInativo);
                                }

                            }
                        }
                    }
                }

                // When no worker was added for the year, the list is hidden and the server message
                // is shown, or the default text when that message is null or empty.
                if (ListaTrabalhadorAno.Count == 0)
                {
                    Exibir_Msg_Informativa = true;
                    Visivel = false;
                    if (string.IsNullOrEmpty(Msg_Informativa))
                        Msg_Informativa = "Não existe informe de rendimentos para este ano.";
                }
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O informe de rendimentos do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em CarregarListaAnoDisponivelAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
        }

        private async Task ObterInformeRedimentosAsync(InformacoesTrabalhador trabalhador)
        {

            // On Android the storage permission is checked before anything is requested, because
            // the PDF is written to disk; a refusal shows how to enable it and returns before any
            // busy state is set.
            if (Device.RuntimePlatform == "Android")
            {
                bool permissaoMemoria = await _dadosSettings.CheckPermissionArmazenamento();
                if (!permissaoMemoria)
                {
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o informe de rendimentos do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                    return;
                }
            }
            // The year is read once before the request, so the download uses the year that was
            // selected when it began.
            string ano = AnoInformeSelectedItem;
            IsBusy = true;
            _dadosSessao.SalvarIsBusy(true);
            try
            {
                ReciboFolhaResult informeRedimento = await _servicosEsocial.ObterInformeRendimentosAsync(ano, trabalhador.IdTrabalhador);
                if (!await RetornoServicoOK(informeRedimento, nameof(ObterInformeRedimentosAsync)))
                    return;
               

                if (informeRedimento != null)
                {
                    // The statement arrives as PDF bytes and is saved under a name built from the
                    // worker id; for example, id 42 gives informeredimento42.pdf, so every
                    // download for that worker uses the same name. The saved path goes into the
                    // session before navigating to VisualizarPDF.
                    byte[] byteArray = informeRedimento.ReciboFolha.ReciboGerado;
                    string nomeArquivo = $"informeredimento{trabalhador.IdTrabalhador.ToString()}.pdf";
                    var dependency = DependencyService.Get<ILocalFileProvider>();
                    string caminho = dependency.SaveFileToDisk(byteArray, nomeArquivo);
                    _dadosSessao.SalvarCaminhoPDF(caminho);
                    await _navigationService.NavigateAsync("VisualizarPDF");
                    return;
                }
            }
            
            catch (UnauthorizedAccessException uaex)
            {
                // A denied file write is reported as the missing storage permission rather than as
                // a general failure; this catch has to stay ahead of the general one.
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em ObterInformeRedimentosAsync");
                DependencyService.Get<IAnalyticsService>().LogException(uaex);
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o informe de rendimentos do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                return;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O informe de rendimentos do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em ObterInformeRedimentosAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
                return;
            }
            finally { IsBusy = false;
                _dadosSessao.SalvarIsBusy(false);
            }
        }

        public bool OnBackButtonPressed()
        {
            return false; // keeps back behavior
        }
    }
}
