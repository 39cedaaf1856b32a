/*
 * Platform hook reporting the app's version, store id and last build date.
 */
namespace eSocialEmpregador.Dependencias
{
    public interface IInformacaoApp
    {
        string ObtemVersao();
        string ObtemIdAplicacaoNaLoja();
        string ObtemDataUltimoBuild();
    }
}
