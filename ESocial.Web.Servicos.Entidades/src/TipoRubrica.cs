/*
 * Payroll item kinds 1 to 4; there is no zero member, so the default is unnamed.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum TipoRubrica
    {
        Vencimento = 1,
        Desconto = 2,
        Informativa = 3,
        InformativaDedutora = 4        
    }
}
