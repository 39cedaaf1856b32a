/*
 * Loads the current payroll as soon as the view model is built, copies its workers into a bindable
 * list, and on selection loads that contract's salary data and opens the contract data screen. The
 * constructor starts CarregarListaTrabalhadoresAsync, which sets the folhaPagamento field that
 * AtualizarListaTrabalhadores then reads, so the list update has to run after that field is
 * assigned. DadosContratuaisCommandAsync does not use the payroll field; it needs only the picked
 * entry's contract id, which it passes on through both the session and a navigation parameter.
 * IsBusy is set at the start of each async operation and cleared in a finally block.
 */
using eSocialeEmpregador.Servicos;
using Prism.Navigation;
using Prism.Services;
using ESocial.Web.Servicos.Entidades.Result;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Views;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Command;

namespace eSocialEmpregador.ViewModels
{
    /// <summary>
    /// Lists the workers in the current payroll so one can be picked for a salary adjustment.
    /// </summary>
    public class TelaReajustarSalarioViewModel : ESocialBaseViewModel, IBackButtonAware
    {
        /// <summary>
        /// Null until ObterFolhaAsync returns in CarregarListaTrabalhadoresAsync;
        /// AtualizarListaTrabalhadores dereferences it, so it must only run after a successful
        /// load.
        /// </summary>
        FolhaPagamento folhaPagamento;

        public TelaReajustarSalarioViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDadosSettings dadosSettings, IDadosSessao dadosSessao, ITelemetria telemetria, IServicosEsocial servicosEsocial) : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            Title = "Reajustar Salário";
            // Created before loading starts, because AtualizarListaTrabalhadores calls Clear and
            // Add on this collection and would throw if it were null.
            _listaTrabalhadoresFolha = new System.Collections.ObjectModel.ObservableCollection<EmpregadoFolha>();
            IsBusy = false;
            // Loading starts in the constructor; the task is kept in Initialization so callers can
            // await it.
            Initialization = CarregarListaTrabalhadoresAsync();
        }

        private async Task CarregarListaTrabalhadoresAsync()
        {
            IsBusy = true;
            // Busy state is also stored in the session, not only on this view model.
            _dadosSessao.SalvarIsBusy(true);
            try
            {
                
                // Called with no year argument, unlike the call on the December payroll screen,
                // which passes the year.
                folhaPagamento = await _servicosEsocial.ObterFolhaAsync();

                // On a failed service result the list stays empty and no informative message is
                // set.
                if (!await RetornoServicoOK(folhaPagamento, nameof(CarregarListaTrabalhadoresAsync)))
                    return;

                // Awaited, so the finally block below clears the busy state only after the list
                // has been rebuilt.
                await AtualizarListaTrabalhadores();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao tentar reajustar o salário do empregado, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogErro($"Erro em {nameof(CarregarListaTrabalhadoresAsync)}");
                DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogException(ex);
            }
            finally
            {
                // Both flags are reset here, so after an exception the page and the session still
                // show not busy.
                IsBusy = false;
                _dadosSessao.SalvarIsBusy(false);
            }

        }

        private async Task AtualizarListaTrabalhadores()
        {
            // Errors here show their own alert and are logged here, so they never reach the catch
            // block in CarregarListaTrabalhadoresAsync; a null FiltroCompetencias would end up in
            // this catch.
            try
            {
                // The message is hidden and emptied first, so a reload that finds workers removes
                // a message left over from an earlier empty result.
                Exibir_Msg_Informativa = false;
                Msg_Informativa = "";

                // A null list and an empty list both show the same "no worker available" message.
                if (folhaPagamento.FiltroCompetencias.ListaTrabalhadorFolha == null)
                {
                    Exibir_Msg_Informativa = true;
                    Msg_Informativa = "Nenhum empregado disponível para reajuste de salário.";
                }
                else
                {
                    if (folhaPagamento.FiltroCompetencias.ListaTrabalhadorFolha.Count == 0)
                    {
                        Exibir_Msg_Informativa = true;
                        Msg_Informativa = "Nenhum empregado disponível para reajuste de salário.";
                    }
                    else
                    {
                        // The list is cleared before refilling so a reload does not duplicate
                        // entries.
                        ListaTrabalhadoresFolha.Clear();
                        // Each entry is a new EmpregadoFolha that keeps only the name, situation
                        // and contract id of the payroll entry; other fields of the payroll worker
                        // are not carried over.
                        EmpregadoFolha empregadoFolha;
                        foreach (var emp in folhaPagamento.FiltroCompetencias.ListaTrabalhadorFolha)
                        {
                            empregadoFolha = new EmpregadoFolha();
                            empregadoFolha.Nome = emp.Nome;
                            empregadoFolha.SituacaoTrabalhador = emp.SituacaoTrabalhador;
                            empregadoFolha.IdContrato = emp.IdContrato;

                            ListaTrabalhadoresFolha.Add(empregadoFolha);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao tentar reajustar o salário do empregado, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogErro($"Erro em {nameof(AtualizarListaTrabalhadores)}");
                DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogException(ex);
            }
            
        }

        /// <summary>
        /// Loads the selected contract's salary data, stores it in the session and opens the
        /// contract data screen.
        /// </summary>
        public async Task DadosContratuaisCommandAsync(EmpregadoFolha trabalhador)
        {
            IsBusy = true;
            try
            {
                // If the command parameter is null, reading IdContrato throws, and the catch block
                // turns that into the generic alert.
                long contratoEmpregadoSel = trabalhador.IdContrato;

                // The contract id is sent to the service as its decimal string, e.g. 123 becomes
                // "123".
                AlterarSalarioResult alterarSalarioResult = await _servicosEsocial.
                    ObterAlterarSalarioAsync(contratoEmpregadoSel.ToString());

                if (!await RetornoServicoOK(alterarSalarioResult, nameof(DadosContratuaisCommandAsync)))
                {
                    return;
                }

                // The contract id is set on the result before saving it to the session, so the
                // next screen finds it there as well as in the navigation parameter.
                alterarSalarioResult.ReajusteSalarioTrabalhador.IdContrato = contratoEmpregadoSel;
                _dadosSessao.SalvarReajusteSalario(alterarSalarioResult.ReajusteSalarioTrabalhador);

                Prism.Navigation.NavigationParameters parametros = new Prism.Navigation.NavigationParameters();
                // The id goes in as a long under this key, so a page reading it must use the same
                // key and type.
                parametros.Add("IdContratoEmpregadoSelecionado", contratoEmpregadoSel);

                await _navigationService.NavigateAsync("TelaDadosContratuais", parametros);

                // Redundant with the finally block, which resets IsBusy on every path.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao tentar reajustar o salário do empregado, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogErro($"Erro ao {nameof(DadosContratuaisCommandAsync)}");
                DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<EmpregadoFolha> _listaTrabalhadoresFolha;
        public System.Collections.ObjectModel.ObservableCollection<EmpregadoFolha> ListaTrabalhadoresFolha
        {
            get { return _listaTrabalhadoresFolha; }
            set { SetProperty(ref _listaTrabalhadoresFolha, value); }
        }

        /// <summary>
        /// Assigned without SetProperty, so bindings get no change notification when it is set; it
        /// is only meant to be awaited.
        /// </summary>
        private Task initialization;
        public Task Initialization
        {
            get => this.initialization;
            set { initialization = value; }
        }

        private string _msg_Informativa;
        public string Msg_Informativa
        {
            get => this._msg_Informativa;
            set { SetProperty(ref _msg_Informativa, value); }
        }

        private bool _exibir_Msg_Informativa;
        /// <summary>
        /// Becomes true only when the payroll has no worker list or an empty one; each call to
        /// AtualizarListaTrabalhadores resets it to false first.
        /// </summary>
        public bool Exibir_Msg_Informativa
        {
            get => this._exibir_Msg_Informativa;
            set { SetProperty(ref _exibir_Msg_Informativa, value); }
        }

        /// <summary>
        /// The expression-bodied property builds a new command on every read; its parameter is the
        /// tapped EmpregadoFolha, which goes straight to DadosContratuaisCommandAsync.
        /// </summary>
        public ESocialCommand<EmpregadoFolha> DadosContratuaisCommand => new ESocialCommand<EmpregadoFolha>(async (Trabalhador) => await DadosContratuaisCommandAsync(Trabalhador));

        /// <summary>
        /// Returns false without further handling, whereas the December payroll screen calls
        /// TratarOnBackButtonPressed before returning false.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
