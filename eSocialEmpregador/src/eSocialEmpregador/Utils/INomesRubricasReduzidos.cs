/*
 * Returns a shortened description for the given code.
 */
namespace eSocialEmpregador.Utils
{
    public interface INomesRubricasReduzidos
    {
        string DescricaoReduzida(string codigo);
    }
}
