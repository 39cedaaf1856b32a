/*
 * Reports whether Xamarin.Essentials sees full internet access, returning false for local-only,
 * limited or no access.
 */
namespace eSocialEmpregador.Utils
{
    using Xamarin.Essentials;
    public static class UtilConexao
    {
        public static bool ConexaoInternetAtiva()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                return true;
            return false;
        }
    }
}
