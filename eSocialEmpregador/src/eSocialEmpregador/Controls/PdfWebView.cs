/*
 * A WebView with an added bindable string property, Uri, which is null by default and bound
 * one-way, for consumers of the control to read.
 */
using System;
using Xamarin.Forms;

namespace eSocialEmpregador.Controls
{
    public class PdfWebView : WebView
    {
        #region Source Property

        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(PdfWebView), null, BindingMode.OneWay);
        /// <value>The URI.</value>
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
        #endregion
    }
}
