/*
 * Turns a payment result passed in through navigation into a list of paid-value entries for
 * display. OnNavigatedTo reads the result and a competence string, sets the page title from them,
 * and hands the result to MontaResultadoTela, which fills the shared ListaValoresPagos collection.
 * Each entry carries its breakdown rows plus one summed interest row and one summed fine row, and
 * its total includes both. A failure along the way is shown as an alert and logged through the
 * analytics service, and OnNavigatedFrom adds a return marker for the next page.
 */
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.DadosLocais;
using eSocialeEmpregador.Servicos;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.EntidadesSimplificadas.DTO;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using eSocialEmpregador.Utils;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
    public class TelaValoresPagosViewModel : ESocialBaseViewModel
    {
        #region [ ATRIBUTOS ]
        private readonly IDadosSeguros _dadosSeguros;
        private Task initialization;
        #endregion

        #region [ CONSTRUTOR ]
        public TelaValoresPagosViewModel(INavigationService navigationService,
                                           IPageDialogService pageDialogService,
                                           IDadosSettings dadosSettings,
                                           IDadosSessao dadosSessao,
                                           IDadosSeguros dadosSeguros,
                                           IServicosEsocial servicosEsocial,
                                           ITelemetria telemetria)
            : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            _dadosSeguros = dadosSeguros;
            // The collection is created once and has no setter, so bindings keep this one
            // instance; MontaResultadoTela only ever appends to it.
            ListaValoresPagos = new ObservableCollection<ValoresPagos>();
        }
        #endregion

        #region [ PROPRIEDADES ]
        public ObservableCollection<ValoresPagos> ListaValoresPagos {get; }
        #endregion
        #region [ PROPRIEDADES ]
        public Task Initialization
        {
            get { return initialization; }
            set
            {
                initialization = value;
            }
        }
        #endregion
        #region [ EXECUÇÃO ]
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Only the result key is checked here; the competence value is read without a
                // check, and any exception from reading or slicing it lands in the catch below.
                if (parameters != null && parameters.ContainsKey("paramValoresPagos"))
                {
                    var paramValoresPagos = parameters.GetValue<RdocResult>("paramValoresPagos");
                    var competencia = parameters.GetValue<string>("paramCompetencia");
                    // The year part is the first four characters of competencia, so a shorter
                    // string throws here and ends up in the catch.
                    Title = "Folha de " +UtilData.converteMesFolha(competencia) +  " | " + competencia.Substring(0, 4);
                    var properties = new Dictionary<string, string>()
                    {
                        {"competencia",competencia },
                        {"dataOperacao" , DateTime.Now.ToString() },
                    };
                    MontaResultadoTela(paramValoresPagos);
                }
            }
            catch(Exception e)
            {
                _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível exibir a lista de Valores Pagos, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro ao tentar exibir a tela de Valores Pagos");
                DependencyService.Get<IAnalyticsService>().LogException(e);
            }
        }
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Adds an empty-valued marker key to the outgoing parameters before the base handling,
            // so the page being navigated to can detect a return from this screen.
            parameters.Add("paramBackValoresPagos", "");
            base.OnNavigatedFrom(parameters);
        }
        private void MontaResultadoTela(RdocResult rdocResult )
        {
            foreach(var rdoc in rdocResult.Rdocs)
            {
                // The total starts as the principal only; breakdown rows show each item's type and
                // formatted principal, and the list is empty when the payment has no breakdown.
                var item = new ValoresPagos
                {
                    DtPagamento = rdoc.DataPagamento,
                    TotalPago = rdoc.ValorPrincipal,
                    ListaDesmembramentosDescValor = rdoc.ListaDesmembramentos?.Select(x => new DynamicGridViewItemDTO
                    {
                        Descricao = x.Tipo,
                        ValorFormatado = UtilFormatacao.FormataNumeroSemMoeda(x.ValorPrincipalDesmembramento)
                    }).ToList() ?? new List<DynamicGridViewItemDTO>()
                };
                decimal juros;
                juros = 0;
                decimal multa;
                multa = 0;
                // A payment without a breakdown list has no interest or fines.
                foreach (var desmembramento in rdoc.ListaDesmembramentos ?? new List<ESocial.Web.Servicos.Entidades.Desmembramento>())
                {
                    juros += desmembramento.ValorJurosDesmembramento;
                    multa+= desmembramento.ValorMultaDesmembramento;
                }
                
                // For example, a principal of 100 with two breakdowns carrying interest 1 and 2
                // and fines 0.5 and 0 gives juros 3, multa 0.5 and a total of 103.5.
                item.TotalPago += juros;
                item.TotalPago += multa;
               
                // The interest and fine rows go after the per-item rows for every payment, even
                // when both sums are zero.
                item.ListaDesmembramentosDescValor.Add(new DynamicGridViewItemDTO
                {
                    Descricao = "JUROS ",
                    ValorFormatado = UtilFormatacao.FormataNumeroSemMoeda(juros)
                });
                item.ListaDesmembramentosDescValor.Add(new DynamicGridViewItemDTO
                {
                    Descricao = "MULTA ",
                    ValorFormatado = UtilFormatacao.FormataNumeroSemMoeda(multa)
                });
                ListaValoresPagos.Add(item);
            }
        }
        #endregion


    }
}
