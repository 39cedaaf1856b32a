/*
 * Integer outcome codes for service calls; SUB_CODIGO_MSG_INFORMATIVA and CHAMADA_OK share the
 * value 1, so the value alone can't tell them apart.
 */
namespace eSocialEmpregador.Constantes
{
    public static class StatusRetornoServico
    {
        public const int ERRO_NEGOCIO = -1;
        public const int CHAMADA_OK = 1;
        public const int SESSAO_EXPIRADA = 2;
        public const int ERRO_GERAL = 99;
        public const int NENHUMA_INFORMACAO_ENCONTRADA = 9999;
        public const int SUB_CODIGO_MSG_INFORMATIVA = 1;
    }
}
