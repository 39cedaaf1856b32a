/*
 * Describes one registered device: its Id, Ni, push token, So value, activation date and ativo
 * flag, along with the ModelResult status fields.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    using System;

    public class CadastroDispositivoResult : ModelResult
    {
        public long Id { get; set; }
        public string Ni { get; set; }
        public string TokenPush { get; set; }
        public string So { get; set; }
        public DateTime dataAtivacao { get; set; }
        /// <summary>
        /// Typed as short, not bool, so it can hold any number.
        /// </summary>
        public short ativo { get; set; }

        public CadastroDispositivoResult() { }
    }
}
