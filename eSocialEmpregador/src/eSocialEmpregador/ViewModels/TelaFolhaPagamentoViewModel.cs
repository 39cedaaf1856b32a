/*
 * Drives a payroll screen for one pay period: it reads the current payroll from session storage,
 * flattens its active and dismissed workers into a bindable list with formatted totals, and
 * exposes commands to change period, close or reopen the payroll, show paid values, open a
 * worker's details and emit a receipt PDF. Actions that change the payroll save it back through
 * SalvarFolhaCorrente and then call CarregaFolhaAsync, which renders from that session copy. Long
 * operations raise IsBusy and clear it in finally. PDFs are written through ILocalFileProvider,
 * their path kept in session, and the "VisualizarPDF" page opened to show them.
 */
using System;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Services;
using Plugin.Share;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Servicos;
using eSocialeEmpregador.Servicos;
using eSocialEmpregador.Utils;
using eSocialEmpregador.Telemetria;
using eSocialEmpregador.Helpers;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Navigation.Xaml;
using System.Linq;
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using System.Reflection;
using eSocialEmpregador.Enums;
using eSocialEmpregador.Constantes;
using Plugin.StoreReview;
using eSocialEmpregador.Command;

namespace eSocialEmpregador.ViewModels
{
    public class TelaFolhaPagamentoViewModel : ESocialBaseViewModel, IBackButtonAware
    {
        /// <summary>
        /// Snapshot of the session payroll, refreshed only by CarregaFolhaAsync. Period navigation,
        /// worker details and paid values read from it. Closing, reopening and receipts read the
        /// session copy directly instead. It stays null if the session held no payroll.
        /// </summary>
        private FolhaPagamento folhaPagamento;
        /// <summary>
        /// Period code of the last period loaded. It is set in the informative-message branch of
        /// CarregaFolhaAsync and after a successful period change.
        /// </summary>
        private string competenciaAtual;
        private ObservableCollection<EmpregadoFolha> _listaTrabalhadoresFolha;
        public ObservableCollection<EmpregadoFolha> ListaTrabalhadoresFolha
        {
            get { return _listaTrabalhadoresFolha; }
            set { SetProperty(ref _listaTrabalhadoresFolha, value); }
        }

        Task initialization;
        public Task Initialization { get => initialization; set => initialization = value; }

        private string _descSituacaoFolha;
        public string DescSituacaoFolha
        {
            get => _descSituacaoFolha;
            set => SetProperty(ref _descSituacaoFolha, value);
        }
        private string _mesFolhaExtensoFormatado;
        public string MesFolhaExtensoFormatado
        {
            get => _mesFolhaExtensoFormatado;
            set => SetProperty(ref _mesFolhaExtensoFormatado, value);
        }

        private string _anoFolhaFormatado;
        public string AnoFolhaFormatado
        {
            get => _anoFolhaFormatado;
            set => SetProperty(ref _anoFolhaFormatado, value);
        }

        private string _totalLiquidoFormatado;
        public string TotalLiquidoFormatado
        {
            get => _totalLiquidoFormatado;
            set => SetProperty(ref _totalLiquidoFormatado, value);
        }

        private string _totalGuiaFormatado;
        public string TotalGuiaFormatado
        {
            get => _totalGuiaFormatado;
            set => SetProperty(ref _totalGuiaFormatado, value);
        }

        private string _totalRescisaoFormatado;
        public string TotalRescisaoFormatado
        {
            get => _totalRescisaoFormatado;
            set => SetProperty(ref _totalRescisaoFormatado, value);
        }

        /// <summary>
        /// True only when the dismissed workers' final salaries add up to more than zero. Each load
        /// resets it to false first.
        /// </summary>
        private bool _habilitaTotalRescisao;
        public bool HabilitaTotalRescisao
        {
            get => _habilitaTotalRescisao;
            set => SetProperty(ref _habilitaTotalRescisao, value);
        }

        /// <summary>
        /// Shows the worker list area. It is false until a payroll with data loads, and also when
        /// the period only carries an informative message.
        /// </summary>
        private bool _visivel;
        public bool Visivel
        {
            get => _visivel;
            set => SetProperty(ref _visivel, value);
        }

        private string _textoBotaoEncerrar;
        public string TextoBotaoEncerrar
        {
            get => _textoBotaoEncerrar;
            set => SetProperty(ref _textoBotaoEncerrar, value);
        }

        /// <summary>
        /// A zero width hides the reopen column. CarregaFolhaAsync widens it to one star only when
        /// the payroll is shown as closed.
        /// </summary>
        private GridLength _larguraColunaReabrirFolha;
        public GridLength LarguraColunaReabrirFolha
        {
            get => _larguraColunaReabrirFolha;
            set => SetProperty(ref _larguraColunaReabrirFolha, value);
        }

        private bool _exibirFolhaEncerrada;
        public bool ExibirFolhaEncerrada
        {
            get => _exibirFolhaEncerrada;
            set => SetProperty(ref _exibirFolhaEncerrada, value);
        }

        private string _msg_Informativa;
        public string Msg_Informativa
        {
            get => _msg_Informativa;
            set => SetProperty(ref _msg_Informativa, value);
        }

        private bool _exibir_Msg_Informativa;
        public bool Exibir_Msg_Informativa
        {
            get => _exibir_Msg_Informativa;
            set => SetProperty(ref _exibir_Msg_Informativa, value);
        }

        private bool _exibirIconeOk;
        public bool ExibirIconeOk
        {
            get => _exibirIconeOk;
            set => SetProperty(ref _exibirIconeOk, value);
        }

        private bool _exibirIconeExclamacao;
        public bool ExibirIconeExclamacao
        {
            get => _exibirIconeExclamacao;
            set => SetProperty(ref _exibirIconeExclamacao, value);
        }

        private Color _corSituacaoFolha;
        public Color CorSituacaoFolha
        {
            get => _corSituacaoFolha;
            set => SetProperty(ref _corSituacaoFolha, value);
        }

        private Color _corAlertaSituacaoFolha;
        public Color CorAlertaSituacaoFolha
        {
            get => _corAlertaSituacaoFolha;
            set => SetProperty(ref _corAlertaSituacaoFolha, value);
        }

        /// <summary>
        /// False when the loaded period is the current calendar month, so navigation cannot move
        /// past the current month. CanExecuteCarregarFolhaProximaCompetencia returns this value.
        /// </summary>
        private bool _isEnableProximaCompetencia;
        public bool IsEnableProximaCompetencia
        {
            get => _isEnableProximaCompetencia;
            set => SetProperty(ref _isEnableProximaCompetencia, value);
        }

        /// <summary>
        /// These expression-bodied properties build a new command on every read. The next-period
        /// command is given a can-execute check that reads IsEnableProximaCompetencia. The
        /// previous-period command has no such check.
        /// </summary>
        public eSocialCommand ProximaCompetenciaCommand => new eSocialCommand(async () => await CarregarFolhaCompetenciaAsync(EnumTipoCompetencia.PROXIMA_COMPETENCIA), CanExecuteCarregarFolhaProximaCompetencia);
        public eSocialCommand CompetenciaAnteriorCommand => new eSocialCommand(async () => await CarregarFolhaCompetenciaAsync(EnumTipoCompetencia.COMPETENCIA_ANTERIOR));
        public eSocialCommand EncerrarCommand => new eSocialCommand(async () => await EncerrarFolhaAsync());
        public eSocialCommand ReabrirCommand => new eSocialCommand(async () => await ReabrirFolhaAsync());
        /// <summary>
        /// Each row's details command is gated per item by CanExecuteExibirDetalhesFolhaAsync. The
        /// receipt command below has no gate.
        /// </summary>
        public ESocialCommand<EmpregadoFolha> ExibirDetalhesFolhaCommand => new ESocialCommand<EmpregadoFolha>(async (EmpregadoFolha) => await ExibirDetalhesFolhaAsync(EmpregadoFolha), CanExecuteExibirDetalhesFolhaAsync);
        public ESocialCommand<EmpregadoFolha> EmitirReciboCommand => new ESocialCommand<EmpregadoFolha>(async (EmpregadoFolha) => await EmitirReciboAsync(EmpregadoFolha));
        public eSocialCommand ExibirValoresPagosCommand => new eSocialCommand(async () => await ExibirValoresPagosAsync());

        /// <summary>
        /// Starts with an empty list and hidden content; the data only arrives when OnNavigatedTo
        /// calls CarregaFolhaAsync.
        /// </summary>
        public TelaFolhaPagamentoViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSettings dadosSettings,
            IDadosSessao dadosSessao,
            ITelemetria telemetria,
            IServicosEsocial servicosEsocial) :
            base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            Title = "Folha de Pagamento";
            ListaTrabalhadoresFolha = new ObservableCollection<EmpregadoFolha>();
            Visivel = false;
        }

        /// <summary>
        /// Rebuilds every bound property from the session payroll. The steps are: reset the
        /// message, column and visibility state; handle a missing payroll; handle an
        /// informative-only period; otherwise copy the display strings and build the worker list
        /// with its two totals.
        /// </summary>
        private async Task CarregaFolhaAsync()
        {
            // The net total sums only active workers' net values. The rescission total sums only
            // dismissed workers' final salaries.
            decimal totalLiquido = 0, totalRescisao = 0;
            HabilitaTotalRescisao = false;

            folhaPagamento = _dadosSessao.ObterFolhaPagamentoCorrente();
            // Clears the state left by the previous period before the new one is examined. Without
            // it, an old message or reopen column could stay visible.
            Exibir_Msg_Informativa = false;
            Msg_Informativa = "";
            LarguraColunaReabrirFolha = new GridLength(0);
            Visivel = true;

            // With no payroll in session, the content is hidden, an alert is shown and an error is
            // logged. The properties from the last load are left as they were.
            if (folhaPagamento == null)
            {
                Visivel = false;
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível carregar a folha de pagamento. Tente mais tarde ou utilize a aplicação web.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em CarregaFolhaAsync - O Serviço não retornou uma folha de pagamento");
                return;
            }

            ExibirIconeExclamacao = folhaPagamento.HabilitaIconeSituacaoAlerta;
            ExibirIconeOk = !folhaPagamento.HabilitaIconeSituacaoAlerta;
            CorSituacaoFolha = folhaPagamento.CorDaSituacaoFolha;
            CorAlertaSituacaoFolha = folhaPagamento.CorDoAlertaSituacaoFolha;

            // For example, a loaded period in the current month and year gives false, which
            // disables the next-period command.
            IsEnableProximaCompetencia = !IsCompetenciaIgualDataAtual(folhaPagamento.CompetenciaFormatado);

            // Defaults a missing period code to the four-digit current year followed by the month
            // padded to two digits; month 3 becomes "03". The informative branch below depends on
            // this default when the service returned no code.
            folhaPagamento.FiltroCompetencias.Competencia = folhaPagamento.FiltroCompetencias.Competencia ?? Convert.ToString(DateTime.Now.Year) + UtilFormatacao.ZerosEsquerda(Convert.ToString(DateTime.Now.Month), 2);

            // An informative-only period has no workers to show. The year comes from the first
            // four characters of the code, so the code must be at least four characters long. The
            // month name comes from UtilData.converteMesFolha.
            if (folhaPagamento.SubCodigo.Equals(StatusRetornoServico.SUB_CODIGO_MSG_INFORMATIVA))
            {
                ListaTrabalhadoresFolha.Clear();
                Exibir_Msg_Informativa = true;
                Visivel = false;

                AnoFolhaFormatado = folhaPagamento.FiltroCompetencias.Competencia.Substring(0, 4);
                MesFolhaExtensoFormatado = UtilData.converteMesFolha(folhaPagamento.FiltroCompetencias.Competencia);

                DescSituacaoFolha = "Não definida";
                competenciaAtual = folhaPagamento.FiltroCompetencias.Competencia;
                Msg_Informativa = folhaPagamento.Mensagem;
                return;
            }

            DescSituacaoFolha = folhaPagamento.DescSituacaoFolha;
            MesFolhaExtensoFormatado = folhaPagamento.MesFolhaExtensoFormatado;
            AnoFolhaFormatado = folhaPagamento.AnoFolhaFormatado;
            TotalGuiaFormatado = folhaPagamento.TotalGuiaFormatado;
            TextoBotaoEncerrar = folhaPagamento.TextoBotaoEncerrar;
            ExibirFolhaEncerrada = folhaPagamento.ExibirFolhaEncerrada;

            // A payroll shown as closed exposes the reopen column. It also turns on each active
            // worker's receipt button in the loop below.
            if (folhaPagamento.ExibirFolhaEncerrada)
                LarguraColunaReabrirFolha = new GridLength(1, GridUnitType.Star);

            // One EmpregadoFolha is created per row and reused through this variable. Rows are
            // view copies; the entities from the service are not bound directly.
            EmpregadoFolha empregadoFolha;
            try
            {
                ListaTrabalhadoresFolha.Clear();
                if (folhaPagamento.FiltroCompetencias.ListaTrabalhadorFolha != null)
                {
                    foreach (var emp in folhaPagamento.FiltroCompetencias.ListaTrabalhadorFolha)
                    {
                        empregadoFolha = new EmpregadoFolha();
                        empregadoFolha.Nome = emp.Nome;
                        empregadoFolha.SituacaoTrabalhador = emp.SituacaoTrabalhador;
                        empregadoFolha.TeveAfastamentoComRepercussaoNaCompetencia = emp.TeveAfastamentoComRepercussaoNaCompetencia;
                        empregadoFolha.IdContrato = emp.IdContrato;
                        // A worker with no RemuneracaoWeb counts as zero, both in the row text and
                        // in the net total.
                        empregadoFolha.ValorLiquidoFormatado = UtilFormatacao.FormataNumeroComMoeda(emp.RemuneracaoWeb?.ValorLiquido ?? 0);
                        totalLiquido += emp.RemuneracaoWeb?.ValorLiquido ?? 0;
                        if (folhaPagamento.ExibirFolhaEncerrada)
                        {
                            empregadoFolha.ExibirBotaoRecibo = true;
                        }
                        ListaTrabalhadoresFolha.Add(empregadoFolha);
                    }
                }

                // Dismissed workers are listed after active ones and marked Desligado. They get no
                // IdContrato and never a receipt button.
                if (folhaPagamento.FiltroCompetencias.TrabalhadoresDesligados != null)
                {
                    foreach (var desligado in folhaPagamento.FiltroCompetencias.TrabalhadoresDesligados)
                    {
                        empregadoFolha = new EmpregadoFolha();
                        empregadoFolha.Nome = desligado.Nome;
                        empregadoFolha.SituacaoTrabalhador = EnumSituacaoTrabalhador.Desligado;
                        empregadoFolha.ValorLiquidoFormatado = UtilFormatacao.FormataNumeroComMoeda(desligado.SalarioFinal);
                        totalRescisao += desligado.SalarioFinal;
                        empregadoFolha.ExibirBotaoRecibo = false;
                        ListaTrabalhadoresFolha.Add(empregadoFolha);
                    }

                    // Updated only when a dismissed list exists. Otherwise it keeps the text from
                    // an earlier load, but HabilitaTotalRescisao stays false.
                    TotalRescisaoFormatado = UtilFormatacao.FormataNumeroComMoeda(totalRescisao);
                    if (totalRescisao > 0)
                        HabilitaTotalRescisao = true;
                }

                // Set only if both loops finish without an exception.
                TotalLiquidoFormatado = UtilFormatacao.FormataNumeroComMoeda(totalLiquido);

            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível carregar a folha de pagamento. Tente mais tarde ou utilize a aplicação web.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em CarregaFolhaAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }

            if (ListaTrabalhadoresFolha == null)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível carregar a folha de pagamento. Tente mais tarde ou utilize a aplicação web.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em CarregaFolhaAsync - A folha de pagamento não possui empregados");
            }
        }

        /// <summary>
        /// The year is the first four characters of the formatted period; the month comes from
        /// UtilData.MesCompetencia. Both are compared with the device's local clock.
        /// Convert.ToInt32 throws if either part is not numeric.
        /// </summary>
        private bool IsCompetenciaIgualDataAtual(string competenciaFormatado)
        {
            var ano = competenciaFormatado.Substring(0, 4);
            var mes = UtilData.MesCompetencia(competenciaFormatado);

            return Convert.ToInt32(ano) == DateTime.Now.Year && Convert.ToInt32(mes) == DateTime.Now.Month;
        }

        /// <summary>
        /// Reloads from session each time Prism navigates to this page. This also picks up payroll
        /// changes that other pages saved to session.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            await CarregaFolhaAsync();
        }

        /// <summary>
        /// Asks for a store review only where the plugin reports support. It is called once, after
        /// a successful closing that produced a payment guide.
        /// </summary>
        private async Task AvaliacaoLoja()
        {
            if (CrossStoreReview.IsSupported)
            {
                await CrossStoreReview.Current.RequestReview(false);
            }
        }

        /// <summary>
        /// Works out the target period from folhaPagamento before anything else, then fetches it.
        /// If the service returns null or RetornoServicoOK reports a problem, the method returns
        /// and the current period stays on screen.
        /// </summary>
        private async Task CarregarFolhaCompetenciaAsync(EnumTipoCompetencia tipoCompetencia)
        {
            string competencia;

            if (tipoCompetencia == EnumTipoCompetencia.PROXIMA_COMPETENCIA)
            {
                competencia = UtilData.ProximaCompetencia(folhaPagamento.CompetenciaFormatado);
            }
            else
                competencia = UtilData.CompetenciaAnterior(folhaPagamento.CompetenciaFormatado);

            IsBusy = true;

            try
            {
                FolhaPagamento folhaPagamentoAUX = await _servicosEsocial.ObterFolhaAsync(competencia);

                if (folhaPagamentoAUX == null || !await RetornoServicoOK(folhaPagamentoAUX, nameof(CarregarFolhaCompetenciaAsync)))
                    return;

                // Informative-only results are stamped with the requested period. Without this,
                // CarregaFolhaAsync would fall back to the current month and show the wrong month
                // and year in the header.
                if (folhaPagamentoAUX.SubCodigo.Equals(StatusRetornoServico.SUB_CODIGO_MSG_INFORMATIVA))
                {
                    folhaPagamentoAUX.FiltroCompetencias.Competencia = competencia;
                }

                // Saved before the reload because CarregaFolhaAsync reads only from session, never
                // from the fetched object.
                _dadosSessao.SalvarFolhaCorrente(folhaPagamentoAUX);
                await CarregaFolhaAsync();
                competenciaAtual = competencia;

            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível carregar a folha de pagamento. Tente mais tarde ou utilize a aplicação web.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em CarregarFolhaCompetenciaAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Records the chosen worker's contract in the shared payroll and saves it to session. The
        /// navigation itself only passes the "carregardetalhes" flag to "TelaPrincipal", so the
        /// contract id travels through session.
        /// </summary>
        private async Task ExibirDetalhesFolhaAsync(EmpregadoFolha empregadoFolha)
        {
            IsBusy = true;

            try
            {
                folhaPagamento.IdContratoCorrente = empregadoFolha.IdContrato;
                _dadosSessao.SalvarFolhaCorrente(folhaPagamento);
                NavigationParameters parametros = new NavigationParameters();
                parametros.Add("carregardetalhes", true);
                await _navigationService.NavigateAsync("TelaPrincipal", parametros);
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O recibo do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em ExibirDetalhesFolhaAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the paid values for the loaded period code. An empty result shows an alert and
        /// stays on this page. Otherwise the result and the period code are passed as navigation
        /// parameters to "TelaValoresPagos".
        /// </summary>
        private async Task ExibirValoresPagosAsync()
        {
            IsBusy = true;

            try
            {
                RdocResult valoresPagos = await _servicosEsocial.ObterValoresPagosAsync(folhaPagamento.FiltroCompetencias.Competencia);

                if (!await RetornoServicoOK(valoresPagos, nameof(ExibirValoresPagosAsync)))
                    return;

                if (valoresPagos.ListaTotalDesmembramento.Count() == 0)
                {
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi localizado nenhum valor pago até o momento para esta competência.", "OK");
                    return;
                }

                NavigationParameters parametros = new NavigationParameters();

                parametros.Add("paramValoresPagos", valoresPagos);
                parametros.Add("paramCompetencia", folhaPagamento.FiltroCompetencias.Competencia);
                await _navigationService.NavigateAsync("TelaValoresPagos", parametros);
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O recibo do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em ExibirValoresPagosAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// On Android the storage permission is checked before IsBusy is raised; if it is denied,
        /// the method stops with a message. The period is taken from the session copy, not from
        /// folhaPagamento.
        /// </summary>
        private async Task EmitirReciboAsync(EmpregadoFolha empregadoFolha)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                bool permissaoMemoria = await _dadosSettings.CheckPermissionArmazenamento();
                if (!permissaoMemoria)
                {
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o recibo do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
                    return;
                }
            }

            string competencia = _dadosSessao.ObterFolhaPagamentoCorrente().FiltroCompetencias.Competencia;

            IsBusy = true;

            try
            {
                ReciboFolhaResult reciboFolha = await _servicosEsocial.EmitirReciboAsync(competencia, empregadoFolha.IdContrato);
                if (!await RetornoServicoOK(reciboFolha, nameof(EmitirReciboAsync)))
                    return;

                if (reciboFolha != null)
                {
                    // The file name includes the contract id, so contract 42 is saved as
                    // "recibo42.pdf". The stored path is what lets "VisualizarPDF" find the file.
                    byte[] byteArray = reciboFolha.ReciboFolha.ReciboGerado;
                    var nomeArquivo = "recibo" + empregadoFolha.IdContrato.ToString() + ".pdf";

                    ILocalFileProvider dependency = DependencyService.Get<ILocalFileProvider>();
                    string caminho = dependency.SaveFileToDisk(byteArray, nomeArquivo);

                    _dadosSessao.SalvarCaminhoPDF(caminho);

                    await _navigationService.NavigateAsync("VisualizarPDF");
                }
            }
            catch (UnauthorizedAccessException uaex)
            {
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EmitirReciboAsync");
                DependencyService.Get<IAnalyticsService>().LogException(uaex);
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Para obter o recibo do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.", "OK");
            }

            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O recibo do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EmitirReciboAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Checks that every active worker has remuneration, then asks for confirmation unless the
        /// payroll is already closed. It then calls the close service and marks the session copy as
        /// closed. If a payment guide comes back, it saves the PDF, copies its barcode to the
        /// clipboard and opens the viewer; if not, it shows any informative message. Each path that
        /// gets a service result reloads the screen.
        /// </summary>
        private async Task EncerrarFolhaAsync()
        {
            string competencia = _dadosSessao.ObterFolhaPagamentoCorrente().FiltroCompetencias.Competencia;
            IsBusy = true;
            // Set when a payroll already closed is sent to the service again. It decides whether
            // messages start with the "closed successfully" prefix.
            bool folhaJaEncerrada = false;

            try
            {

                bool podeEncerrar = true;

                // Every active worker needs at least one pay receipt and at least one item with a
                // value above zero across all their receipts; otherwise closing is blocked. A
                // worker without remuneration has no receipt. Workers in other situations are not
                // checked, and a payroll with no active-worker list has none to check.
                foreach (TrabalhadorFolha trab in _dadosSessao.ObterFolhaPagamentoCorrente().FiltroCompetencias.ListaTrabalhadorFolha ?? Enumerable.Empty<TrabalhadorFolha>())
                {
                    // Counted separately for each worker, so items above zero belong to that
                    // worker alone.
                    int rubricaMaiorQueZero = 0;

                    if (trab.SituacaoTrabalhador == EnumSituacaoTrabalhador.Ativo)
                    {
                        if ((trab.RemuneracaoWeb?.RecibosPagamento.Count ?? 0) == 0)
                            podeEncerrar = false;

                        foreach (ReciboPagamento recibo in trab.RemuneracaoWeb?.RecibosPagamento ?? Enumerable.Empty<ReciboPagamento>())
                            rubricaMaiorQueZero += recibo.Rubricas.Where(r => r.Valor > 0).Count();

                        if (rubricaMaiorQueZero == 0)
                        {
                            podeEncerrar = false;
                        }

                    }
                }

                // One blocked worker is enough to stop the whole closing. No service call is made.
                if (!podeEncerrar)
                {
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Existem trabalhadores ativos sem informação de remuneração. Antes de encerrar a folha você precisa informar a remuneração de todos os trabalhadores ativos!", "OK");
                    return;
                }

                bool resposta;

                // An already closed payroll skips the prompt and calls the close service again.
                // This is the path that fetches the payment guide a second time.
                if (_dadosSessao.ObterFolhaPagamentoCorrente().FiltroCompetencias.SituacaoFolha != EnumSituacaoFolha.Encerrado)
                {
                    resposta = await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Deseja realmente encerrar a folha?", "Confirmar", "Cancelar");
                }
                else
                {
                    folhaJaEncerrada = true;
                    resposta = true;
                }

                if (resposta)
                {
                    FechamentoFolhaResult fechamentoFolha = await _servicosEsocial.EncerrarFolhaAsync(competencia);

                    if (!await RetornoServicoOK(fechamentoFolha, nameof(EncerrarFolhaAsync)))
                        return;

                    if (fechamentoFolha != null)
                    {
                        // Marks the session copy as closed locally without fetching it again.
                        // Every reload below renders from this copy.
                        FolhaPagamento folha = _dadosSessao.ObterFolhaPagamentoCorrente();
                        folha.FiltroCompetencias.SituacaoFolha = EnumSituacaoFolha.Encerrado;
                        _dadosSessao.SalvarFolhaCorrente(folha);

                        // When a payment guide comes back, the method returns at the end of this
                        // block whether or not storage permission was granted.
                        if (fechamentoFolha.FechamentoFolha.GuiaDAEGerada != null)
                        {
                            bool permissaoMemoria = true;
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                permissaoMemoria = await _dadosSettings.CheckPermissionArmazenamento();
                            }
                            // Without permission the payroll is still closed; only the PDF step is
                            // skipped. The message tells the user this, and the screen is
                            // reloaded.
                            if (!permissaoMemoria)
                            {
                                string mensagem = "Para obter a Guia de Pagamento habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.";
                                if (!folhaJaEncerrada)
                                {
                                    mensagem = "A folha foi encerrada com sucesso! " + mensagem;
                                }
                                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", mensagem, "OK");

                                await CarregaFolhaAsync();
                            }
                            else
                            {
                                byte[] byteArray = fechamentoFolha.FechamentoFolha.GuiaDAEGerada;

                                ILocalFileProvider dependency = DependencyService.Get<ILocalFileProvider>();
                                // The guide is always written as "dae.pdf". Its path and barcode
                                // are kept in session for the viewer page.
                                string caminho = dependency.SaveFileToDisk(byteArray, "dae.pdf");

                                _dadosSessao.SalvarCaminhoPDF(caminho);
                                _dadosSessao.SalvarCodigoDeBarrasPDF(fechamentoFolha.FechamentoFolha.CodigoBarraDAE);

                                // The barcode is copied before the alert that announces it. The
                                // reload runs while this page is still the one shown.
                                await Xamarin.Essentials.Clipboard.SetTextAsync(fechamentoFolha.FechamentoFolha.CodigoBarraDAE);

                                await CarregaFolhaAsync();

                                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O código de barras do DAE foi copiado para a área de transferência", "OK");

                                await AvaliacaoLoja();

                                await _navigationService.NavigateAsync("VisualizarPDF");
                            }

                            return;
                        }

                        // Without a guide, any informative message from the service is shown
                        // before the final reload.
                        if (fechamentoFolha.SubCodigo.Equals(StatusRetornoServico.SUB_CODIGO_MSG_INFORMATIVA))
                        {
                            await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", fechamentoFolha.Mensagem, "OK");
                        }
                        await CarregaFolhaAsync();
                        return;
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                string mensagem = "Para obter a Guia de Pagamento habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.";
                if (!folhaJaEncerrada)
                {
                    mensagem = "A folha foi encerrada com sucesso! " + mensagem;
                }
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", mensagem, "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EncerrarFolhaAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
                await CarregaFolhaAsync();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "A folha não foi encerrada, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em EncerrarFolhaAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Always asks for confirmation; cancelling changes nothing. On success the session copy is
        /// marked as reopened and the screen reloads from it. The reload hides the reopen column
        /// and receipt buttons again when the payroll is no longer shown as closed.
        /// </summary>
        private async Task ReabrirFolhaAsync()
        {
            string competencia = _dadosSessao.ObterFolhaPagamentoCorrente().FiltroCompetencias.Competencia;
            IsBusy = true;

            try
            {
                bool resposta = await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Deseja realmente reabrir a folha?", "Confirmar", "Cancelar");

                if (resposta)
                {
                    ReabrirFolhaResult reaberturaFolha = await _servicosEsocial.ReabrirFolhaAsync(competencia);

                    if (!await RetornoServicoOK(reaberturaFolha, nameof(ReabrirFolhaAsync)))
                        return;

                    if (reaberturaFolha != null)
                    {
                        FolhaPagamento folha = _dadosSessao.ObterFolhaPagamentoCorrente();
                        folha.FiltroCompetencias.SituacaoFolha = EnumSituacaoFolha.Reaberto;
                        _dadosSessao.SalvarFolhaCorrente(folha);

                        await CarregaFolhaAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "A folha não foi reaberta, um erro ocorreu, favor tentar novamente mais tarde", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em ReabrirFolhaAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Can-execute check for the next-period command; it mirrors the flag that
        /// CarregaFolhaAsync computes.
        /// </summary>
        private bool CanExecuteCarregarFolhaProximaCompetencia()
        {
            return IsEnableProximaCompetencia;
        }

        /// <summary>
        /// The row's own VisivelEmpregadoDesligado flag decides whether its details command may
        /// run.
        /// </summary>
        private bool CanExecuteExibirDetalhesFolhaAsync(EmpregadoFolha empregado)
        {
            return empregado.VisivelEmpregadoDesligado;
        }

        /// <summary>
        /// Hands the back press to the shared base-class handler and reports false to Prism.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            TratarOnBackButtonPressed();
            return false;
        }

    }

}
