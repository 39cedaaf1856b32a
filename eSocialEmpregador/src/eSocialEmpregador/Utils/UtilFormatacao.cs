using System;
using System.Globalization;
using System.Linq;

namespace eSocialEmpregador.Utils
{
    /// <summary>
    /// Text formats of the app, pt-BR: money "R$ 1.500,00", CPF "000.000.000-00", dates
    /// "dd/MM/yyyy". The entry formatters keep only the digits, so formatted input comes back
    /// unchanged.
    /// </summary>
    public static class UtilFormatacao
    {
        private static readonly NumberFormatInfo formatoNumero = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." };

        private static string Digitos(string texto) => new string((texto ?? "").Where(char.IsDigit).ToArray());

        /// <summary>
        /// Inserts each separator after the digits before it, so partial input is formatted as typed.
        /// </summary>
        private static string Mascara(string digitos, string mascara)
        {
            string resultado = "";
            int i = 0;
            foreach (char c in mascara)
            {
                if (i == digitos.Length)
                    break;
                resultado += c == '0' ? digitos[i++] : c;
            }
            return resultado;
        }

        public static string FormataCPF(string cpf) => Mascara(Digitos(cpf), "000.000.000-00");

        public static string FormataData(string data) => Mascara(Digitos(data), "00/00/0000");

        public static string FormataNumeroPositivo(string numero) => Digitos(numero);

        /// <summary>
        /// The digits are read as cents, so typing one more digit shifts the value left; no "R$ ".
        /// </summary>
        public static string FormataValorMonetario(string valor)
        {
            string digitos = Digitos(valor);
            return FormataNumeroSemMoeda(digitos.Length == 0 ? 0 : decimal.Parse(digitos) / 100);
        }

        public static string FormataNumeroComMoeda(this decimal valor) => "R$ " + FormataNumeroSemMoeda(valor);

        public static string FormataNumeroSemMoeda(decimal valor) => valor.ToString("N2", formatoNumero);

        public static string ZerosEsquerda(string texto, int tamanho) => (texto ?? "").PadLeft(tamanho, '0');

        /// <summary>
        /// Text that is not a pt-BR amount gives 0.
        /// </summary>
        public static decimal ConverteValorMonetarioParaDecimal(this string valor)
        {
            decimal.TryParse((valor ?? "").Replace("R$", "").Replace(" ", ""), NumberStyles.Number, formatoNumero, out decimal resultado);
            return resultado;
        }

        /// <summary>
        /// For a JSON document that arrived inside a JSON string literal: decodes the literal, so the
        /// escapes inside the document's own strings stay. Any other text is returned as it is.
        /// </summary>
        public static string RetirarBarrasAspasDuplas(string texto)
        {
            if (string.IsNullOrEmpty(texto) || !texto.StartsWith("\""))
                return texto;

            return Newtonsoft.Json.JsonConvert.DeserializeObject<string>(texto);
        }
    }
}
