/*
 * Contract for saving and loading named local files, with async and blocking text variants, a PDF
 * byte save returning a string, and an existence check.
 */
using System.Threading.Tasks;

namespace eSocialEmpregador.DadosLocais
{
    public interface IDadosArquivos
    {
        Task SalvarArquivoTextoAsync(string nomeArquivo, string texto);
        Task<string> SalvarArquivoPDFAsync(string nomeArquivo, byte[] dadosArquivo);
        void SalvarArquivoTexto(string nomeArquivo, string texto);
        Task<string> CarregarTextoDoArquivoAsync(string nomeArquivo);
        string CarregarTextoDoArquivo(string nomeArquivo);
        bool FileExists(string nomeArquivo);
    }
}
