/*
 * Maps eSocial payroll item codes, each written as the text "eSocial" followed by four digits, to
 * short Portuguese labels for display. The constructor creates an empty dictionary and fills it
 * through CarregarLista, so every instance holds the same fixed table from the moment it exists.
 * DescricaoReduzida is the only read path: it looks a key up and returns its label, or the text
 * "Erro" when the key is absent. No member removes or replaces entries once they are loaded.
 */
using System.Collections.Generic;

namespace eSocialEmpregador.Utils
{
    public class NomesRubricasReduzidos : INomesRubricasReduzidos
    {
        /// <summary>
        /// Keyed by the full code string, prefix included; the default string comparer is ordinal
        /// and case-sensitive, so "eSocial1000" matches but "ESOCIAL1000" or "1000" do not. Values
        /// may repeat across keys, so a label cannot be turned back into a single code:
        /// "Adiantamento férias" belongs to 1900, 5029 and 5030.
        /// </summary>
        Dictionary<string, string> _listaNomesAbreviados;

        /// <summary>
        /// Loads the whole table eagerly, so a lookup on a new instance never sees a partial list.
        /// </summary>
        public NomesRubricasReduzidos()
        {
            _listaNomesAbreviados = new Dictionary<string, string>();
            // Must follow the dictionary's creation, since CarregarLista adds into the existing
            // field. Calling CarregarLista again on the same instance throws ArgumentException at
            // its first Add, because "eSocial1000" is already present.
            CarregarLista();
        }

        /// <summary>
        /// Inserts every code with Dictionary.Add, which throws ArgumentException on a key already
        /// present, so a code added twice makes the constructor fail and no instance is created.
        /// Entries run in ascending code order only for reading; lookup does not depend on
        /// insertion order. The trailing comments describe each code's scope and are not part of
        /// the stored label.
        /// </summary>
        public void CarregarLista()
        {
            // The 1000 block holds base pay and related remuneration labels; 1040 and 5020 both
            // read "Adiantamento de salário", so the label alone does not tell which code produced
            // it.
            _listaNomesAbreviados.Add("eSocial1000", "Salário"); // Vencimento Base
            _listaNomesAbreviados.Add("eSocial1010", "Salário in natura"); // Alimentação indevida, In natura (Própria/terceiros) Concessão feita pela empresa para própria atividade fim
            _listaNomesAbreviados.Add("eSocial1020", "Comissões"); //Comissões habituais
            _listaNomesAbreviados.Add("eSocial1030", "Sobreaviso"); // Piquete (escala de sobreaviso/plantão)
            _listaNomesAbreviados.Add("eSocial1040", "Adiantamento de salário"); // adiantamento de salário (dia 15) ou o que não for desconto de férias ou 13º salário (decorre de adiantamento de rubrica) - TABELA 04 
            _listaNomesAbreviados.Add("eSocial1099", "Remuneração"); // totalizadora
            // The 1100 block holds overtime variants from 1100 to 1120 and night premium at 1130
            // and 1131, followed by the 1140 and 1150 rest-interval entries.
            _listaNomesAbreviados.Add("eSocial1100", "Horas extras"); // computam como calculo da sétima e oitava horas (SJT) TABELA 14
            _listaNomesAbreviados.Add("eSocial1101", "HE Norturas");//Extraordinárias noturnas
            _listaNomesAbreviados.Add("eSocial1102", "HE em dobro");
            _listaNomesAbreviados.Add("eSocial1103", "HE noturnas em dobro");
            _listaNomesAbreviados.Add("eSocial1110", "HE de comissões");
            _listaNomesAbreviados.Add("eSocial1120", "HE banco horas");
            _listaNomesAbreviados.Add("eSocial1130", "Adicional noturno");
            _listaNomesAbreviados.Add("eSocial1131", "Adicional noturno em dobro");
            _listaNomesAbreviados.Add("eSocial1140", "Intervalo repouso, não integral"); // Intervalo para repouso ou Alimentação Art. 71 § 4º CLT - Tabela 21 //Intervalo para repouso ou alimentação, não usufruído. (Art. 71 § 4o CLT)
            _listaNomesAbreviados.Add("eSocial1150", "Intervalo entre jornadas, não inregral");// Intervalo entre Jornadas Art. 66 CLT) Tabela 21
            // The 1200 block holds the weekly rest entries: 1200 stores the full name, while 1210
            // to 1220 use the short form DSR followed by the base item.
            _listaNomesAbreviados.Add("eSocial1200", "Descanso Semanal Remunerado");
            _listaNomesAbreviados.Add("eSocial1210", "DSR sobre Horas Extras");
            _listaNomesAbreviados.Add("eSocial1211", "DSR sobre Adicional Noturno");
            _listaNomesAbreviados.Add("eSocial1212", "DSR sobre Adicional de Viagem");
            _listaNomesAbreviados.Add("eSocial1213", "DSR sobre comissões");
            _listaNomesAbreviados.Add("eSocial1220", "DSR em dobro");
            // 1300 to 1350 hold additional-pay labels such as insalubridade, periculosidade,
            // length of service, transfer and travel, with 1350 as the catch-all.
            _listaNomesAbreviados.Add("eSocial1300", "Insalubridade");
            _listaNomesAbreviados.Add("eSocial1310", "Periculosidade");
            _listaNomesAbreviados.Add("eSocial1320", "Tempo de serviço");// Anuênio, triênio Quinquênio Adicional por tempo de serviço Anuidade Biênio
            _listaNomesAbreviados.Add("eSocial1330", "Adicional de transferência");//Abono por permanência no serviço público prestado em regiões de baixa densidade demográfica.
            _listaNomesAbreviados.Add("eSocial1340", "Adicional de viagem");
            _listaNomesAbreviados.Add("eSocial1350", "Outros adicionais");
            _listaNomesAbreviados.Add("eSocial1400", "Quebra de caixa");
            _listaNomesAbreviados.Add("eSocial1410", "Gratificações");
            _listaNomesAbreviados.Add("eSocial1420", "Gratificação de função");
            _listaNomesAbreviados.Add("eSocial1430", "Prêmios");
            _listaNomesAbreviados.Add("eSocial1500", "Gorjetas");
            _listaNomesAbreviados.Add("eSocial1510", "Direitos intelectuais");
            _listaNomesAbreviados.Add("eSocial1520", "Gueltas");
            _listaNomesAbreviados.Add("eSocial1550", "Vale-Transporte"); //Vale-Transporte (para informar a parte do trabalhador)
            _listaNomesAbreviados.Add("eSocial1600", "Abonos");//Abono Natal ou Indenização Abono família
            _listaNomesAbreviados.Add("eSocial1610", " PIS/PASEP");// Abono PIS/PASEP Abono PASEP
            _listaNomesAbreviados.Add("eSocial1620", "Abono legal");
            // 1701 and 1711 repeat the labels of 1700 and 1710 with "(INSS)" appended, so each
            // pair differs only by that suffix.
            _listaNomesAbreviados.Add("eSocial1700", "Salário maternidade");
            _listaNomesAbreviados.Add("eSocial1701", "Salário maternidade (INSS)");
            _listaNomesAbreviados.Add("eSocial1710", "13º Salário maternidade");
            _listaNomesAbreviados.Add("eSocial1711", "13º Salário maternidade (INSS)");
            _listaNomesAbreviados.Add("eSocial1720", "Salário-família");
            _listaNomesAbreviados.Add("eSocial1721", "Salário-família retroativo");
            _listaNomesAbreviados.Add("eSocial1730", "Salário-família - Complemento");
            // 1740 to 1755 pair a base label with its 13º salário variant, the higher code of each
            // pair adding the suffix.
            _listaNomesAbreviados.Add("eSocial1740", "Salário base afastamento acidentário");
            _listaNomesAbreviados.Add("eSocial1745", "Salário base afastamento acidentário – 13º Salário");
            _listaNomesAbreviados.Add("eSocial1750", "Salário base do serviço militar obrigatório");
            _listaNomesAbreviados.Add("eSocial1755", "Salário base do serviço militar obrigatório - 13º Salário");
            // The 1800 block holds 13th-salary labels; 1800 here and 5040 further down differ only
            // in the letter case of "adiantamento", so an exact text comparison treats them as
            // different labels.
            _listaNomesAbreviados.Add("eSocial1800", "13º salário - Adiantamento");
            _listaNomesAbreviados.Add("eSocial1810", "13º salário");
            _listaNomesAbreviados.Add("eSocial1820", "13º salário complementar");
            _listaNomesAbreviados.Add("eSocial1830", "13º salário - Parcela final");
            _listaNomesAbreviados.Add("eSocial1840", "Insuficiência de saldo");
            // The 1900 block holds vacation, travel-allowance, transfer-cost and reimbursement
            // labels.
            _listaNomesAbreviados.Add("eSocial1900", "Adiantamento férias");
            _listaNomesAbreviados.Add("eSocial1901", "Adiantamento 1/3 sobre férias");
            _listaNomesAbreviados.Add("eSocial1910", "Férias - Gozadas no mês");
            _listaNomesAbreviados.Add("eSocial1920", "Férias - Adicional 1/3 sobre férias");
            _listaNomesAbreviados.Add("eSocial1930", "Férias - Abono");
            _listaNomesAbreviados.Add("eSocial1940", "Férias - Adicional 1/3 sobre abono");
            _listaNomesAbreviados.Add("eSocial1950", "Férias - O dobro na vigência do contrato");
            _listaNomesAbreviados.Add("eSocial1955", "Abono férias - O dobro");
            _listaNomesAbreviados.Add("eSocial1960", "Diárias viagem - até 50%");
            _listaNomesAbreviados.Add("eSocial1970", "Diárias viagem acima de 50%");
            _listaNomesAbreviados.Add("eSocial1980", "Ajuda de custo de transferência");
            _listaNomesAbreviados.Add("eSocial1990", "Reembolsos diversos");
            // 2020 reuses the 1990 label; the two keys stay distinct entries, and since only keys
            // must be unique, a repeated label raises no error.
            _listaNomesAbreviados.Add("eSocial2020", "Reembolsos diversos");
            _listaNomesAbreviados.Add("eSocial2030", "Participação nos lucros");
            _listaNomesAbreviados.Add("eSocial2100", "Estagiários - Bolsa");
            _listaNomesAbreviados.Add("eSocial2110", "Numerário");
            _listaNomesAbreviados.Add("eSocial2120", "Honorários");
            _listaNomesAbreviados.Add("eSocial2130", "Pró-labore");
            // 2130 and 2131 both map to "Pró-labore", another repeated label.
            _listaNomesAbreviados.Add("eSocial2131", "Pró-labore");
            // The 3000 block holds labels such as saldo de salários, aviso prévio, férias vencidas
            // and proporcionais and several indemnities, a number of which name rescisão or
            // extinção do contrato.
            _listaNomesAbreviados.Add("eSocial3000", "Saldo de salários");
            _listaNomesAbreviados.Add("eSocial3010", "13º salário - aviso prévio");
            _listaNomesAbreviados.Add("eSocial3020", "13º salário proporcional");
            _listaNomesAbreviados.Add("eSocial3030", "Aviso prévio");
            _listaNomesAbreviados.Add("eSocial3040", "Férias vencidas - dobro - rescisão");
            _listaNomesAbreviados.Add("eSocial3050", "Férias proporcionais");
            _listaNomesAbreviados.Add("eSocial3060", "Férias vencidas");
            _listaNomesAbreviados.Add("eSocial3065", "Férias sobre o aviso prévio indenizado");
            _listaNomesAbreviados.Add("eSocial3070", "Adicional de 1/3 sobre férias");
            _listaNomesAbreviados.Add("eSocial3080", "Indenização art. 9º lei nº 7.238/84");
            _listaNomesAbreviados.Add("eSocial3090", "Indenização  art. 14 da lei nº 5.889/1973");
            _listaNomesAbreviados.Add("eSocial3100", "Indenização pela extinção do contrato");
            _listaNomesAbreviados.Add("eSocial3110", "Multa por atraso na rescisão");
            _listaNomesAbreviados.Add("eSocial3120", "Indenização quebra de estabilidade");
            // The 3500 block holds Diferença labels; 3502 and 3508 store the identical text
            // "Diferença de férias gozadas".
            _listaNomesAbreviados.Add("eSocial3500", "Diferença de remuneração mensal");
            _listaNomesAbreviados.Add("eSocial3501", "Diferença de 13º salário");
            _listaNomesAbreviados.Add("eSocial3502", "Diferença de férias gozadas");
            _listaNomesAbreviados.Add("eSocial3503", "Diferença de verbas indenizatórias");
            _listaNomesAbreviados.Add("eSocial3504", "Diferença salário maternidade (INSS)");
            _listaNomesAbreviados.Add("eSocial3505", "Diferença salário maternidade - 13º salário (INSS)");
            _listaNomesAbreviados.Add("eSocial3506", "Diferença auxílio-doença acidentário (INSS)");
            _listaNomesAbreviados.Add("eSocial3507", "Diferença salário serviço militar obrigatório");
            _listaNomesAbreviados.Add("eSocial3508", "Diferença de férias gozadas");
            _listaNomesAbreviados.Add("eSocial3509", "Diferença do adicional de 1/3 sobre férias gozadas");
            _listaNomesAbreviados.Add("eSocial3510", "Diferença de abono de férias");
            _listaNomesAbreviados.Add("eSocial3511", "Diferença do adicional de 1/3 sobre abono pecuniário");
            _listaNomesAbreviados.Add("eSocial3512", "Diferença da dobra de férias na vigência do contrato");
            _listaNomesAbreviados.Add("eSocial3513", "Diferença da dobra de abono pecuniário de férias");
            // Codes from 5000 up hold labels such as unserved notice, fines, advances taken back,
            // faltas, atrasos, pensão, sindical contributions, insurance, INSS and imposto de
            // renda.
            _listaNomesAbreviados.Add("eSocial5000", "Aviso prévio não cumprido");
            _listaNomesAbreviados.Add("eSocial5010", "Multa da extinção do contrato");
            _listaNomesAbreviados.Add("eSocial5020", "Adiantamento de salário");
            _listaNomesAbreviados.Add("eSocial5029", "Adiantamento férias");
            _listaNomesAbreviados.Add("eSocial5030", "Adiantamento férias");
            _listaNomesAbreviados.Add("eSocial5031", "Desconto de férias gozadas/abono pecuniário");
            _listaNomesAbreviados.Add("eSocial5040", "13º salário - adiantamento");
            _listaNomesAbreviados.Add("eSocial5041", "13º salário - Desconto do pagamento");
            _listaNomesAbreviados.Add("eSocial5045", "13º salário - Desconto remuneração zerada");
            _listaNomesAbreviados.Add("eSocial5048", "13º salário complementar - Desconto");
            _listaNomesAbreviados.Add("eSocial5050", "Atrasos");
            _listaNomesAbreviados.Add("eSocial5060", "Faltas");
            _listaNomesAbreviados.Add("eSocial5070", "DSR sobre faltas e atrasos");
            _listaNomesAbreviados.Add("eSocial5080", "Estagiários - Faltas e atrasos");
            _listaNomesAbreviados.Add("eSocial5090", "Vale-Transporte - Desconto");
            _listaNomesAbreviados.Add("eSocial5095", "Vale-Transporte - pago a maior");
            _listaNomesAbreviados.Add("eSocial5098", "Desconto do adiantamento");

            _listaNomesAbreviados.Add("eSocial5099", "Desconto de adiantamento de férias");// retido com saldo a maior
            _listaNomesAbreviados.Add("eSocial5100", "Alimentação - Desconto");
            // 5110 to 5113 split alimony by base (monthly, 13th, vacation, PLR); the 5190 to 5193
            // income-tax entries repeat the same split.
            _listaNomesAbreviados.Add("eSocial5110", "Pensão Alimentícia - Mensal");
            _listaNomesAbreviados.Add("eSocial5111", "Pensão Alimentícia - 13° salário");
            _listaNomesAbreviados.Add("eSocial5112", "Pensão Alimentícia - Férias");
            _listaNomesAbreviados.Add("eSocial5113", "Pensão Alimentícia - PLR");
            _listaNomesAbreviados.Add("eSocial5120", "Sindical - Compulsória");
            _listaNomesAbreviados.Add("eSocial5121", "Sindical - Associativa");
            _listaNomesAbreviados.Add("eSocial5122", "Sindical - Assistencial");
            _listaNomesAbreviados.Add("eSocial5123", "Sindical - Confederativa");
            _listaNomesAbreviados.Add("eSocial5140", "Danos causados");
            _listaNomesAbreviados.Add("eSocial5150", "Previdência privada");
            _listaNomesAbreviados.Add("eSocial5160", "Seguro de Vida");
            _listaNomesAbreviados.Add("eSocial5165", "Assistência Médica");
            _listaNomesAbreviados.Add("eSocial5166", "Assistência Médica e/ou Odontológica");
            _listaNomesAbreviados.Add("eSocial5170", "Habitação");
            // 5180 to 5188 hold INSS entries; 5182 and 5183 are a vacation provision and its
            // compensation.
            _listaNomesAbreviados.Add("eSocial5180", "INSS");
            _listaNomesAbreviados.Add("eSocial5181", "INSS sobre 13º");
            _listaNomesAbreviados.Add("eSocial5182", "Provisão de INSS - Férias");
            _listaNomesAbreviados.Add("eSocial5183", "Compensação de provisão de INSS - Férias");
            _listaNomesAbreviados.Add("eSocial5186", "INSS - SENAT");
            _listaNomesAbreviados.Add("eSocial5188", "INSS - SEST");
            _listaNomesAbreviados.Add("eSocial5190", "Imposto de renda");
            _listaNomesAbreviados.Add("eSocial5191", "Imposto de renda- Férias");
            _listaNomesAbreviados.Add("eSocial5192", "Imposto de renda - 13° salário");
            _listaNomesAbreviados.Add("eSocial5193", "Imposto de renda - PLR");
            _listaNomesAbreviados.Add("eSocial5199", "Decisão judicial");
            _listaNomesAbreviados.Add("eSocial5500", "Diferença de descontos indenizatórios");
            // The 5550 block holds Devolução labels; 5551 and 5554 both refer to the 13th, one
            // written out as "13º salário" and one as "13º".
            _listaNomesAbreviados.Add("eSocial5550", "Devolução de remuneração mensal");
            _listaNomesAbreviados.Add("eSocial5551", "Devolução de 13º salário");
            _listaNomesAbreviados.Add("eSocial5552", "Devolução de férias");
            _listaNomesAbreviados.Add("eSocial5553", "Devolução de verbas indenizatórias");
            _listaNomesAbreviados.Add("eSocial5554", "Devolução de 13º");
            // The 9500 block holds the dependent and PSO labels and is the last range loaded.
            _listaNomesAbreviados.Add("eSocial9500", "Dependente - Remuneração Mensal");
            _listaNomesAbreviados.Add("eSocial9501", "Dependente - 13° salário");
            _listaNomesAbreviados.Add("eSocial9502", "Dependente - Férias");
            _listaNomesAbreviados.Add("eSocial9510", "PSO - Mensal");
            _listaNomesAbreviados.Add("eSocial9511", "PSO - Férias");
        }

        /// <summary>
        /// Returns the label for a full key such as "eSocial1100", giving "Horas extras"; the bare
        /// digits "1100" find nothing and yield "Erro". A null codigo makes TryGetValue throw
        /// ArgumentNullException rather than return "Erro".
        /// </summary>
        public string DescricaoReduzida(string codigo)
        {
            if(!_listaNomesAbreviados.TryGetValue(codigo, out string descricaoRubrica))
            {
                // No stored label equals "Erro", so callers can test for this text to detect an
                // unknown code; a missing key never throws here.
                descricaoRubrica = "Erro";
            }

            return descricaoRubrica;
        }
    }
}
