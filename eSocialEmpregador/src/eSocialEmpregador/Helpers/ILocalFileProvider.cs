/*
 * Writes a byte array to disk under a file name and returns a string.
 */
namespace eSocialEmpregador.Helpers
{
    public interface ILocalFileProvider
    {
        string SaveFileToDisk(byte[] byteArray, string fileName);
    }
}
