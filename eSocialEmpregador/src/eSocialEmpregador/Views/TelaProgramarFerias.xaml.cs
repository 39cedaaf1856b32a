/*
 * Lets the user pick a vacation start date and a number of days, and shows the inclusive end date
 * derived from them. Both date handlers read QuantosDias and DataInicioFerias, and they hide the
 * end-date text when the day count is not a whole number. A switch takes the sold days off the
 * available-day count shown in SpanNumeroDiasDisponiveis and gives them back when turned off.
 * diasDescontados carries that amount from one toggle to the next.
 */
using Prism.Mvvm;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using eSocialEmpregador.CustomRenderers;

namespace eSocialEmpregador.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TelaProgramarFerias : ContentPage
	{
        /// <summary>
        /// Static, so one value is shared by every instance of this page; here it is only read, by
        /// the switch handler.
        /// </summary>
        public static int diasVendidos;
        /// <summary>
        /// What turning the switch on took off the available days (less than diasVendidos when
        /// the count would go below zero); turning it off gives back the same.
        /// </summary>
        int diasDescontados;

        public TelaProgramarFerias ()
		{
			InitializeComponent ();
        }
        private void RoundEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            
        }
        private void OnAtualizarDiaFinalFerias(object sender, System.EventArgs e)
        {
            var inicio = DataInicioFerias.Date;
            int quantosdias = 0;
            var visivel = false;

            if (int.TryParse(this.QuantosDias.Text, out quantosdias))
            {
                // The start day counts as a vacation day, hence the minus one: a start on the 10th
                // with 5 days ends on the 14th.
                this.DataFinalFerias.Text = inicio.AddDays(quantosdias - 1).ToString("dd/MM/yyyy");
                visivel = true;
            }

            this.finalFeriasTexto.IsVisible = visivel;
        }

        private void OnAtualizarDiaFinalFerias2(object sender, DateChangedEventArgs args)
        {
            // Unlike the other handler, this one also copies the picked date into the entry field
            // before computing the end date.
            this.EntryInicioFerias.Text = this.DataInicioFerias.Date.ToString("dd/MM/yyyy");
            var inicio = DataInicioFerias.Date;
            int quantosdias = 0;
            var visivel = false;

            if (int.TryParse(this.QuantosDias.Text, out quantosdias))
            {
                this.DataFinalFerias.Text = inicio.AddDays(quantosdias - 1).ToString("dd/MM/yyyy");
                visivel = true;
            }

            this.finalFeriasTexto.IsVisible = visivel;
        }

        private void OnCheckBoxCheckedChanged(object sender, ToggledEventArgs e)
        {
            if (e.Value)
            {

                int diasRestantes;

                diasRestantes = short.Parse(SpanNumeroDiasDisponiveis.Text) - diasVendidos;

                if(diasRestantes < 0)
                {                  
                      // With 10 available and 15 sold, the count becomes 0 and diasDescontados
                      // becomes 10, so switching off restores exactly 10.
                      diasRestantes = 0;                 
                }

                diasDescontados = short.Parse(SpanNumeroDiasDisponiveis.Text) - diasRestantes;
                SpanNumeroDiasDisponiveis.Text = diasRestantes.ToString();

            }
            else
            {
                SpanNumeroDiasDisponiveis.Text = (short.Parse(SpanNumeroDiasDisponiveis.Text) + diasDescontados).ToString();
            }
        }
    }
}
