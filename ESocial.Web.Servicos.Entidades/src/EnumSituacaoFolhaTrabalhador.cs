/*
 * Per-worker payroll status codes, numbered apart from EnumSituacaoFolha; for example, Encerrado
 * is 5 here but 4 there.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum EnumSituacaoFolhaTrabalhador
    {
        Todas = 0,
        SemInformacao = 1,
        Pendente = 2,
        EmEdicaoPendenteEnvio = 3,
        EmEdicaoEnviada = 4,
        Encerrado = 5,
        EnviadaDesligado = 6,
        SemMovimentacao = 7
    }
}
