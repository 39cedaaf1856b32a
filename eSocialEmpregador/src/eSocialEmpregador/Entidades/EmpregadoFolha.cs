using System.Collections.Generic;
using ESocial.Web.Servicos.Entidades;
using eSocialEmpregador.EntidadesSimplificadas.DTO;

namespace eSocialEmpregador.Entidades
{
    /// <summary>
    /// One worker row of the payroll lists. The members are set before the row is added to the
    /// list, so the formatted ones are computed on read.
    /// </summary>
    public class EmpregadoFolha
    {
        public string Nome { get; set; }

        public EnumSituacaoTrabalhador SituacaoTrabalhador { get; set; }

        public bool TeveAfastamentoComRepercussaoNaCompetencia { get; set; }

        public long IdContrato { get; set; }

        public string ValorLiquidoFormatado { get; set; }

        public bool ExibirBotaoRecibo { get; set; }

        public string NomeEmpregadoFormatado => Nome;

        /// <summary>
        /// Dismissed workers come without a contract, so only the others open the payslip detail.
        /// </summary>
        public bool VisivelEmpregadoDesligado => SituacaoTrabalhador != EnumSituacaoTrabalhador.Desligado;

        public List<DynamicGridViewItemDTO> ListaValLiqTesteDescValor => new List<DynamicGridViewItemDTO>
        {
            new DynamicGridViewItemDTO { Descricao = VisivelEmpregadoDesligado ? "Valor líquido" : "Valor da rescisão", ValorFormatado = ValorLiquidoFormatado }
        };

        public string SituacaoEmpregadoFormatado
        {
            get
            {
                switch (SituacaoTrabalhador)
                {
                    case EnumSituacaoTrabalhador.Afastado:
                        return "Afastado";
                    case EnumSituacaoTrabalhador.Desligado:
                        return "Desligado";
                    case EnumSituacaoTrabalhador.EmFerias:
                        return "Em férias";
                    default:
                        return TeveAfastamentoComRepercussaoNaCompetencia ? "Afastamento na competência" : "";
                }
            }
        }

        public bool VisivelSituacaoEmpregado => SituacaoEmpregadoFormatado != "";
    }
}
