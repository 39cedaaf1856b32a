/*
 * Worker status codes; there is no zero member, so default(EnumSituacaoTrabalhador) is unnamed.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum EnumSituacaoTrabalhador
    {
        Ativo = 1,
        Afastado = 2,
        Desligado = 3,
        Excluido = 99,
        EmFerias = 100
    }
}
