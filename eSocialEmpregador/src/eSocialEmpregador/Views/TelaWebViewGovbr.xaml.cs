/*
 * Defines a Xamarin.Forms page marked obsolete with only a warning, not a compile error, whose
 * content comes from its XAML.
 */
using System;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    [ObsoleteAttribute("Login agora é feito via browser a partir da TelaLogin", false)]
    public partial class TelaWebViewGovbr : ContentPage
    {
        public TelaWebViewGovbr()
        {
            // Loads the XAML markup; without this call the page shows nothing and named elements
            // stay null.
            InitializeComponent();
        }
    }
}
