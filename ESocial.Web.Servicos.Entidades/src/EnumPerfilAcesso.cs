/*
 * Names access profiles as integer constants, 1 through 12, so a profile can be stored or compared
 * by number.
 */
namespace ESocial.Web.Servicos.Entidades
{
    /// <summary>
    /// Values start at 1, so 0 matches no profile.
    /// </summary>
    public enum EnumPerfilAcesso
    {
        TITULAR = 1,
        PROCURADOR_PF = 2,
        PROCURADOR_PJ = 3,
        RESPONS_LEGAL_PJ = 4,
        SUCESSORA_PJ = 5,
        SUPER_USUARIO = 6,
        ATENDENTE = 7,
        ProcuradorComTodosPodereseControleAcesso = 8,
        Controlador = 9,
        ProcuradorSomenteAcessoP = 10,
        ProcuradorSomenteAcessoG = 11,
        /// <summary>
        /// An integer above 12 casts to this enum without error but names no profile.
        /// </summary>
        ProcuradorSomenteAcessoPG = 12
    }
}
