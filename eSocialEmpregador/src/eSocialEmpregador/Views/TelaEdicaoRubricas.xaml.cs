using System;
using eSocialEmpregador.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelaEdicaoRubricas : ContentPage
    {
        public TelaEdicaoRubricas()
        {
            InitializeComponent();
        }

        private void OnFecharAlertaClicked(object sender, EventArgs e)
        {
            // The view model closes the help with a plain method, not an ICommand.
            ((TelaEdicaoRubricasViewModel)BindingContext).FecharAlertCommandAsync();
        }
    }
}
