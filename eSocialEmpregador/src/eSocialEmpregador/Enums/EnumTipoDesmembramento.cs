/*
 * Breakdown kinds named for CP and FGTS amounts, each with a fixed explicit value; reordering
 * members keeps the values, renumbering does not.
 */
namespace eSocialEmpregador.Enums
{
    public enum EnumTipoDesmembramento
    {
        CP_PATRONAL = 1138,

        CP_SEGURADOS = 1082,

        CP_PATRONAL_GILRAT = 1646,
        
        FGTS_DEPOSITO_MENSAL = 1718,

        ENCARGOS_FGTS = 1719,

        FGTS_DEP_COMP_MENSAL = 1251,
    }
}
