/*
 * Code-behind for a Xamarin.Forms page; its constructor builds the XAML-defined layout, then sets
 * an empty back-button title.
 */
using eSocialEmpregador.Controls;
using Prism.Mvvm;
using Prism.Navigation;
using eSocialEmpregador.ViewModels;
using Xamarin.Forms;

namespace eSocialEmpregador.Views
{
	public partial class VisualizarPDF : ContentPage
    {
		public VisualizarPDF ()
		{
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
		}
	}
}
