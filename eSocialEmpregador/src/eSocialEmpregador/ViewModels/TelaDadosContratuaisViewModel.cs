/*
 * Drives the screen that changes an employee's salary. OnNavigatedTo reads the selected contract
 * id, looks up the employee's name in the session's current payroll and loads the pending salary
 * adjustment from the session. SalvarCommandAsync validates the entered date and amount against
 * that adjustment, asks for confirmation, writes the values into the same adjustment object and
 * sends it to the eSocial service. OnNavigatedTo must run before saving, because saving reads the
 * payroll, adjustment and contract id it stores.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using eSocialEmpregador.Command;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using eSocialEmpregador.Utils;
using eSocialeEmpregador.Servicos;
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
    public class TelaDadosContratuaisViewModel : ESocialBaseViewModel, IBackButtonAware
    {
        private readonly IDadosSeguros _dadosSeguros;

        private string nomeEmpregado;
        /// <summary>
        /// Set only when the contract parameter is present; saving reads its competence date.
        /// </summary>
        private FolhaPagamento _folhaPagamento;
        private long idContratoSelecionado;
        private ReajusteSalarioTrabalhador _reajuste;

        private string _salarioValor;
        public string SalarioValor
        {
            get { return _salarioValor; }
            set { SetProperty(ref _salarioValor, value); }
        }

        private string _salarioAntigo;
        public string SalarioAntigo
        {
            get { return _salarioAntigo; }
            set { SetProperty(ref _salarioAntigo, value); }
        }

        private string _dataAlteracao;
        public string DataAlteracao
        {
            get { return _dataAlteracao; }
            set { SetProperty(ref _dataAlteracao, value); }
        }

        public eSocialCommand SalvarCommand
        {
            // Each read builds a new command wrapping SalvarCommandAsync.
            get => new eSocialCommand(async () => await SalvarCommandAsync());
        }

        public TelaDadosContratuaisViewModel(INavigationService navigationService,
                                             IPageDialogService pageDialogService,
                                             IDadosSettings dadosSettings,
                                             IDadosSessao dadosSessao,
                                             ITelemetria telemetria,
                                             IDadosSeguros dadosSeguros,
                                             IServicosEsocial servicosEsocial)
        : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            _dadosSeguros = dadosSeguros;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters != null && parameters.ContainsKey("IdContratoEmpregadoSelecionado"))
            {
                idContratoSelecionado = (long)parameters["IdContratoEmpregadoSelecionado"];
                
                _folhaPagamento = _dadosSessao.ObterFolhaPagamentoCorrente();

                // Every worker is scanned without breaking, so if several share the contract id,
                // the last one sets the title and name. If none matches, nomeEmpregado keeps its
                // earlier value and the confirmation text shows it.
                foreach (var trabalhador in _folhaPagamento.FiltroCompetencias.ListaTrabalhadorFolha)
                {
                    if (idContratoSelecionado == trabalhador.IdContrato)
                    {
                        Title = "Alteração Salarial de " + trabalhador.Nome;
                        nomeEmpregado = trabalhador.Nome;
                    }
                }
            }
            else
            {
                Title = "Alteração Salarial";
            }

            // Loaded on every navigation, with or without a contract parameter; the previous
            // salary shown comes from this object.
            _reajuste = _dadosSessao.ObterReajusteSalario();
            SalarioAntigo = UtilFormatacao.FormataNumeroComMoeda(_reajuste.ValorSalarioAntesAlteracao);
        }

        public async Task SalvarCommandAsync()
        {
            // Checks run in order: date, empty amount, zero amount, unchanged amount. The first
            // failure shows an alert and stops before any confirmation or service call.
            if (!UtilData.IsDate(DataAlteracao))
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "A data para alteração de salário não é uma data válida.", "OK");
                return;
            }

            if (String.IsNullOrEmpty(SalarioValor))
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O novo valor de salário não é um valor válido.", "OK");
                return;
            }

            decimal valorSalario = UtilFormatacao.ConverteValorMonetarioParaDecimal(SalarioValor);
            if (valorSalario == 0)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O novo valor de salário não é um valor válido.", "OK");
                return;
            }

            // Compared after conversion, so text that converts to the current amount, e.g. both
            // 1500, is rejected.
            if (valorSalario == _reajuste.ValorSalarioAntesAlteracao)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "O novo salário é igual ao salário atual. Favor digitar um novo salário diferente do salário atual.", "OK");
                return;
            }

            var folhaPgto = _folhaPagamento;
            int ano = folhaPgto.FiltroCompetencias.DataCompetencia.Year;
            int mes = folhaPgto.FiltroCompetencias.DataCompetencia.Month;

            // The confirmation echoes the date in dd/MM/yyyy, so the typed text is parsed with
            // that pattern.
            DateTime dataAlteracao = DateTime.ParseExact(DataAlteracao, "dd/MM/yyyy", CultureInfo.CreateSpecificCulture("pt-BR"));
            
            string mensagem = string.Format("O Salário de {0} passará a ser de {1} por mês a partir de {2}. Confirma a alteração?", 
                            nomeEmpregado, SalarioValor, dataAlteracao.ToString("dd/MM/yyyy"));
            // The dialog returns true for "Sim".
            var resposta = await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", mensagem, "Sim", "Não");
            
            IsBusy = true;

            try
            {
                // On "Não" nothing is sent, but the code still reaches GoBackAsync below, so the
                // screen closes without saving.
                if (resposta == true)
                {
                    _reajuste.DataAlteracao = dataAlteracao;
                    _reajuste.IdContrato = idContratoSelecionado;
                    // The text is converted again, giving the same amount as valorSalario.
                    _reajuste.ValorNovoSalario = UtilFormatacao.ConverteValorMonetarioParaDecimal(SalarioValor);

                    AlterarSalarioResult resultado = await _servicosEsocial.AlterarSalarioAsync(_reajuste);

                    // When the result is not accepted, the method returns here and skips the
                    // success alert and navigation, so the user stays on the screen; finally still
                    // clears IsBusy.
                    if (!await RetornoServicoOK(resultado, nameof(SalvarCommandAsync)))
                        return;

                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Salário do empregado reajustado com sucesso.", "OK");

                    IsBusy = false;
                }
                
                await _navigationService.GoBackAsync();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao tentar reajustar o salário do empregado, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro ao Reajustar Salario");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public bool OnBackButtonPressed()
        {
            // Always returns false, whatever the screen's state.
            return false;
        }
    }

}
