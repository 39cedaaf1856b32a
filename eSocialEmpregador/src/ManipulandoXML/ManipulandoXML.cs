/*
 * Plain data classes describe mock service scenarios as a tree. DadosMock holds a version string
 * and a list of scenarios. Each scenario pairs a name with an input, which is a parameter list,
 * and a return. The return carries parameters, error items and composite parameters, and each
 * composite holds its own parameter list. Every member is a get/set property over a private field,
 * with no logic or checks.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ManipulandoXML
{
    public class CenarioServicoMock
    {
        private string nome;
        private EntradaServicoMock entradaServicoMock;
        private RetornoServicoMock retornoServicoMock;

        public string Nome { get => nome; set => nome = value; }
        public EntradaServicoMock EntradaServicoMock { get => entradaServicoMock; set => entradaServicoMock = value; }
        public RetornoServicoMock RetornoServicoMock { get => retornoServicoMock; set => retornoServicoMock = value; }
    }
    public class DadosMock
    {
        private string versao;
        /// <summary>
        /// None of the list fields has an initializer, so each list stays null until a caller
        /// assigns one; code that adds items must create the list first.
        /// </summary>
        private List<CenarioServicoMock> arrayOfCenarioServicoMock;


        public string Versao { get => versao; set => versao = value; }
        public List<CenarioServicoMock> ArrayOfCenarioServicoMock { get => arrayOfCenarioServicoMock; set => arrayOfCenarioServicoMock = value; }
    }
    public class EntradaServicoMock
    {
        private List<ParametroMock> arrayOfParametroMock;

        public List<ParametroMock> ArrayOfParametroMock { get => arrayOfParametroMock; set => arrayOfParametroMock = value; }
    }
    /// <summary>
    /// Wraps a parameter list so a return can hold groups of parameters, as a list of lists.
    /// </summary>
    public class ParametroCompostoMock
    {
        private List<ParametroMock> arrayOfParametroMock;

        public List<ParametroMock> ArrayOfParametroMock { get => arrayOfParametroMock; set => arrayOfParametroMock = value; }
    }
    public class ParametroMock
    {
        private string nomeParametro;
        /// <summary>
        /// Type and value are kept as raw strings; nothing here converts or checks them against
        /// each other.
        /// </summary>
        private string tipoParametro;
        private string valorParametro;

        public string NomeParametro { get => nomeParametro; set => nomeParametro = value; }
        public string TipoParametro { get => tipoParametro; set => tipoParametro = value; }
        public string ValorParametro { get => valorParametro; set => valorParametro = value; }
    }
    class Program
    {
        static void Main(string[] args)
        {
        }
    }
    public class RetornoServicoMock
    {
        private List<ParametroMock> arrayOfParametroMock;
        private List<ItemErroMock> arrayOfItemErroMock;
        private List<ParametroCompostoMock> arrayOfParametroCompostoMock;

        public List<ParametroMock> ArrayOfParametroMock { get => arrayOfParametroMock; set => arrayOfParametroMock = value; }
        public List<ItemErroMock> ArrayOfItemErroMock { get => arrayOfItemErroMock; set => arrayOfItemErroMock = value; }
        public List<ParametroCompostoMock> ArrayOfParametroCompostoMock { get => arrayOfParametroCompostoMock; set => arrayOfParametroCompostoMock = value; }
    }
}
