/*
 * The values are implicit, 0, 1 and 2 in declaration order, so reordering the members changes
 * them.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum TipoAssinaturaEventos
    {
        NENHUM,
        ASSINATURA_SERVIDOR,
        ASSINATURA_EMPREGADOR
    }
}
