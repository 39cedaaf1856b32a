/*
 * A Label whose font family is set to nfse-mobile-font when it is constructed.
 */
using Xamarin.Forms;

namespace eSocialEmpregador.CustomRenderers
{
    public class ESocialIconsLabel : Label
    {
        public ESocialIconsLabel()
        {
            this.FontFamily = "nfse-mobile-font";
        }
    }
}
