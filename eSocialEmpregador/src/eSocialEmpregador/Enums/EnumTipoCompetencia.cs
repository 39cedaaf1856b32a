/*
 * Values start at 1, so a default-valued field matches neither member.
 */
namespace eSocialEmpregador.Enums
{
    public enum EnumTipoCompetencia
    {
        COMPETENCIA_ANTERIOR = 1,
        PROXIMA_COMPETENCIA = 2
    }
}
