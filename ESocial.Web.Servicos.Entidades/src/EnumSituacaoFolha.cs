/*
 * Payroll status codes; CompetenciaResult.RetornaSituacao maps the same numbers, 0 to 9, to
 * display text.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum EnumSituacaoFolha
    {
        Todas = 0,
        SemInformacao = 1,
        Pendente = 2,
        EmEdicao = 3,
        Encerrado = 4,
        SemMovimentacao = 5,
        Reaberto = 6,
        Concluida = 7,
        SemInformacaoCAEPF = 8,
        SemMovimentacaoCAEPF = 9
    }
}
