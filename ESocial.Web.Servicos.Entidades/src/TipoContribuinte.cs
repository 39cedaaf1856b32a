/*
 * Contributor types 0 to 3, with Nenhum as the unset value.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum TipoContribuinte
    {
        Nenhum = 0,
        ContribuinteIndividual = 1,
        SeguradoEspecial = 2,
        Outro = 3
    }
}
