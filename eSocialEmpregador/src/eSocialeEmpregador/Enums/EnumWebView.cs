/*
 * Web pages whose URL is requested through IServicosEsocial.ObterUrlWebAsync.
 */
namespace eSocialeEmpregador.Enums
{
    public enum EnumWebView
    {
        UrlAdmissao,
        UrlGestaoEmpregado,
    }
}
