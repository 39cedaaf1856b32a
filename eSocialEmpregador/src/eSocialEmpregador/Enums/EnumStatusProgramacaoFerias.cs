/*
 * Two states of a vacation schedule: planned or already taken.
 */
namespace eSocialEmpregador.Enums
{
    public enum EnumStatusProgramacaoFerias
    {
        PROGRAMADA,
        USUFRUIDA
    }
}
