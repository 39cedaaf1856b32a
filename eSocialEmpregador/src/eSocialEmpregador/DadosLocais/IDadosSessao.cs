/*
 * Contract for state shared between screens during one session, mostly as paired get and save
 * methods. It covers the current authentication token, the loaded payroll, the selected worker and
 * acquisition period, the PDF path and barcode, the credentials as typed, the last screen, busy
 * and vacation-message flags, and the login type. FinalizarSessao acts on the session as a whole,
 * not on one value.
 */
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Ferias;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Enums;

namespace eSocialEmpregador.DadosLocais
{
    public interface IDadosSessao
    {
        string ObterCodigoDeBarrasPDF();
        void SalvarCodigoDeBarrasPDF(string codigo);
        string ObterCaminhoPDF();
        void SalvarCaminhoPDF(string caminho);
        ReajusteSalarioTrabalhador ObterReajusteSalario();
        void SalvarReajusteSalario(ReajusteSalarioTrabalhador reajuste);
        /// <summary>
        /// Stores the index of the employee shown in the payroll carousel; the parameter named
        /// empregado is that index, not an employee object.
        /// </summary>
        int ObterIndiceEmpregadoSelecionadoCarrouselFolha();
        void SalvarIndiceEmpregadoSelecionadoCarrouselFolha(int empregado);
        string ObterVersaoXMLMock();
        void SalvarVersaoXMLMock(string versao);
        string ObterTokenAutenticacaoCorrente();
        void SalvarTokenAutenticacaoCorrente(string tokenAutenticacao);
        void SalvarFolhaCorrente(FolhaPagamento folhaPagamento);
        FolhaPagamento ObterFolhaPagamentoCorrente();
        void FinalizarSessao();
        string ObterUsuarioInformado();
        void SalvarUsuarioInformado(string usuario);
        string ObterCodigoAcessoInformado();
        void SalvarCodigoAcessoInformado(string codigoAcesso);
        string ObterSenhaInformada();
        void SalvarSenhaInformada(string senha);
        void SalvarInformacoesPeriodoAquisitivo(InformacoesPeriodoAquisitivoResult info);
        InformacoesPeriodoAquisitivoResult ObterInformacoesPeriodoAquisitivo();
        void SalvarTrabalhadorSelecionado(TrabalhadorResult trabalhador);
        TrabalhadorResult ObterTrabalhadorSelecionado();
        string ObterUltimaTelaNavegada();
        void SalvarUltimaTelaNavegada(string tela);
        bool ObterIsBusy();
        /// <summary>
        /// The busy flag lives with the session, so any screen holding this contract can read or
        /// set it.
        /// </summary>
        void SalvarIsBusy(bool busy);
        bool ObterExibirMensagemFerias();
        void SalvarExibirMensagemFerias(bool exibirMensagem);
        EnumTipoLogin ObterTipoLogin();
        void SalvarTipoLogin(EnumTipoLogin tipoLogin);
    }
}
