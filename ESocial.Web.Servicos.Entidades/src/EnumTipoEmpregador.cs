/*
 * Names employer types as integer constants, 1 through 9, so a type can be stored or compared by
 * number.
 */
namespace ESocial.Web.Servicos.Entidades
{
    /// <summary>
    /// Values start at 1; 0 matches no member.
    /// </summary>
    public enum EnumTipoEmpregador
    {
       EMPREGADOR_DOMESTICO = 1,
       EMPREGADOR_GERAL = 2,
       EMPREGADOR_DOMESTICO_GERAL = 3,
       EMPREGADOR_MEI = 4,
       EMPREGADOR_SIMPLES_NACIONAL = 5,
       EMPREGADOR_SIMPLES_NACIONAL_MEI = 6,
       EMPREGADOR_SEGURADO_ESPECIAL = 7,
       MicroEmpresa = 8,
       /// <summary>
       /// Enum.IsDefined returns false for integers above 9.
       /// </summary>
       EmpresaPequenoPorte = 9
    }
}
