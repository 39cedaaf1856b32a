/*
 * Settable employer identity record, with its small numeric ids stored as bytes and company data
 * held per key.
 */
using System.Collections.Generic;

namespace ESocial.Web.Servicos.Entidades
{
    public class DadosEmpregador
    {
        public DadosEmpregador()
        {

        }
        public long IdEmpregador { get; set; }
        public byte IdTipoInscricao { get; set; }
        public string NumeroInscricao { get; set; }
        public byte IdShard { get; set; }
        public byte IdGrupoEmpregador { get; set; }
        public bool OrgaoPublico { get; set; }
        public GrupoObrigatoriedade GrupoObrigatoriedade { get; set; }
        /// <summary>
        /// Keyed by a tuple of a string and two dates; tuples compare by value, so a key with equal
        /// components finds the same Cnpj.
        /// </summary>
        public Dictionary<System.Tuple<string, System.DateTime, System.DateTime>,Cnpj> InfoCnpj { get; set; }

    }
}
