/*
 * Lets the user edit the pay items (rubricas) of one worker in the current payroll sheet, then
 * sends the edits to the eSocial service. The constructor sets the screen labels and starts
 * loading the user's CPF, which decides whether the edit notice is shown. OnNavigatedTo takes the
 * contract id, loads the sheet from the session, finds that worker and fills each *Valor property
 * from the first receipt, keyed by CodigoSped. On save, SalvarCommandAsync checks for blocked
 * values, then SalvarRubricasAlteradas and AtualizarValorRubrica turn the fields into a full
 * rubric list in novaListaRubricas. That list is sent, the sheet is fetched again and stored in
 * the session, and the page navigates back. For a 13th-salary sheet, only code eSocial1810 is
 * loaded, checked and saved.
 */
using ESocial.Web.Servicos.Entidades;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using eSocialEmpregador.Command;
using eSocialEmpregador.Constantes;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using eSocialEmpregador.Telemetria;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Reflection;

namespace eSocialEmpregador.ViewModels
{
    public class TelaEdicaoRubricasViewModel : ESocialBaseViewModel
    {
        #region Propriedades       

        /// <summary>
        /// Source of the logged-in user's CPF, read once by CarregarDadosUsuario.
        /// </summary>
        private readonly IDadosSeguros _dadosSeguros;

        /// <summary>
        /// Propriedade que manterá os dados da folha de pagamento corrente
        /// </summary>
        FolhaPagamento folhaPagamento;
        /// <summary>
        /// Set from the navigation parameter in OnNavigatedTo. It selects the worker in the sheet,
        /// is sent as a string with the edits, and is stamped on the refreshed sheet as
        /// IdContratoCorrente.
        /// </summary>
        long idContrato;
        /// <summary>
        /// Filled only when the Initialization task completes. It keys the per-user edit notice
        /// preference read at load and written in FecharAlertCommandAsync.
        /// </summary>
        string cpf;

        /// <summary>
        /// Propriedade que manterá dados de Rubricas e contratos de trabalho
        /// </summary>
        List<RemuneracaoRubrica> listaRubricasFiltrada;

        /// <summary>
        /// Propriedade que manterá os dados que o usuário modificar
        /// </summary>
        List<RemuneracaoRubrica> novaListaRubricas;

        /// <summary>
        /// Propriedade que manterá dados de empregado
        /// </summary>
        TrabalhadorFolha emp;

        /// <summary>
        /// Propriedades utilizadas para checkbox
        /// </summary>
        private bool _isSelectedCheckBox;
        /// <summary>
        /// Bound to the notice checkbox. If it is true when the notice is closed, the notice is
        /// turned off for this CPF.
        /// </summary>
        public bool IsSelectedCheckBox
        {
            get
            {
                return _isSelectedCheckBox;
            }

            set
            {
                SetProperty(ref _isSelectedCheckBox, value);
            }
        }

        private string _msgFolha13;
        /// <summary>
        /// Fixed text set in CarregarValoresIniciasTela, shown for 13th-salary sheets where only
        /// the salary can be changed.
        /// </summary>
        public string MsgFolha13
        {
            get => _msgFolha13;
            set
            {
                SetProperty(ref _msgFolha13, value);
            }
        }

        private bool _isDecimoTerceiro;

        /// <summary>
        /// Copied from the current sheet's filter in ObtemValoresRubricas. It switches loading, the
        /// one-cent check and saving between the single code eSocial1810 and the nine regular
        /// codes.
        /// </summary>
        public bool IsDecimoTerceiro
        {
            get => _isDecimoTerceiro;
            set
            {
                SetProperty(ref _isDecimoTerceiro, value);
            }
        }

        private string _salario;

        /// <summary>
        /// Each rubric on screen has a label property like this one, set once in the constructor
        /// and quoted in the one-cent alert. It is paired with a *Valor property holding
        /// currency-formatted text that is edited by the user and parsed back at save.
        /// </summary>
        public string Salario
        {
            get => _salario;
            set
            {
                SetProperty(ref _salario, value); ;
            }
        }

        private string _salarioValor;

        /// <summary>
        /// Text for code eSocial1000. It stays null if the receipt has no such rubric, and
        /// SalvarRubricasAlteradas then skips it unless the user typed something.
        /// </summary>
        public string SalarioValor
        {
            get => _salarioValor;
            set
            {
                SetProperty(ref _salarioValor, value);
            }
        }

        private string _salario13;

        /// <summary>
        /// Label quoted by BloquearValorUmCentavo when the 13th-salary value is rejected.
        /// </summary>
        public string Salario13
        {
            get => _salario13;
            set
            {
                SetProperty(ref _salario13, value);
            }
        }

        private string _salario13Valor;

        /// <summary>
        /// Text for code eSocial1810, the only value loaded and saved when IsDecimoTerceiro is
        /// true.
        /// </summary>
        public string Salario13Valor
        {
            get => _salario13Valor;
            set
            {
                SetProperty(ref _salario13Valor, value);
            }
        }

        private string _adiantamento13;

        public string Adiantamento13
        {
            get => _adiantamento13;
            set
            {
                SetProperty(ref _adiantamento13, value);
            }
        }

        private string _adiantamento13Valor;

        /// <summary>
        /// Text for code eSocial1800, loaded and saved only on regular (not 13th) sheets.
        /// </summary>
        public string Adiantamento13Valor
        {
            get => _adiantamento13Valor;
            set
            {
                SetProperty(ref _adiantamento13Valor, value);
            }
        }

        private string _horasExtras;

        public string HorasExtras
        {
            get => _horasExtras;
            set
            {
                SetProperty(ref _horasExtras, value);
            }
        }

        private string _horasExtrasValor;

        /// <summary>
        /// Text for code eSocial1100.
        /// </summary>
        public string HorasExtrasValor
        {
            get => _horasExtrasValor;
            set
            {
                SetProperty(ref _horasExtrasValor, value);
            }
        }

        private string _valeTransporteAdiantamento;

        public string ValeTransporteAdiantamento
        {
            get => _valeTransporteAdiantamento;
            set
            {
                SetProperty(ref _valeTransporteAdiantamento, value);
            }
        }


        private string _valeTransporteAdiantamentoValor;

        /// <summary>
        /// Text for code eSocial1550.
        /// </summary>
        public string ValeTransporteAdiantamentoValor
        {
            get => _valeTransporteAdiantamentoValor;
            set
            {
                SetProperty(ref _valeTransporteAdiantamentoValor, value);
            }
        }

        private string _outrosAdicionais;

        public string OutrosAdicionais
        {
            get => _outrosAdicionais;
            set
            {
                SetProperty(ref _outrosAdicionais, value);
            }
        }

        private string _outrosAdicionaisValor;

        /// <summary>
        /// Text for code eSocial1350.
        /// </summary>
        public string OutrosAdicionaisValor
        {
            get => _outrosAdicionaisValor;
            set
            {
                SetProperty(ref _outrosAdicionaisValor, value);
            }
        }

        private string _faltas;

        public string Faltas
        {
            get => _faltas;
            set
            {
                SetProperty(ref _faltas, value);
            }
        }

        private string _faltasValor;

        /// <summary>
        /// Text for code eSocial5060. Besides the salary, it is the only regular field checked by
        /// BloquearValorUmCentavo.
        /// </summary>
        public string FaltasValor
        {
            get => _faltasValor;
            set
            {
                SetProperty(ref _faltasValor, value);
            }
        }

        private string _valeTransporteDesconto;

        public string ValeTransporteDesconto
        {
            get => _valeTransporteDesconto;
            set
            {
                SetProperty(ref _valeTransporteDesconto, value);
            }
        }

        private string _valeTransporteDescontoValor;

        /// <summary>
        /// Text for code eSocial5090.
        /// </summary>
        public string ValeTransporteDescontoValor
        {
            get => _valeTransporteDescontoValor;
            set
            {
                SetProperty(ref _valeTransporteDescontoValor, value);
            }
        }

        private string _descontoAdiantamentoSalario;

        public string DescontoAdiantamentoSalario
        {
            get => _descontoAdiantamentoSalario;
            set
            {
                SetProperty(ref _descontoAdiantamentoSalario, value);
            }
        }

        private string _descontoAdiantamentoSalarioValor;

        /// <summary>
        /// Text for code eSocial5098.
        /// </summary>
        public string DescontoAdiantamentoSalarioValor
        {
            get => _descontoAdiantamentoSalarioValor;
            set
            {
                SetProperty(ref _descontoAdiantamentoSalarioValor, value);
            }
        }

        private string _dsr;

        public string Dsr
        {
            get => _dsr;
            set
            {
                SetProperty(ref _dsr, value);
            }
        }

        private string _dsrValor;

        /// <summary>
        /// Text for code eSocial1200.
        /// </summary>
        public string DsrValor
        {
            get => _dsrValor;
            set
            {
                SetProperty(ref _dsrValor, value);
            }
        }

        #region Commands
        /// <summary>
        /// Expression-bodied, so every read of the property builds a new eSocialCommand that wraps
        /// SalvarCommandAsync.
        /// </summary>
        public eSocialCommand SalvarCommand => new eSocialCommand(async () => await SalvarCommandAsync());
        #endregion

        #endregion

        #region Construtor
        /// <summary>
        /// Backing field for the task started in the constructor.
        /// </summary>
        private Task initialization;
        /// <summary>
        /// Exposes the CPF-loading task, because a constructor cannot await. Any exception from
        /// that load surfaces only to code that awaits this task.
        /// </summary>
        public Task Initialization { get => initialization; set => initialization = value; }
        /// <summary>
        /// Sets the labels, creates empty lists and an empty worker, then starts the CPF load. No
        /// payroll data is read here; values come only in OnNavigatedTo.
        /// </summary>
        public TelaEdicaoRubricasViewModel( INavigationService navigationService,
                                           IPageDialogService pageDialogService,
                                           IDadosSettings dadosSettings,
                                           IDadosSessao dadosSessao,
                                           ITelemetria telemetria,
                                           IDadosSeguros dadosSeguros,
                                           eSocialeEmpregador.Servicos.IServicosEsocial servicosEsocial) : base(navigationService, 
                                                                                              pageDialogService, 
                                                                                              dadosSettings,
                                                                                              telemetria,
                                                                                              dadosSessao, servicosEsocial)
        {

            _dadosSeguros = dadosSeguros;
            CarregarValoresIniciasTela();
            listaRubricasFiltrada = new List<RemuneracaoRubrica>();
            novaListaRubricas = new List<RemuneracaoRubrica>();
            emp = new TrabalhadorFolha();
            
            // Started without waiting, so cpf and IsVisibleAlert may still be unset when
            // navigation completes.
            Initialization = CarregarDadosUsuario();
        }

        /// <summary>
        /// Reads the CPF from secure storage, then asks the settings whether the edit notice should
        /// be visible for that CPF.
        /// </summary>
        private async Task CarregarDadosUsuario()
        {
            cpf = await _dadosSeguros.ObterCpfUsuarioAsync();
            IsVisibleAlert = _dadosSettings.ExibirMsgEdicao(cpf);
        }
        /// <summary>
        /// The labels must exist before the first save, because the one-cent check quotes them in
        /// its alert text.
        /// </summary>
        private void CarregarValoresIniciasTela()
        {
            Salario = "Salário";
            HorasExtras = "Hora Extra";
            ValeTransporteAdiantamento = "Vale-Transporte - Adiantamento pago em dinheiro";
            OutrosAdicionais = "Outros Adicionais";
            Adiantamento13 = "Adiantamento 13º";
            Dsr = "Descanso Semanal Remunerado";
            Salario13 = "Salário 13º";
            Faltas = "Faltas";
            ValeTransporteDesconto = "Vale-Transporte - Desconto";
            DescontoAdiantamentoSalario = "Desconto do adiantamento de salário";
            MsgFolha13 = "A folha de 13º terceiro só permite alteração de salário.";


        }

        //Fixar os parâmetros da url
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Data is loaded only when the contract id parameter is present. Otherwise
            // folhaPagamento stays unassigned and every *Valor field stays empty.
            if (parameters != null)
            {
                if (parameters.ContainsKey("IdContratoEmpregadoSelecionado"))
                {
                    //vem do componente de tela
                    idContrato = (long)parameters["IdContratoEmpregadoSelecionado"];
                    // Must run before the Title line, because it is what assigns folhaPagamento.
                    ObtemValoresRubricas();
                    //vem do build da tela
                    Title = "Edição da Folha de " + folhaPagamento.MesFolhaExtensoFormatado + " | " + folhaPagamento.AnoFolhaFormatado;
                }
        }
        } 


        //Obtem os valores de recibos pelo idContrato
        private void ObtemValoresRubricas()
        {
            // Works on the sheet kept in the session, not on a fresh call to the service.
            folhaPagamento = _dadosSessao.ObterFolhaPagamentoCorrente();
            IsDecimoTerceiro = folhaPagamento.FiltroCompetencias.DecimoTerceiro;
            // First() throws InvalidOperationException if no worker in the sheet has this contract
            // id.
            emp = folhaPagamento.FiltroCompetencias.ListaTrabalhadorFolha.Where(e => e.IdContrato == idContrato).First();
            List<RemuneracaoRubrica> listaRubricas = new List<RemuneracaoRubrica>();
            // Only the first payment receipt is read. The save path uses the same receipt.
            listaRubricas = emp.RemuneracaoWeb.RecibosPagamento.First().Rubricas.ToList();

            RubricaWeb rubWeb = new RubricaWeb();

            // For a 13th-salary sheet only eSocial1810 is loaded, so the other *Valor properties
            // keep whatever they held before.
            if (IsDecimoTerceiro)
            {
                // listaRubricasFiltrada is reused as scratch storage for each code. If a code
                // occurs more than once, only its first match is shown.
                listaRubricasFiltrada = listaRubricas.Where(rub => rub.Rubrica.CodigoSped == "eSocial1810").ToList();
                if (listaRubricasFiltrada.Count > 0)
                {
                    rubWeb = listaRubricasFiltrada.First().Rubrica;
                    Salario13Valor = listaRubricasFiltrada.First().Valor.FormataNumeroComMoeda();
                }
            }
            else
            {
                // Each block below follows the same pattern. It filters by one code and, if found,
                // fills the matching *Valor with the first match's value formatted as currency. A
                // missing code leaves its property untouched.
                listaRubricasFiltrada = (listaRubricas.Where(rub => rub.Rubrica.CodigoSped == "eSocial1000")).ToList();
                if (listaRubricasFiltrada.Count > 0)
                {
                    rubWeb = listaRubricasFiltrada.First().Rubrica;
                    SalarioValor = listaRubricasFiltrada.First().Valor.FormataNumeroComMoeda();
                }

                listaRubricasFiltrada = (listaRubricas.Where(rub => rub.Rubrica.CodigoSped == "eSocial1100")).ToList();
                if (listaRubricasFiltrada.Count > 0)
                {
                    rubWeb = listaRubricasFiltrada.First().Rubrica;
                    HorasExtrasValor = listaRubricasFiltrada.First().Valor.FormataNumeroComMoeda();
                }

                listaRubricasFiltrada = (listaRubricas.Where(rub => rub.Rubrica.CodigoSped == "eSocial1550")).ToList();
                if (listaRubricasFiltrada.Count > 0)
                {
                    rubWeb = listaRubricasFiltrada.First().Rubrica;
                    ValeTransporteAdiantamentoValor = listaRubricasFiltrada.First().Valor.FormataNumeroComMoeda();
                }

                listaRubricasFiltrada = (listaRubricas.Where(rub => rub.Rubrica.CodigoSped == "eSocial1350")).ToList();
                if (listaRubricasFiltrada.Count > 0)
                {
                    rubWeb = listaRubricasFiltrada.First().Rubrica;
                    OutrosAdicionaisValor = listaRubricasFiltrada.First().Valor.FormataNumeroComMoeda();
                }

                listaRubricasFiltrada = (listaRubricas.Where(rub => rub.Rubrica.CodigoSped == "eSocial1800")).ToList();
                if (listaRubricasFiltrada.Count > 0)
                {
                    rubWeb = listaRubricasFiltrada.First().Rubrica;
                    Adiantamento13Valor = listaRubricasFiltrada.First().Valor.FormataNumeroComMoeda();
                }
                listaRubricasFiltrada = (listaRubricas.Where(rub => rub.Rubrica.CodigoSped == "eSocial5060")).ToList();
                if (listaRubricasFiltrada.Count > 0)
                {
                    rubWeb = listaRubricasFiltrada.First().Rubrica;
                    FaltasValor = listaRubricasFiltrada.First().Valor.FormataNumeroComMoeda();
                }

                listaRubricasFiltrada = (listaRubricas.Where(rub => rub.Rubrica.CodigoSped == "eSocial5090")).ToList();
                if (listaRubricasFiltrada.Count > 0)
                {
                    rubWeb = listaRubricasFiltrada.First().Rubrica;
                    ValeTransporteDescontoValor = listaRubricasFiltrada.First().Valor.FormataNumeroComMoeda();
                }

                listaRubricasFiltrada = (listaRubricas.Where(rub => rub.Rubrica.CodigoSped == "eSocial5098")).ToList();
                if (listaRubricasFiltrada.Count > 0)
                {
                    rubWeb = listaRubricasFiltrada.First().Rubrica;
                    DescontoAdiantamentoSalarioValor = listaRubricasFiltrada.First().Valor.FormataNumeroComMoeda();
                }

                listaRubricasFiltrada = (listaRubricas.Where(rub => rub.Rubrica.CodigoSped == "eSocial1200")).ToList();
                if (listaRubricasFiltrada.Count > 0)
                {
                    rubWeb = listaRubricasFiltrada.First().Rubrica;
                    DsrValor = listaRubricasFiltrada.First().Valor.FormataNumeroComMoeda();
                }
            }
        }

        #endregion

        #region Metodos
        /// <summary>
        /// Recebimento dos campos editados
        /// </summary>
        private List<RemuneracaoRubrica> SalvarRubricasAlteradas()
        {
            // Cleared so that a second save attempt does not send entries from the first one.
            novaListaRubricas.Clear();
            List<RemuneracaoRubrica> listaRubricas = new List<RemuneracaoRubrica>();
            // ToList copies the first receipt's rubric list. Lookups below compare against the
            // values stored when the sheet was loaded.
            listaRubricas = emp.RemuneracaoWeb.RecibosPagamento.First().Rubricas.ToList();
            // Empty or null fields are skipped here. Their original rubric, if any, is added
            // unchanged by the loop further down.
            if (IsDecimoTerceiro)
            {
                if (!string.IsNullOrEmpty(Salario13Valor))
                {
                    AtualizarValorRubrica( Salario13Valor, "eSocial1810", listaRubricas);
                }
            }
            else
            {
                // Each non-empty regular field is passed with its code. AtualizarValorRubrica
                // decides whether to add an entry.
                if (!string.IsNullOrEmpty(SalarioValor))
                {
                    AtualizarValorRubrica( SalarioValor, "eSocial1000", listaRubricas);
                }
                if (!string.IsNullOrEmpty(HorasExtrasValor))
                {
                    AtualizarValorRubrica( HorasExtrasValor, "eSocial1100", listaRubricas);
                }

                if (!string.IsNullOrEmpty(ValeTransporteAdiantamentoValor))
                {
                    AtualizarValorRubrica( ValeTransporteAdiantamentoValor, "eSocial1550", listaRubricas);
                }

                if (!string.IsNullOrEmpty(OutrosAdicionaisValor))
                {
                    AtualizarValorRubrica( OutrosAdicionaisValor, "eSocial1350", listaRubricas);
                }

                if (!string.IsNullOrEmpty(Adiantamento13Valor))
                {
                    AtualizarValorRubrica( Adiantamento13Valor, "eSocial1800", listaRubricas);
                }

                if (!string.IsNullOrEmpty(FaltasValor))
                {
                    AtualizarValorRubrica( FaltasValor, "eSocial5060", listaRubricas);
                }

                if (!string.IsNullOrEmpty(ValeTransporteDescontoValor))
                {
                    AtualizarValorRubrica( ValeTransporteDescontoValor, "eSocial5090", listaRubricas);
                }

                if (!string.IsNullOrEmpty(DescontoAdiantamentoSalarioValor))
                {
                    AtualizarValorRubrica( DescontoAdiantamentoSalarioValor, "eSocial5098", listaRubricas);
                }

                if (!string.IsNullOrEmpty(DsrValor))
                {
                    AtualizarValorRubrica( DsrValor, "eSocial1200", listaRubricas);
                }
            }

            // Appends every original rubric whose code has no entry yet, so the request carries
            // the whole receipt. For example, if the receipt holds eSocial1000 and a code not
            // shown on screen, the list ends as the rebuilt eSocial1000 entry followed by the
            // untouched original.
            foreach (var remRub in emp.RemuneracaoWeb.RecibosPagamento.First().Rubricas)
            {
                // Codes are matched only by CodigoSped. A duplicated original code is skipped once
                // an entry with that code exists.
                listaRubricasFiltrada = novaListaRubricas.Where(lista => lista.Rubrica.CodigoSped == remRub.Rubrica.CodigoSped).ToList();
                if (listaRubricasFiltrada.Count == 0)
                {
                    novaListaRubricas.Add(remRub);
                }
            }

                return novaListaRubricas;
        }

        /// <summary>
        /// Método utilizado para garantir que apenas valores
        /// validos sejam salvos na lista de alterações
        /// </summary>
        /// <param name="campo"> Campo a verificar</param>
        /// <param name="codigoRubrica">Rubrica a ser alterada</param>
        /// <param name="listaRubricas">Lista de Rubricas</param>
        private void AtualizarValorRubrica(string campo, string codigoRubrica, List<RemuneracaoRubrica> listaRubricas)
        {
            // Sends an analytics event with the local time and rubric code on every call, even
            // when the value did not change.
            Dictionary<string, string> eventAttributes = new Dictionary<string, string>();

            eventAttributes.Add("dataOperacao", DateTime.Now.ToString());
            eventAttributes.Add("nome_rubrica", codigoRubrica);
            DependencyService.Get<IAnalyticsService>().SendEvent("AtualizarValorRubrica", eventAttributes);
            
            // The formatted text is turned back into a decimal. That value decides below whether
            // the rubric is added or replaced.
            decimal valorCampo = campo.ConverteValorMonetarioParaDecimal();

            // When the code exists, an entry is always added, using a new RubricaWeb that carries
            // only CodigoSped and ValorTotal. It keeps the stored value unless the parsed value is
            // zero or more and differs. Example: stored 1500, parsed 1600 gives 1600, while parsed
            // -5 keeps 1500.
            listaRubricasFiltrada = listaRubricas.Where(rub => rub.Rubrica.CodigoSped == codigoRubrica).ToList();
            if (listaRubricasFiltrada.Count > 0)
            {
                decimal valorLista = listaRubricasFiltrada.First().Valor;
                RemuneracaoRubrica remRub = new RemuneracaoRubrica();
                RubricaWeb rub = new RubricaWeb() { CodigoSped = codigoRubrica };
                remRub.Rubrica = rub;
                remRub.Valor = valorLista;
                rub.ValorTotal = valorLista;
                if (valorCampo >= 0 && valorCampo != valorLista)
                {
                    remRub.Valor = valorCampo;
                    rub.ValorTotal = valorCampo;
                }
                novaListaRubricas.Add(remRub);
            }
            else
            {
                // When the code does not exist, the rubric is created only for a positive value.
                // Zero or a negative value adds nothing.
                if (valorCampo > 0)
                {
                    RemuneracaoRubrica remRub = new RemuneracaoRubrica();
                    RubricaWeb rub = new RubricaWeb() { CodigoSped = codigoRubrica };
                    remRub.Rubrica = rub;
                    remRub.Valor = valorCampo;
                    rub.ValorTotal = valorCampo;
                    novaListaRubricas.Add(remRub);
                }
            }
        }


        /// <summary>
        /// Hides the notice. Only when the checkbox is ticked does it save, for this CPF, that the
        /// notice should no longer appear.
        /// </summary>
        public void FecharAlertCommandAsync()
        {
            IsVisibleAlert = false;
            if (IsSelectedCheckBox)
            {
                _dadosSettings.SalvarExibirMsgEdicao(false, cpf);
            }
        }

        #endregion

        #region Comandos

        public async Task SalvarCommandAsync()
        {
            // The checks run before IsBusy is set, so a rejected value returns without touching
            // the busy state. 13th-salary sheets check only Salario13Valor, while regular sheets
            // check the salary and absence fields.
            if (IsDecimoTerceiro)
            {   
                if(!await BloquearValorUmCentavo(Salario13Valor, Salario13))
                    return;
            }
            else
            {
                if (!await BloquearValorUmCentavo(SalarioValor, Salario))
                    return;

                if (!await BloquearValorUmCentavo(FaltasValor, Faltas))
                    return;
            }

            // Tells the previous page on return that the rubrics were changed.
            NavigationParameters parametros = new NavigationParameters();

            parametros.Add("rubricasAlteradas", true);
            // Everything from here runs inside the try, so an error while building the list,
            // calling the service or navigating ends in the alert below.
            IsBusy = true;
            try
            {
                RemuneracaoTrabalhador remuneracaoTrabalhador = new RemuneracaoTrabalhador();
                List<RemuneracaoRubrica> listaRubricas = new List<RemuneracaoRubrica>();
                // Builds the full rubric list, with edited values first and untouched originals
                // after.
                listaRubricas = SalvarRubricasAlteradas();
                // The competence is taken from the session sheet loaded in OnNavigatedTo.
                remuneracaoTrabalhador.competencia = folhaPagamento.FiltroCompetencias.Competencia;
                remuneracaoTrabalhador.idContrato = idContrato.ToString();
                remuneracaoTrabalhador.rubricas = listaRubricas;

                // The edit call is followed by a fresh fetch of the whole sheet. Only if both pass
                // RetornoServicoOK is the session updated and the page closed.
                FolhaPagamento folhaEditada = await _servicosEsocial.EditarRemuneracaoTrabalhadorAsync(remuneracaoTrabalhador);
                if (await RetornoServicoOK(folhaEditada, nameof(SalvarCommandAsync)))
                {
                    FolhaPagamento folhaAtualizada = await _servicosEsocial.ObterFolhaAsync(folhaPagamento.FiltroCompetencias.Competencia);
                    if (await RetornoServicoOK(folhaAtualizada, nameof(SalvarCommandAsync)))
                    {
                        // The contract id is stamped on the refreshed sheet before it replaces the
                        // session copy.
                        folhaAtualizada.IdContratoCorrente = idContrato;
                        _dadosSessao.SalvarFolhaCorrente(folhaAtualizada);

                        // Cleared before navigating back. The finally block clears it again on
                        // every path, including when a service check fails and the page stays
                        // open.
                        IsBusy = false;
                        await _navigationService.GoBackAsync(parametros);
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception shows a fixed message, then logs a description and the exception
                // to analytics.
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico",
                             "A folha não foi editada, um erro ocorreu, favor tentar novamente mais tarde.",
                             "OK");
                DependencyService.Get<IAnalyticsService>().LogErro("Erro em Salvar Rubricas da tela de edição de rubricas");

                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns false and shows an alert naming the rubric when the parsed value equals
        /// ConstantesSistema.VALOR_NAO_AUTORIZADO_EDICAO_RUBRICA_AMBIENTE_NACIONAL. Empty or null
        /// text always passes, because there is nothing to parse.
        /// </summary>
        private async Task<bool> BloquearValorUmCentavo(string campo, string nomeRubrica)
        {
            if (!string.IsNullOrEmpty(campo))
            {
                var valor = campo.ConverteValorMonetarioParaDecimal();
                if(valor == ConstantesSistema.VALOR_NAO_AUTORIZADO_EDICAO_RUBRICA_AMBIENTE_NACIONAL)
                {
                    string textoMensagem = string.Format("O valor R$ 0,01 não é um valor válido para o campo {0}. Digite outro valor para prosseguir com a edição da folha.", nomeRubrica);

                    await _pageDialogService.DisplayAlertAsync("eSocial Doméstico",
                             textoMensagem,
                             "OK");
                    return false;
                }

                return true;
            }

            return true;
        }
        #endregion
    }
}
