// Stand-in for the payroll web service's data and rules (see Program.cs): the seeded state and every
// answer computed from it, built with the entity classes the app deserializes.
using System.Globalization;
using System.Net;
using ESocial.Web.Servicos.Entidades;
using InformacoesTrabalhador = ESocial.Web.Servicos.Entidades.DadosTrabalhador.InformacoesTrabalhador;
using ESocial.Web.Servicos.Entidades.Ferias;
using ESocial.Web.Servicos.Entidades.Result;
using Newtonsoft.Json;

namespace Servidor
{
    public class Dados
    {
        public Dictionary<string, decimal> ComposicaoDAE { get; set; }
        public string CompetenciaAtual { get; set; }
        public int ItensPorPagina { get; set; }
        public Empregador Empregador { get; set; }
        public List<string> CodigosLogin { get; set; }
        public List<string> TokensDeeplink { get; set; }
        public List<Rubrica> Rubricas { get; set; }
        public List<Contrato> Contratos { get; set; }
        public List<Folha> Folhas { get; set; }
    }
    public class Empregador { public string Nome { get; set; } public string Cpf { get; set; } }
    public class Rubrica { public string Codigo { get; set; } public string Descricao { get; set; } public int Tipo { get; set; } public bool Informativa { get; set; } }
    public class Contrato
    {
        public long IdContrato { get; set; }
        public long IdTrabalhador { get; set; }
        public string Nome { get; set; }
        public string Cpf { get; set; }
        public string Nis { get; set; }
        public DateTime Admissao { get; set; }
        public decimal Salario { get; set; }
        public DateTime? DataAlteracaoSalario { get; set; }
        public Desligamento Desligamento { get; set; }
        public PeriodoAquisitivo PeriodoAquisitivo { get; set; }
        public List<FeriasProgramada> Ferias { get; set; } = new();
    }
    public class Desligamento { public DateTime Data { get; set; } public decimal ValorRescisao { get; set; } }
    public class PeriodoAquisitivo { public long Id { get; set; } public DateTime Inicio { get; set; } public DateTime Fim { get; set; } }
    public class FeriasProgramada { public long Id { get; set; } public DateTime Inicio { get; set; } public int Dias { get; set; } public int DiasVendidos { get; set; } public DateTime DataPagamento { get; set; } }
    public class Folha
    {
        public string Competencia { get; set; }
        public int Situacao { get; set; }
        public Dictionary<long, List<Item>> Remuneracoes { get; set; } = new();
        /// <summary>Each item: [código de receita, principal, juros, multa].</summary>
        public List<Pagamento> Pagamentos { get; set; } = new();
    }
    public class Item { public string Rubrica { get; set; } public decimal Valor { get; set; } }
    public class Pagamento { public DateTime Data { get; set; } public List<decimal[]> Itens { get; set; } }
    public record Dispositivo(string Ni, string Token, string Plataforma);
    public class RemuneracaoEnviada { public string idContrato { get; set; } public List<RemuneracaoRubrica> rubricas { get; set; } public string competencia { get; set; } }

    public class Estado
    {
        static readonly string[] Meses = CultureInfo.GetCultureInfo("pt-BR").DateTimeFormat.MonthNames;
        static readonly CultureInfo Br = CultureInfo.GetCultureInfo("pt-BR");

        public Dados Dados { get; }
        /// <summary>Session token → employer CPF.</summary>
        public Dictionary<string, string> Sessoes { get; } = new();
        /// <summary>One-time web-module token → module.</summary>
        public Dictionary<string, string> TokensWeb { get; } = new();
        public List<Dispositivo> Dispositivos { get; } = new();
        public string ArquivoMock { get; set; }

        Estado(Dados dados) { Dados = dados; }

        public static Estado Carregar(string arquivo) => new(JsonConvert.DeserializeObject<Dados>(File.ReadAllText(arquivo)));

        /// <summary>Looks for eSocialEmpregador/DadosMockServicos.xml above the program's and the current folder.</summary>
        public static string ProcurarXmlMock()
        {
            foreach (var inicio in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var d = new DirectoryInfo(inicio); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "eSocialEmpregador", "DadosMockServicos.xml")))
                        return Path.Combine(d.FullName, "eSocialEmpregador", "DadosMockServicos.xml");
            return null;
        }

        // ---- competências: "yyyyMM" or "yyyy" (13º salário, between November and December) ----
        static bool Valida(string c) => c != null && (c.Length == 4 || c.Length == 6) && c.All(char.IsDigit)
            && (c.Length == 4 || int.Parse(c[4..]) is >= 1 and <= 12);
        static bool Eh13(string c) => c.Length == 4;
        static int Chave(string c) => Eh13(c) ? int.Parse(c) * 1000 + 115 : int.Parse(c[..4]) * 1000 + int.Parse(c[4..]) * 10;
        static DateTime Inicio(string c) => new(int.Parse(c[..4]), Eh13(c) ? 12 : int.Parse(c[4..]), 1);
        static string Texto(string c) => Eh13(c) ? $"13º Salário/{c}" : $"{Br.TextInfo.ToTitleCase(Meses[int.Parse(c[4..]) - 1])}/{c[..4]}";
        static DateTime Vencimento(string c) => Eh13(c) ? new DateTime(int.Parse(c), 12, 20) : Inicio(c).AddMonths(1).AddDays(6);
        static string Moeda(decimal v) => v.ToString("C", Br);

        /// <summary>The seed's competência; in December, the 13th payroll of that year while it is not closed.</summary>
        public string CompetenciaAtual()
        {
            var c = Dados.CompetenciaAtual;
            var f13 = c.EndsWith("12") ? Folha(c[..4]) : null;
            return f13 != null && f13.Situacao != (int)EnumSituacaoFolha.Encerrado ? f13.Competencia : c;
        }

        Folha Folha(string c) => Dados.Folhas.FirstOrDefault(f => f.Competencia == c);
        Contrato Contrato(long id) => Dados.Contratos.FirstOrDefault(t => t.IdContrato == id);
        Rubrica Rubrica(string codigo) => Dados.Rubricas.FirstOrDefault(r => r.Codigo == codigo);
        IEnumerable<Contrato> Ativos => Dados.Contratos.Where(t => t.Desligamento == null);

        decimal Soma(IEnumerable<Item> itens, TipoRubrica tipo) =>
            itens.Where(i => Rubrica(i.Rubrica).Tipo == (int)tipo && !Rubrica(i.Rubrica).Informativa).Sum(i => i.Valor);
        decimal Liquido(List<Item> itens) => Soma(itens, TipoRubrica.Vencimento) - Soma(itens, TipoRubrica.Desconto);
        decimal BaseDAE(Folha f) => f.Remuneracoes.Values.Sum(i => Soma(i, TipoRubrica.Vencimento));
        List<(int codigo, decimal valor)> ComposicaoDAE(decimal baseCalculo) =>
            Dados.ComposicaoDAE.Select(p => (int.Parse(p.Key), Math.Round(baseCalculo * p.Value / 100, 2, MidpointRounding.AwayFromZero))).ToList();
        static string CodigoBarras(string c, decimal valor) => $"858{(long)(valor * 100):D11}0328{(Eh13(c) ? c + "13" : c)}";

        // ---- sign-in ----
        public LoginFolhaResult Entrar(string codigo, List<string> validos)
        {
            if (string.IsNullOrEmpty(codigo) || !validos.Contains(codigo))
                return new LoginFolhaResult("") { Codigo = -1, Mensagem = "Não foi possível validar o acesso. Faça o login novamente." };
            var token = Guid.NewGuid().ToString("N");
            Sessoes[token] = Dados.Empregador.Cpf;
            var folha = ObterFolha(null);
            var r = new LoginFolhaResult(Dados.Empregador.Cpf) { Codigo = 1, Logado = 1, Token = token, FiltroCompetencias = folha.FiltroCompetencias };
            r.Empregador.Nome = Dados.Empregador.Nome;
            if (folha.SubCodigo == 1) { r.SubCodigo = 1; r.Mensagem = folha.Mensagem; }
            return r;
        }

        // ---- payroll ----
        public FolhaResult ObterFolha(string c)
        {
            c = string.IsNullOrEmpty(c) ? CompetenciaAtual() : c;
            if (!Valida(c))
                return new FolhaResult { Codigo = -1, Mensagem = "Competência inválida." };
            var f = Folha(c);
            if (f == null)
                return new FolhaResult
                {
                    Codigo = -1, SubCodigo = 1, Mensagem = $"Não há folha de pagamento para a competência {Texto(c)}.",
                    FiltroCompetencias = new FiltroCompetencias { Competencia = c, DataCompetencia = Inicio(c), DecimoTerceiro = Eh13(c), SituacaoFolha = EnumSituacaoFolha.SemInformacao,
                        ListaTrabalhadorFolha = new(), TrabalhadoresDesligados = new() }
                };
            var trabalhadores = f.Remuneracoes.Select(kv => TrabalhadorFolha(f, Contrato(kv.Key), kv.Value)).ToList();
            return new FolhaResult
            {
                Codigo = 1,
                FiltroCompetencias = new FiltroCompetencias
                {
                    Competencia = c, DataCompetencia = Inicio(c), DecimoTerceiro = Eh13(c), SituacaoFolha = (EnumSituacaoFolha)f.Situacao,
                    ValorDAE = ComposicaoDAE(BaseDAE(f)).Sum(p => p.valor),
                    ListaTrabalhadorFolha = trabalhadores,
                    ListaTrabalhadores = trabalhadores.Select(t => new KeyValuePair<long, string>(t.IdContrato, t.Nome)).ToList(),
                    TrabalhadoresDesligados = Dados.Contratos.Where(t => t.Desligamento != null && !Eh13(c) && t.Desligamento.Data.ToString("yyyyMM") == c)
                        .Select(t => new TrabalhadorDesligadoFolhaResumida { IdContrato = t.IdContrato, Nome = t.Nome, Cpf = t.Cpf, SalarioFinal = t.Desligamento.ValorRescisao }).ToList()
                }
            };
        }

        TrabalhadorFolha TrabalhadorFolha(Folha f, Contrato t, List<Item> itens) => new()
        {
            IdContrato = t.IdContrato, Nome = t.Nome, Cpf = t.Cpf, SituacaoTrabalhador = EnumSituacaoTrabalhador.Ativo,
            Situacao = f.Situacao == (int)EnumSituacaoFolha.Encerrado ? EnumSituacaoFolhaTrabalhador.Encerrado
                : itens.Any(i => i.Valor > 0) ? EnumSituacaoFolhaTrabalhador.EmEdicaoPendenteEnvio : EnumSituacaoFolhaTrabalhador.SemInformacao,
            RemuneracaoWeb = new RemuneracaoWeb
            {
                ValorLiquido = Liquido(itens),
                RecibosPagamento = new()
                {
                    new ReciboPagamento
                    {
                        DataPagamento = Vencimento(f.Competencia).AddDays(-2),
                        Rubricas = itens.Select(i => new RemuneracaoRubrica
                        {
                            Valor = i.Valor,
                            Rubrica = new RubricaWeb { CodigoSped = i.Rubrica, Descricao = Rubrica(i.Rubrica).Descricao, Tipo = (TipoRubrica)Rubrica(i.Rubrica).Tipo,
                                RubricaInformativa = Rubrica(i.Rubrica).Informativa, ExibeInterface = true, ValorTotal = i.Valor }
                        }).ToList()
                    }
                }
            }
        };

        public FolhaResult EditarRemuneracao(RemuneracaoEnviada corpo)
        {
            var f = Folha(corpo?.competencia);
            if (f == null)
                return new FolhaResult { Codigo = -1, Mensagem = "Folha de pagamento não encontrada." };
            if (f.Situacao == (int)EnumSituacaoFolha.Encerrado)
                return new FolhaResult { Codigo = -1, Mensagem = $"A folha de {Texto(f.Competencia)} está encerrada. Reabra a folha para alterar a remuneração." };
            if (!long.TryParse(corpo.idContrato, out var id) || !f.Remuneracoes.ContainsKey(id))
                return new FolhaResult { Codigo = -1, Mensagem = $"Trabalhador não encontrado na folha de {Texto(f.Competencia)}." };
            var itens = new List<Item>();
            foreach (var rr in corpo.rubricas ?? new())
            {
                var codigo = rr.Rubrica?.CodigoSped;
                if (Rubrica(codigo) == null || rr.Valor < 0)
                    return new FolhaResult { Codigo = -1, Mensagem = $"Rubrica {codigo} inválida ou com valor negativo." };
                itens.Add(new Item { Rubrica = codigo, Valor = rr.Valor });
            }
            f.Remuneracoes[id] = itens;
            if (f.Situacao != (int)EnumSituacaoFolha.Reaberto)
                f.Situacao = (int)EnumSituacaoFolha.EmEdicao;
            return ObterFolha(f.Competencia);
        }

        public FechamentoFolhaResult FecharFolha(string c)
        {
            var f = Folha(c);
            if (f == null)
                return new FechamentoFolhaResult { Codigo = -1, Mensagem = "Folha de pagamento não encontrada." };
            if (f.Situacao != (int)EnumSituacaoFolha.Encerrado)
            {
                var sem = f.Remuneracoes.Where(kv => !kv.Value.Any(i => i.Valor > 0)).Select(kv => Contrato(kv.Key).Nome).ToList();
                if (sem.Count > 0)
                    return new FechamentoFolhaResult { Codigo = -1, Mensagem = "A folha não foi encerrada: informe a remuneração de " + string.Join(", ", sem) + "." };
                f.Situacao = (int)EnumSituacaoFolha.Encerrado;
            }
            var partes = ComposicaoDAE(BaseDAE(f));
            var valor = partes.Sum(p => p.valor);
            var barras = CodigoBarras(c, valor);
            var linhas = new List<string> { $"Empregador: {Dados.Empregador.Nome}\tCPF {Dados.Empregador.Cpf}", $"Competência: {Texto(c)}\tVencimento {Vencimento(c):dd/MM/yyyy}", "" };
            linhas.AddRange(partes.Select(p => $"{p.codigo} {Desmembramento.RetornaTipo(p.codigo.ToString(), Eh13(c))}\t{Moeda(p.valor)}"));
            linhas.AddRange(new[] { "", $"Valor total do documento\t{Moeda(valor)}", "", $"Código de barras: {barras}" });
            return new FechamentoFolhaResult { Codigo = 1, FechamentoFolha = new FechamentoFolha { CodigoBarraDAE = barras, GuiaDAEGerada = Pdf.Documento("Documento de Arrecadação do eSocial - DAE", linhas, barras) } };
        }

        public ReabrirFolhaResult ReabrirFolha(string c)
        {
            var f = Folha(c);
            if (f == null || f.Situacao != (int)EnumSituacaoFolha.Encerrado)
                return new ReabrirFolhaResult { Codigo = -1, Mensagem = "Somente uma folha encerrada pode ser reaberta." };
            f.Situacao = (int)EnumSituacaoFolha.Reaberto;
            return new ReabrirFolhaResult { Codigo = 1 };
        }

        public ReciboFolhaResult ReciboFolha(string c, long idContrato)
        {
            var f = Folha(c);
            if (f == null || !f.Remuneracoes.TryGetValue(idContrato, out var itens))
                return new ReciboFolhaResult { Codigo = -1, Mensagem = "Trabalhador não encontrado na folha de pagamento." };
            if (f.Situacao != (int)EnumSituacaoFolha.Encerrado)
                return new ReciboFolhaResult { Codigo = -1, Mensagem = "O recibo só pode ser emitido com a folha encerrada." };
            var t = Contrato(idContrato);
            var linhas = new List<string> { $"Empregador: {Dados.Empregador.Nome}\tCPF {Dados.Empregador.Cpf}", $"Empregado: {t.Nome}\tCPF {t.Cpf}", $"Competência: {Texto(c)}", "" };
            linhas.AddRange(itens.Select(i => $"{Rubrica(i.Rubrica).Descricao} ({(TipoRubrica)Rubrica(i.Rubrica).Tipo})\t{Moeda(i.Valor)}"));
            linhas.AddRange(new[] { "", $"Total de vencimentos\t{Moeda(Soma(itens, TipoRubrica.Vencimento))}", $"Total de descontos\t{Moeda(Soma(itens, TipoRubrica.Desconto))}", $"Valor líquido\t{Moeda(Liquido(itens))}" });
            return new ReciboFolhaResult { Codigo = 1, ReciboFolha = new ReciboFolha { Competencia = c, ReciboGerado = Pdf.Documento("Recibo de Pagamento de Salário", linhas) } };
        }

        // ---- payments (RDOC) and the list of payrolls ----
        Rdoc[] Rdocs(Folha f) => f.Pagamentos.Select(p => new Rdoc
        {
            DataPagamento = p.Data.ToString("yyyy-MM-dd"), ValorPrincipal = p.Itens.Sum(i => i[1]),
            ListaDesmembramentos = p.Itens.Select(i => new Desmembramento
            {
                Codigo = (int)i[0], Tipo = Desmembramento.RetornaTipo(((int)i[0]).ToString(), Eh13(f.Competencia)),
                ValorPrincipalDesmembramento = i[1], ValorJurosDesmembramento = i[2], ValorMultaDesmembramento = i[3]
            }).ToList()
        }).ToArray();

        static List<Desmembramento> Totais(Rdoc[] rdocs) => rdocs.SelectMany(r => r.ListaDesmembramentos).GroupBy(d => d.Codigo).Select(g => new Desmembramento
        {
            Codigo = g.Key, Tipo = g.First().Tipo, ValorPrincipalDesmembramento = g.Sum(d => d.ValorPrincipalDesmembramento),
            ValorJurosDesmembramento = g.Sum(d => d.ValorJurosDesmembramento), ValorMultaDesmembramento = g.Sum(d => d.ValorMultaDesmembramento)
        }).ToList();

        public RdocResult ObterRdoc(string c)
        {
            if (!Valida(c))
                return new RdocResult { Codigo = -1, Mensagem = "Competência inválida." };
            var rdocs = Folha(c) is Folha f ? Rdocs(f) : new Rdoc[0];
            return new RdocResult { Codigo = 1, Rdocs = rdocs, ValorPrincipalPago = rdocs.Sum(r => r.ValorPrincipal), ListaTotalDesmembramento = Totais(rdocs) };
        }

        /// <summary>Payrolls at or before the competência, newest first, one page of ItensPorPagina.</summary>
        public ListarCompetenciaResult ListarCompetencias(string c)
        {
            c = string.IsNullOrEmpty(c) ? CompetenciaAtual() : c;
            if (!Valida(c))
                return new ListarCompetenciaResult { Codigo = -1, Mensagem = "Competência inválida." };
            var r = new ListarCompetenciaResult { Codigo = 1 };
            foreach (var f in Dados.Folhas.Where(f => Chave(f.Competencia) <= Chave(c)).OrderByDescending(f => Chave(f.Competencia)).Take(Dados.ItensPorPagina))
            {
                var rdocs = Rdocs(f);
                r.ListaCompetencia.Add(new CompetenciaResult
                {
                    Competencia = f.Competencia, CompetenciaTexto = Texto(f.Competencia), Situacao = f.Situacao, SituacaoTexto = CompetenciaResult.RetornaSituacao(f.Situacao),
                    SituacaoRdoc = rdocs.Length > 0 ? "Pago" : "Não pago", ValorPago = rdocs.Sum(d => d.ValorPrincipal), Rdocs = rdocs, ListaDesmembramento = Totais(rdocs)
                });
            }
            return r;
        }

        // ---- salary ----
        public AlterarSalarioResult ObterAlterarSalario(long idContrato)
        {
            var t = Contrato(idContrato);
            if (t == null || t.Desligamento != null)
                return new AlterarSalarioResult { Codigo = -1, Mensagem = "Trabalhador não encontrado ou desligado." };
            return new AlterarSalarioResult { Codigo = 1, ReajusteSalarioTrabalhador = new ReajusteSalarioTrabalhador { IdContrato = t.IdContrato, ValorSalarioAntesAlteracao = t.Salario, DataAlteracao = t.DataAlteracaoSalario ?? t.Admissao } };
        }

        public AlterarSalarioResult AlterarSalario(ReajusteSalarioTrabalhador r)
        {
            var t = r == null ? null : Contrato(r.IdContrato);
            if (t == null || t.Desligamento != null)
                return new AlterarSalarioResult { Codigo = -1, Mensagem = "Trabalhador não encontrado ou desligado." };
            if (r.ValorNovoSalario <= 0 || r.ValorNovoSalario == t.Salario)
                return new AlterarSalarioResult { Codigo = -1, Mensagem = "O novo valor de salário não é válido ou é igual ao salário atual." };
            if (r.DataAlteracao.Date < t.Admissao)
                return new AlterarSalarioResult { Codigo = -1, Mensagem = $"A data do reajuste não pode ser anterior à admissão ({t.Admissao:dd/MM/yyyy})." };
            var antes = t.Salario;
            t.Salario = r.ValorNovoSalario;
            t.DataAlteracaoSalario = r.DataAlteracao.Date;
            return new AlterarSalarioResult { Codigo = 1, ReajusteSalarioTrabalhador = new ReajusteSalarioTrabalhador { IdContrato = t.IdContrato, ValorSalarioAntesAlteracao = antes, ValorNovoSalario = t.Salario, DataAlteracao = r.DataAlteracao.Date } };
        }

        // ---- income statement: the three years before the current competência's year ----
        List<(Contrato t, List<Item> itens, Folha f)> Pagos(int ano) => Dados.Folhas.Where(f => f.Competencia.StartsWith(ano.ToString()))
            .SelectMany(f => f.Remuneracoes.Where(kv => kv.Value.Any(i => i.Valor > 0)).Select(kv => (Contrato(kv.Key), kv.Value, f))).ToList();

        public FiltroInformeRendimentosResult FiltroInforme()
        {
            var r = new FiltroInformeRendimentosResult { Codigo = 1 };
            for (int ano = int.Parse(CompetenciaAtual()[..4]) - 1, fim = ano - 3; ano > fim; ano--)
            {
                var contratos = Pagos(ano).Select(p => p.t).Distinct().ToList();
                r.FiltroPesquisa.ListaAnoDisponivel.Add(ano.ToString());
                r.FiltroPesquisa.ListaTrabalhadorAno.Add(new TrabalhadorAnoInformeRendimentos
                {
                    Ano = ano,
                    ListaTrabalhadoresAtivos = contratos.Where(t => t.Desligamento == null).Select(t => new InformacoesTrabalhador { IdTrabalhador = t.IdTrabalhador, Nome = t.Nome }).ToList(),
                    ListaTrabalhadoresInativos = contratos.Where(t => t.Desligamento != null).Select(t => new InformacoesTrabalhador { IdTrabalhador = t.IdTrabalhador, Nome = t.Nome }).ToList()
                });
            }
            return r;
        }

        public ReciboFolhaResult Informe(string ano, long idTrabalhador)
        {
            var pagos = int.TryParse(ano, out var a) ? Pagos(a).Where(p => p.t.IdTrabalhador == idTrabalhador).ToList() : new();
            if (pagos.Count == 0)
                return new ReciboFolhaResult { Codigo = -1, Mensagem = $"Não há rendimentos do trabalhador no ano {ano}." };
            var t = pagos[0].t;
            var mensal = pagos.Where(p => !Eh13(p.f.Competencia)).ToList();
            var rescisao = t.Desligamento?.Data.Year == a ? t.Desligamento.ValorRescisao : 0;
            var linhas = new List<string>
            {
                $"Ano-calendário: {ano}", $"Fonte pagadora: {Dados.Empregador.Nome}\tCPF {Dados.Empregador.Cpf}", $"Beneficiário: {t.Nome}\tCPF {t.Cpf}", "",
                $"Rendimentos (salários)\t{Moeda(mensal.Sum(p => Soma(p.itens, TipoRubrica.Vencimento)))}",
                $"Verbas rescisórias\t{Moeda(rescisao)}",
                $"Descontos\t{Moeda(mensal.Sum(p => Soma(p.itens, TipoRubrica.Desconto)))}",
                $"13º salário (tributação exclusiva)\t{Moeda(pagos.Where(p => Eh13(p.f.Competencia)).Sum(p => Soma(p.itens, TipoRubrica.Vencimento)))}"
            };
            return new ReciboFolhaResult { Codigo = 1, ReciboFolha = new ReciboFolha { Competencia = ano, ReciboGerado = Pdf.Documento("Comprovante de Rendimentos Pagos", linhas) } };
        }

        // ---- vacations: 30 days per acquisition period, up to 10 of them sold ----
        public ListarTrabalhadorResult ListarTrabalhadores()
        {
            var r = new ListarTrabalhadorResult { Codigo = 1 };
            r.ListaTrabalhador.AddRange(Ativos.Select(t => new TrabalhadorResult(t.Cpf, t.Nome, t.IdContrato, t.Nis, EnumSituacaoTrabalhador.Ativo)));
            return r;
        }

        static PeriodoFeriasResult Periodo(Contrato t, FeriasProgramada x)
        {
            var venda = Math.Round(t.Salario / 30 * x.DiasVendidos * 4 / 3, 2);
            return new PeriodoFeriasResult
            {
                IdProgramacao = x.Id, DataInicio = x.Inicio, DataFim = x.Inicio.AddDays(x.Dias - 1), DiasVendidos = x.DiasVendidos, ValorDaVenda = venda,
                ValorTotal = Math.Round(t.Salario / 30 * x.Dias * 4 / 3, 2) + venda, DataLimitePagtoAntecipacao = x.DataPagamento, Tipo = 1
            };
        }

        public InformacoesPeriodoAquisitivoResult InfoPeriodo(long idContrato)
        {
            var t = Contrato(idContrato);
            var p = t?.Desligamento == null ? t?.PeriodoAquisitivo : null;
            if (p == null)
                return new InformacoesPeriodoAquisitivoResult { Codigo = -1, Mensagem = "Não há período aquisitivo de férias para este trabalhador." };
            var restantes = 30 - t.Ferias.Sum(x => x.Dias + x.DiasVendidos);
            var hoje = Inicio(CompetenciaAtual());
            var gozadas = t.Ferias.Select(x => Periodo(t, x)).Where(x => x.DataFim < hoje).OrderBy(x => x.DataFim).LastOrDefault();
            return new InformacoesPeriodoAquisitivoResult
            {
                Codigo = 1, IdPeriodoAquisitivo = p.Id, InicioPeriodoAquisitivo = p.Inicio, FimPeriodoAquisitivo = p.Fim,
                QuantidadeDiasRestantes = restantes, QuantidadeDiasDisponiveisVenda = Math.Max(0, Math.Min(10 - t.Ferias.Sum(x => x.DiasVendidos), restantes)),
                DataInicioUltimoPeriodoUsufruido = gozadas?.DataInicio ?? DateTime.MinValue, DataTerminoUltimoPeriodoUsufruido = gozadas?.DataFim ?? DateTime.MinValue,
                PeriodosFerias = t.Ferias.OrderBy(x => x.Inicio).Select(x => Periodo(t, x)).ToList(),
                ExistePeriodoAquisitivoVencidoSemGozo = restantes > 0 && p.Fim.AddYears(1) < hoje
            };
        }

        public ModelResult ProgramarFerias(long idPeriodo, long idContrato, string dataInicio, string dataPagamento, int dias, string vendeu)
        {
            var info = InfoPeriodo(idContrato);
            if (info.Codigo != 1 || info.IdPeriodoAquisitivo != idPeriodo)
                return new ModelResult { Codigo = -1, Mensagem = "Período aquisitivo não encontrado para este trabalhador." };
            if (!DateTime.TryParse(dataInicio, CultureInfo.InvariantCulture, DateTimeStyles.None, out var inicio) || !DateTime.TryParse(dataPagamento, CultureInfo.InvariantCulture, DateTimeStyles.None, out var pagamento))
                return new ModelResult { Codigo = -1, Mensagem = "Data inválida." };
            var vendidos = bool.TryParse(vendeu, out var v) && v ? info.QuantidadeDiasDisponiveisVenda : 0;
            var maximo = info.QuantidadeDiasRestantes - vendidos;
            if (dias <= 0 || dias > maximo)
                return new ModelResult { Codigo = -1, Mensagem = $"Programação de férias não concluída: o número de dias de férias deve ser igual ou inferior a {maximo}." };
            if (inicio.Date <= info.FimPeriodoAquisitivo)
                return new ModelResult { Codigo = -1, Mensagem = $"As férias devem começar depois do fim do período aquisitivo ({info.FimPeriodoAquisitivo:dd/MM/yyyy})." };
            if (info.PeriodosFerias.Any(x => inicio.Date <= x.DataFim && inicio.Date.AddDays(dias - 1) >= x.DataInicio))
                return new ModelResult { Codigo = -1, Mensagem = "O período informado coincide com férias já programadas." };
            Contrato(idContrato).Ferias.Add(new FeriasProgramada
            {
                Id = Dados.Contratos.SelectMany(t => t.Ferias).Select(x => x.Id).DefaultIfEmpty(8000).Max() + 1,
                Inicio = inicio.Date, Dias = dias, DiasVendidos = vendidos, DataPagamento = pagamento.Date
            });
            return new ModelResult { Codigo = 1 };
        }

        (Contrato t, FeriasProgramada x) Ferias(long idFerias) =>
            Dados.Contratos.SelectMany(t => t.Ferias.Select(x => (t, x))).FirstOrDefault(p => p.x.Id == idFerias);

        public ReciboFeriasResult ReciboFerias(long idFerias)
        {
            var (t, x) = Ferias(idFerias);
            if (x == null)
                return new ReciboFeriasResult { Codigo = -1, Mensagem = "Programação de férias não encontrada." };
            var p = Periodo(t, x);
            var linhas = new List<string>
            {
                $"Empregador: {Dados.Empregador.Nome}\tCPF {Dados.Empregador.Cpf}", $"Empregado: {t.Nome}\tCPF {t.Cpf}",
                $"Período aquisitivo: {t.PeriodoAquisitivo.Inicio:dd/MM/yyyy} a {t.PeriodoAquisitivo.Fim:dd/MM/yyyy}",
                $"Gozo: {p.DataInicio:dd/MM/yyyy} a {p.DataFim:dd/MM/yyyy} ({x.Dias} dias)", $"Pagamento até: {x.DataPagamento:dd/MM/yyyy}", "",
                $"Férias + 1/3 ({x.Dias} dias, salário {Moeda(t.Salario)})\t{Moeda(p.ValorTotal - p.ValorDaVenda)}",
                $"Abono pecuniário ({x.DiasVendidos} dias)\t{Moeda(p.ValorDaVenda)}", $"Valor total\t{Moeda(p.ValorTotal)}"
            };
            return new ReciboFeriasResult { Codigo = 1, ReciboFerias = Pdf.Documento("Recibo de Férias", linhas) };
        }

        public ModelResult ExcluirFerias(long idFerias)
        {
            var (t, x) = Ferias(idFerias);
            if (x == null)
                return new ModelResult { Codigo = -1, Mensagem = "Programação de férias não encontrada." };
            t.Ferias.Remove(x);
            return new ModelResult { Codigo = 1 };
        }

        // ---- termination: term and payment slip ----
        public ReciboFeriasResult Desligamento(long idContrato, bool guia)
        {
            var t = Contrato(idContrato);
            if (t?.Desligamento == null)
                return new ReciboFeriasResult { Codigo = -1, Mensagem = "Não há desligamento para este contrato." };
            var d = t.Desligamento;
            var linhas = new List<string> { $"Empregador: {Dados.Empregador.Nome}\tCPF {Dados.Empregador.Cpf}", $"Empregado: {t.Nome}\tCPF {t.Cpf}",
                $"Admissão: {t.Admissao:dd/MM/yyyy}\tDesligamento: {d.Data:dd/MM/yyyy}", $"Último salário\t{Moeda(t.Salario)}", $"Valor da rescisão\t{Moeda(d.ValorRescisao)}", "" };
            if (!guia)
                return new ReciboFeriasResult { Codigo = 1, ReciboFerias = Pdf.Documento("Termo de Rescisão do Contrato de Trabalho", linhas) };
            var c = d.Data.ToString("yyyyMM");
            var partes = ComposicaoDAE(d.ValorRescisao);
            var barras = CodigoBarras(c, partes.Sum(p => p.valor));
            linhas.AddRange(partes.Select(p => $"{p.codigo} {Desmembramento.RetornaTipo(p.codigo.ToString())}\t{Moeda(p.valor)}"));
            linhas.AddRange(new[] { $"Valor total do documento\t{Moeda(partes.Sum(p => p.valor))}", "", $"Código de barras: {barras}" });
            return new ReciboFeriasResult { Codigo = 1, ReciboFerias = Pdf.Documento("DAE Rescisório", linhas, barras) };
        }

        // ---- push device and web modules ----
        public ModelResult CadastrarDispositivo(string sessao, string token, string plataforma)
        {
            if (string.IsNullOrEmpty(token))
                return new ModelResult { Codigo = -1, Mensagem = "Token do dispositivo não informado." };
            Dispositivos.RemoveAll(d => d.Token == token);
            Dispositivos.Add(new Dispositivo(Sessoes[sessao], token, plataforma));
            return new ModelResult { Codigo = 1 };
        }

        public TokenWebviewResult TokenWeb(string modulo, string baseUrl)
        {
            if (modulo != "UrlAdmissao" && modulo != "UrlGestaoEmpregado")
                return new TokenWebviewResult { Codigo = -1, Mensagem = "Módulo web desconhecido." };
            var token = Guid.NewGuid().ToString("N");
            TokensWeb[token] = modulo;
            return new TokenWebviewResult { Codigo = 1, UrlLoginTokenWebview = $"{baseUrl}/web/{modulo}?token={token}" };
        }

        /// <summary>The module's page, or null when the token is unknown, used or for another module.</summary>
        public string PaginaWeb(string modulo, string token)
        {
            if (token == null || !TokensWeb.Remove(token, out var m) || m != modulo)
                return null;
            string H(string s) => WebUtility.HtmlEncode(s);
            var cab = $"<p>Empregador: {H(Dados.Empregador.Nome)} - CPF {Dados.Empregador.Cpf}</p>";
            if (modulo == "UrlAdmissao")
                return Html("Admitir empregado", cab + $"<p>Empregados ativos: {Ativos.Count()}</p><form><label>CPF do novo empregado <input name=\"cpf\"></label></form>");
            var linhas = Dados.Contratos.Select(t => $"<li>{H(t.Nome)} - " + (t.Desligamento == null
                ? $"salário {Moeda(t.Salario)}" + string.Concat(t.Ferias.Select(x => $" <a href=\"/web/Imprimir/ReciboFerias?idFerias={x.Id}\">Recibo de férias {x.Inicio:dd/MM/yyyy}</a>"))
                : $"desligado em {t.Desligamento.Data:dd/MM/yyyy} <a href=\"/web/Imprimir/TermoRescisao?idContrato={t.IdContrato}\">Termo de rescisão</a>"
                  + $" <a href=\"/web/Desligamento/DesligamentoComum/GerarGuiaFGTS?idContrato={t.IdContrato}\">Guia de pagamento</a>") + "</li>");
            return Html("Gestão dos empregados", cab + "<ul>" + string.Concat(linhas) + "</ul>");
        }

        public static string Html(string titulo, string corpo) =>
            $"<!DOCTYPE html><html lang=\"pt-BR\"><head><meta charset=\"utf-8\"><title>{titulo}</title></head><body><h1>{titulo}</h1>{corpo}</body></html>";
    }
}
