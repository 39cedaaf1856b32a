/*
 * Pairs a rubric with its entered amount and a separately held calculated amount; only Rubrica and
 * Valor are serialized, and all members are virtual.
 */
using Newtonsoft.Json;


namespace ESocial.Web.Servicos.Entidades
{
    public class RemuneracaoRubrica
    {
        [JsonIgnore]
        public virtual long Id { get; set; }
        public virtual RubricaWeb Rubrica { get; set; }
        public virtual decimal Valor { get; set; }
        [JsonIgnore]
        public virtual decimal ValorCalculado { get; set; }
    }
}
