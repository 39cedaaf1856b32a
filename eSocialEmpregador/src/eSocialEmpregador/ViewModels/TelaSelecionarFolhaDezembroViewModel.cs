/*
 * Drives the screen where the employer chooses between the December payroll and the 13th-salary
 * payroll of the current session payroll. Each navigation to the page reloads that payroll, copies
 * its formatted year and colours the December card as active or greyed according to
 * FiltroCompetencias.DecimoTerceiro. The same flag steers both commands. While it is true, the
 * December card only shows a notice and the 13th card opens the session payroll unchanged. While
 * it is false, the December card opens the payroll page and the 13th card first fetches a payroll
 * by year and saves it to the session.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;
using eSocialEmpregador.Servicos;
using eSocialeEmpregador.Servicos;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Entidades;
using Prism.Services;
using eSocialEmpregador.Command;

namespace eSocialEmpregador.ViewModels
{
    public class TelaSelecionarFolhaDezembroViewModel : ESocialBaseViewModel, INavigatedAware, IBackButtonAware
    {
        /// <summary>
        /// Snapshot taken in CarregaListaFolha; both commands read its flag, so they rely on
        /// OnNavigatedTo having run first.
        /// </summary>
        FolhaPagamento folhaPagamento;

        public TelaSelecionarFolhaDezembroViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDadosSessao dadosSessao, IDadosSettings dadosSettings, ITelemetria telemetria, IServicosEsocial servicosEsocial) : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            IsBusy = false;
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            CarregaListaFolha();
        }
        private void CarregaListaFolha()
        {
            folhaPagamento = _dadosSessao.ObterFolhaPagamentoCorrente();

            AnoFolha = folhaPagamento.AnoFolhaFormatado;

            // DecimoTerceiro true means the December card must look disabled, and
            // ExibirFolhaDezAsync applies the same test to block navigation.
            if (folhaPagamento.FiltroCompetencias.DecimoTerceiro)
                DesabilitaCardFolha();
            else
                HabilitaCardFolha();
        }

        private void HabilitaCardFolha()
        {
            CorMeioCardFolhaDez = "#bde0fe";
            CorLateralCardFolhaDez = "#2799fa";
            CorTextoCardFolhaDez = "Blue";
        }

        private void DesabilitaCardFolha()
        {
            CorMeioCardFolhaDez = "#f6f6f6";
            CorLateralCardFolhaDez = "#c7c7c7";
            CorTextoCardFolhaDez = "#c7c7c7";
        }
        private async Task ExibirFolhaDezAsync()
        {
            IsBusy = true;
            try
            {
                // Waits one second before acting on the tap, with IsBusy already set.
                await Task.Delay(1000);

                if (folhaPagamento.FiltroCompetencias.DecimoTerceiro)
                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "A folha de dezembro somente estará disponível após o encerramento da folha de 13º salário", "OK");
                else
                {
                    // The absolute ':///' form makes Prism replace the navigation stack with this
                    // chain of pages.
                    await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaFolhaPagamento");
                }

            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ExibirFolha13Async()
        {
            IsBusy = true;

            try
            {

                // Only when the 13th payroll is not the current one is a payroll requested with
                // the first four characters of Competencia and then saved to the session. A
                // Competencia shorter than four characters throws and reaches the catch block.
                if (!folhaPagamento.FiltroCompetencias.DecimoTerceiro)
                {
                    var folhaPagamentoAux = await _servicosEsocial.ObterFolhaAsync(folhaPagamento.FiltroCompetencias.Competencia.Substring(0, 4));

                    if (!await RetornoServicoOK(folhaPagamentoAux, nameof(ExibirFolha13Async)))
                        return;

                    _dadosSessao.SalvarFolhaCorrente(folhaPagamentoAux);

                }

                await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaFolhaPagamento");
            
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível carregar a folha de pagamento. Tente mais tarde ou utilize a aplicação web.", "OK");
                DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogErro($"Erro em {nameof(ExibirFolha13Async)}");
                DependencyService.Get<eSocialEmpregador.Telemetria.IAnalyticsService>().LogException(ex);
            
            }
            finally
            {
                IsBusy = false;
            }
        }

        private string _corMeioCardFolhaDez;
        public string CorMeioCardFolhaDez
        {
            get { return _corMeioCardFolhaDez; }
            set { SetProperty(ref _corMeioCardFolhaDez, value); }
        }

        private string _corLateralCardFolhaDez;
        public string CorLateralCardFolhaDez
        {
            get { return _corLateralCardFolhaDez; }
            set { SetProperty(ref _corLateralCardFolhaDez, value); }
        }

        private string _corTextoCardFolhaDez;
        public string CorTextoCardFolhaDez
        {
            get { return _corTextoCardFolhaDez; }
            set { SetProperty(ref _corTextoCardFolhaDez, value); }
        }

        private string _anoFolha;
        public string AnoFolha
        {
            get { return _anoFolha; }
            set { SetProperty(ref _anoFolha, value); }
        }

        /// <summary>
        /// Each read builds a new command instance, and the December and 13th cards bind to
        /// separate commands.
        /// </summary>
        public eSocialCommand DetalheFolhaDezCommand => new eSocialCommand(async () => await ExibirFolhaDezAsync());
        public eSocialCommand DetalheFolha13Command => new eSocialCommand(async () => await ExibirFolha13Async());

        public bool OnBackButtonPressed()
        {
            // Delegates to the base class TratarOnBackButtonPressed, then returns false.
            TratarOnBackButtonPressed();

            return false;
        }
    }
}
