/*
 * Reads and writes whole files by name in the Xamarin.Essentials app data directory, resolving
 * every name through one private path helper. Saves replace an existing file. Text reads turn any
 * failure into null, while write errors propagate to the caller.
 */
using System;
using Xamarin.Essentials;
using Path = System.IO.Path;
using System.IO;
using System.Threading.Tasks;
using eSocialEmpregador.DadosLocais;

namespace eSocialEmpregador.DadosLocais
{
    public class DadosArquivos :IDadosArquivos 
    {
		public async Task SalvarArquivoTextoAsync(string nomeArquivo, string texto)
		{
			var path = ObtemCaminhoArquivoNaPlataforma(nomeArquivo);
			using (var sw = File.CreateText(path))
			{
				await sw.WriteAsync(texto);
			}
		}

		public async Task<string> SalvarArquivoPDFAsync(string nomeArquivo, byte[] dadosArquivo)
		{
			var path = ObtemCaminhoArquivoNaPlataforma(nomeArquivo);
			using (FileStream fs = File.Create(path))
			{
				await fs.WriteAsync(dadosArquivo, 0, dadosArquivo.Length);
			}
			// Returns the full path that was written to, not the bare name.
			return path;
		}

		public void SalvarArquivoTexto(string nomeArquivo, string texto)
        {
            var path = ObtemCaminhoArquivoNaPlataforma(nomeArquivo);
            using (var sw = File.CreateText(path))
            {
				sw.Write(texto);
            }
        }

		public async Task<string> CarregarTextoDoArquivoAsync(string nomeArquivo)
		{
            try
            {
				// Path resolution and reading share one try, so a missing file or any other error
				// gives null instead of an exception; callers must treat null as no data.
				var path = ObtemCaminhoArquivoNaPlataforma(nomeArquivo);
				using (StreamReader sr = File.OpenText(path))
				{
					return await sr.ReadToEndAsync();
				}
			} catch
            {
                return null;
            }
		}

        public string CarregarTextoDoArquivo(string nomeArquivo)
        {
            try
            {
				var path = ObtemCaminhoArquivoNaPlataforma(nomeArquivo);
				using (StreamReader sr = File.OpenText(path))
				{
					return sr.ReadToEnd();
				}
			}
            catch
            {
                return null;
            }
        }

		public bool FileExists(string nomeArquivo)
		{
			return File.Exists(ObtemCaminhoArquivoNaPlataforma(nomeArquivo));
		}

		private string ObtemCaminhoArquivoNaPlataforma(string nomeArquivo)
		{
			string diretorioGravacaoPadraoApps = FileSystem.AppDataDirectory;
			// A name containing subfolders resolves beneath the app data directory, and writes
			// throw DirectoryNotFoundException when those folders do not exist yet.
			return System.IO.Path.Combine(diretorioGravacaoPadraoApps, nomeArquivo);
		}
    }
}
