/*
 * Registration status codes with fixed, gapped numbers; Nenhum (0) is the value an unset field
 * reads as.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum Situacao
    {
        Nenhum = 0,
        Nula = 1,
        Ativa = 2,
        Suspensa = 3,
        Baixada = 8,
        Cancelada = 10,
        Paralisada = 14
    }
}
