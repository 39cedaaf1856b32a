/*
 * Pay-period units from hour to month, numbered 1 to 5, with no zero member.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum FormaContratacao
    {
        HORA = 1,
        DIA = 2,
        SEMANA = 3,
        QUINZENA = 4,
        MES = 5
    }
}
