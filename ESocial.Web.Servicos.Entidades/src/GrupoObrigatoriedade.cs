/*
 * Employer obligation groups; Indefinido (0) is the value an unset field reads as.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum GrupoObrigatoriedade
    {
        Indefinido = 0,
        EmpregadorDomestico = 1,
        LucroReal = 2,
        Grupo2 = 3,
        OrgaoPublico = 4,
        Outros = 5
    }
}
