/*
 * Contract for keeping the user's password, CPF, access code and name between runs; the first
 * three each have get, save and clear, while the name has only get and save.
 */
using System.Threading.Tasks;

namespace eSocialEmpregador.DadosLocais
{
    public interface IDadosSeguros
    {
        Task<string> ObterSenhaUsuarioAsync();
        Task SalvarSenhaUsuarioAsync(string senha);
        Task LimparSenhaUsuarioAsync();
        Task<string> ObterCpfUsuarioAsync();
        Task SalvarCpfUsuarioAsync(string cpf);
        Task LimparCpfUsuarioAsync();
        Task<string> ObterCodigoAcessoUsuarioAsync();
        Task SalvarCodigoAcessoUsuarioAsync(string codigoAcesso);
        Task LimparCodigoAcessoUsuarioAsync();
        Task<string> ObterNomeUsuarioAsync();
        Task SalvarNomeUsuarioAsync(string nome);
    }
}
