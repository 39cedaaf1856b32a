/*
 * Keeps four per-user strings (senha, CPF, access code and nome) in the platform secure store
 * through Xamarin.Essentials SecureStorage, each under a fixed key. Clearing writes an empty
 * string instead of removing the key. As a result, a cleared value reads back as empty, while a
 * value that was never saved reads as null. The nome has save and read methods but no clear
 * method.
 */
using eSocialEmpregador.DadosLocais;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace eSocialEmpregador.DadosLocais
{
	public class DadosSeguros : IDadosSeguros
	{
		public async Task<string> ObterSenhaUsuarioAsync()
		{
			var valorBd = await SecureStorage.GetAsync(propSenhaUsuario);
			return valorBd; // Nativo
		}

		public async Task SalvarSenhaUsuarioAsync(string senha)
		{
			await SecureStorage.SetAsync(propSenhaUsuario, senha);
		}

		public async Task LimparSenhaUsuarioAsync()
		{
			// Because the key stays in the store, a check for no saved senha must test for an
			// empty string as well as null.
			await SecureStorage.SetAsync(propSenhaUsuario, string.Empty);
		}

		public async Task<string> ObterCpfUsuarioAsync()
		{
			var valorBd = await SecureStorage.GetAsync(propCpfUsuario);
			return valorBd; // Nativo
		}

		public async Task SalvarCpfUsuarioAsync(string cpf)
		{
			await SecureStorage.SetAsync(propCpfUsuario, cpf); // Nativo
		}

		public async Task LimparCpfUsuarioAsync()
		{
			await SecureStorage.SetAsync(propCpfUsuario, string.Empty);
		}

		public async Task<string> ObterCodigoAcessoUsuarioAsync()
		{
			var valorBd = await SecureStorage.GetAsync(propCodigoAcessoUsuario);
			return valorBd; // Nativo
		}

		public async Task LimparCodigoAcessoUsuarioAsync()
		{
			await SecureStorage.SetAsync(propCodigoAcessoUsuario, string.Empty);
		}

		public async Task SalvarCodigoAcessoUsuarioAsync(string codigoAcesso)
		{
			await SecureStorage.SetAsync(propCodigoAcessoUsuario, codigoAcesso); // Nativo
		}

		public async Task<string> ObterNomeUsuarioAsync()
		{
			var valorBd = await SecureStorage.GetAsync(propNomeUsuario);
			return valorBd; // Nativo
		}

		public async Task SalvarNomeUsuarioAsync(string nome)
		{
			await SecureStorage.SetAsync(propNomeUsuario, nome); // Nativo
		}

		/// <summary>
		/// These are the store keys, and renaming one leaves values already saved under the old key
		/// unreachable.
		/// </summary>
		private const string propSenhaUsuario = "senhaUsuario";
		private const string propCpfUsuario = "cpfUsuario";
		private const string propCodigoAcessoUsuario = "codigoAcesso";
		private const string propNomeUsuario = "nomeUsuario";
	}
}
