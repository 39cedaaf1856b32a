/*
 * Fetches the worker list when the page model is built and binds it as the list to choose from for
 * vacation scheduling. The constructor starts CarregarListaTrabalhadoresFeriasAsync, which sets
 * the page and session busy flags, runs AtualizarListaTrabalhadoresFerias and clears both flags in
 * finally. An empty result is replaced by an informative message. Choosing a worker passes it,
 * together with the TelaListaProgramacoesFerias page name, to ProgramarFeriasCommandAsync.
 */
using ESocial.Web.Servicos.Entidades.Ferias;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.Command;
using eSocialEmpregador.DadosLocais;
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
    public class TelaListaTrabalhadoresFeriasViewModel : ESocialBaseViewModel, IBackButtonAware
    {
      
        private ObservableCollection<TrabalhadorResult> _listaTrabalhadoresFolha;

        /// <summary>
        /// The tapped worker arrives as the command parameter and is passed on with the name of the
        /// schedule list page.
        /// </summary>
        public ESocialCommand<TrabalhadorResult> ProgramarFeriasCommand => new ESocialCommand<TrabalhadorResult>(async (TrabalhadorResult Trabalhador) => await ProgramarFeriasCommandAsync(Trabalhador, "TelaListaProgramacoesFerias"));

        public ObservableCollection<TrabalhadorResult> ListaTrabalhadoresFolha { get => _listaTrabalhadoresFolha; set => SetProperty(ref _listaTrabalhadoresFolha, value); }

        Task initialization;
        public Task Initialization { get => initialization; set => initialization = value; }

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

        public TelaListaTrabalhadoresFeriasViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDadosSettings dadosSettings, IDadosSessao dadosSessao, ITelemetria telemetria, IServicosEsocial servicosEsocial)
            : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            Title = "Férias";


            _listaTrabalhadoresFolha = new ObservableCollection<TrabalhadorResult>();
            IsBusy = false;

            // The load is started here but not awaited; Initialization keeps the task for callers
            // that wait on it.
            Initialization = CarregarListaTrabalhadoresFeriasAsync();
        }

        private async Task CarregarListaTrabalhadoresFeriasAsync()
        {
            IsBusy = true;
            _dadosSessao.SalvarIsBusy(true);
            try
            {
                await AtualizarListaTrabalhadoresFerias();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao tentar programar as férias do empregado, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em CarregarListaTrabalhadoresFeriasAsync");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally { IsBusy = false;
                _dadosSessao.SalvarIsBusy(false);
            }
        }

        async Task AtualizarListaTrabalhadoresFerias()
        {

            // The service call sits outside the inner try, so its failures reach the catch in
            // CarregarListaTrabalhadoresFeriasAsync, which shows the same alert; a result rejected
            // by RetornoServicoOK returns and keeps the current list.
            ListarTrabalhadorResult listarTrabalhadorResult = await _servicosEsocial.ObterListaTrabalhadoresAsync();

            if (!await RetornoServicoOK(listarTrabalhadorResult, nameof(AtualizarListaTrabalhadoresFerias)))
                return;
            
            try
            {
                // The list and message are cleared first, so a reload neither duplicates workers
                // nor keeps an old message.
                ListaTrabalhadoresFolha.Clear();
                Exibir_Msg_Informativa = false;
                Msg_Informativa = "";
              
                // With zero workers, the message is shown in place of the list.
                if (listarTrabalhadorResult.ListaTrabalhador.Count == 0)
                {
                    Exibir_Msg_Informativa = true;
                    Msg_Informativa = "Nenhum empregado disponível para programação de férias.";
                }
                else
                {
                    foreach (TrabalhadorResult emp in listarTrabalhadorResult.ListaTrabalhador)
                    {
                        {
                            ListaTrabalhadoresFolha.Add(emp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao tentar programar as férias do empregado, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em AtualizarListaTrabalhadoresFerias");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
        }

      

        public bool OnBackButtonPressed()
        {
            return false; // keeps back behavior
        }
    }
}
