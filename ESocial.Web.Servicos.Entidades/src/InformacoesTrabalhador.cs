/*
 * Gathers a worker's registration data: identity, birth record, documents, foreign-worker data,
 * addresses, dependants and contact, reusing types nested in EventoAdmissaoComum.
 */
using System.Collections.Generic;

namespace ESocial.Web.Servicos.Entidades
{
    public class InformacoesTrabalhador
    {
        public string NisTrab { get; set; }

        public string NomeTrab { get; set; }

        public string NomeSocial { get; set; }

        public string Sexo { get; set; }

        /// <summary>
        /// Not nullable, so an unset value reads as 0, unlike EstadoCivil, which stays null.
        /// </summary>
        public int RacaCor { get; set; }

        public int? EstadoCivil { get; set; }

        public string GrauInstrucao { get; set; }

        public NascimentoAlteracaoCadastral Nascimento { get; set; }

        public EventoAdmissaoComum.Documentos Documentos { get; set; }

        public EventoAdmissaoComum.TrabalhadorEstrangeiro TrabalhadorEstrangeiro { get; set; }

        /// <summary>
        /// The Brazil and abroad addresses are separate properties, and this class does not stop
        /// both from being set.
        /// </summary>
        public EventoAdmissaoComum.EnderecoResidencialBrasil EnderecoResidencialBR { get; set; }

        public EventoAdmissaoComum.EnderecoResidencialExterior EnderecoResidencialEX { get; set; }

        public List<EventoAdmissaoComum.Dependente> DependenteTrabalhador { get; set; }

        public EventoAdmissaoComum.Contato Contato { get; set; }
    }
}
