/*
 * A plain WebView subclass whose type alone sets it apart.
 */
using Xamarin.Forms;

namespace eSocialEmpregador.CustomRenderers
{
	public class CustomWebViewEsocial : WebView
	{
		public CustomWebViewEsocial()
		{
		}
	}
}
