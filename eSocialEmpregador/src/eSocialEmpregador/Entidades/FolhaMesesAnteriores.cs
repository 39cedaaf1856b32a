using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.Utils;

namespace eSocialEmpregador.Entidades
{
    /// <summary>
    /// One payroll of the earlier-months list, with the texts its card shows.
    /// </summary>
    public class FolhaMesesAnteriores : CompetenciaResult
    {
        public string MesAnoFolhaFormatado => UtilData.converteMesFolha(Competencia) + " | " + Competencia.Substring(0, 4);

        /// <summary>
        /// Same rule as FolhaPagamento: no alert for a closed payroll (4) or one without
        /// information (1).
        /// </summary>
        public bool HabilitaIconeSituacaoAlerta => Situacao != (int)EnumSituacaoFolha.Encerrado && Situacao != (int)EnumSituacaoFolha.SemInformacao;

        public string StatusFormatado => SituacaoTexto ?? RetornaSituacao(Situacao);

        public bool HabilitaIconeValoresPagos => ValorPago > 0;

        public string TotalPagoFormatado => ValorPago.FormataNumeroComMoeda();
    }
}
