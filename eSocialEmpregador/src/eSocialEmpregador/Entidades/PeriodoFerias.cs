/*
 * Adds display properties to PeriodoFeriasResult: dates formatted as dd/MM/yyyy,
 * currency-formatted amounts, an inclusive day count, and singular or plural wording for sold
 * days.
 */
using System;
using ESocial.Web.Servicos.Entidades.Ferias;

namespace eSocialEmpregador.Entidades
{
   public class PeriodoFerias : PeriodoFeriasResult
   {
      public string lblDiasVendidos
      {
         get
         {
            // A single day sold reads as "dia vendido"; more take the plural.
            if (DiasVendidos > 1)
               return " dias vendidos";

            return " dia vendido";
         }
      }

      public int QuantidadeDias
      {
         get
         {
            // Both ends are counted: a period that starts and ends on the same day gives 0 + 1 =
            // 1, and the 1st to the 10th gives 9 + 1 = 10. Days truncates, so any time-of-day part
            // is dropped.
            TimeSpan duracao = this.DataFim.Subtract(this.DataInicio);
            int dias = duracao.Days + 1;
            return dias;
         }
      }

      public bool VisibilidadeDiasVendidos {
         get {
            // Zero or negative sold days give false.
            if (DiasVendidos > 0)
               return true;

            return false;
         }
      }


      public string LblTituloDiasFerias
      {
         get
         {
            string lblDias = "";

            if (Tipo == 1)
               lblDias = "dias programados";
            else
               lblDias = "dias programados";

            return lblDias;
         }
      }

      public string ValorDaVendaFormatado {
         get {
            return Utils.UtilFormatacao.FormataNumeroComMoeda(this.ValorDaVenda);
         }
      }

      public string ValorValorTotalFormatado {
         get {
            return Utils.UtilFormatacao.FormataNumeroComMoeda(this.ValorTotal);
         }
      }


      public string DataLimitePagtoAntecipacaoFormatada
      {
         get
         {
            // The "/" in the format is the current culture's date separator, not a literal slash.
            return this.DataLimitePagtoAntecipacao.ToString("dd/MM/yyyy");
         }
      }

      public string DataInicioFormatada {
         get {
            return this.DataInicio.ToString("dd/MM/yyyy");
         }
      }

      public string DataFimFormatada {
         get {
            return this.DataFim.ToString("dd/MM/yyyy");
         }
      }

   }
}
