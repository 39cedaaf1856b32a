/*
 * A 68-unit square button with white, non-bold, size-25 text, colored from an app resource, whose
 * corner radius depends on the platform.
 */
using Prism;
using System;
using Xamarin.Forms;
using static Prism.PrismApplicationBase;

namespace eSocialEmpregador.Controls
{
    public class FloatingButton : Button
    {
        public FloatingButton()
        {
            OnPlatform<Color> colorButton = (OnPlatform<Color>)Current.Resources["CorVerdeEscuroTituloBotao"];
            this.BackgroundColor = colorButton;

            // On a 68-unit square, 33 is just under half the side; Android uses 100 instead.
            if (Device.RuntimePlatform.CompareTo("Android") == 0)
            {
                this.CornerRadius = 100;
            }
            else
            {
                this.CornerRadius = 33;
            }

            this.HeightRequest = 68;
            this.WidthRequest = 68;
            this.FontSize = 25;
            this.TextColor = Color.White;
            this.FontAttributes = FontAttributes.None;
        }
    }
}
