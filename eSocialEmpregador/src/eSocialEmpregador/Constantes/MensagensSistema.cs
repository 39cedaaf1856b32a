/*
 * User-facing texts for the app, kept as public string constants in one static class so every
 * screen uses the same wording. They fall into groups by feature: connectivity, biometric login,
 * credential login, payroll load and close, salary changes, vacation scheduling, receipts and
 * documents, and session and general errors. Texts that end in a question are confirmations
 * awaiting a yes or no, and the rest are notices. Several texts hold {0}, {1} or {2} placeholders
 * and must be filled by formatting before they are shown.
 */
namespace eSocialEmpregador.Constantes
{
    public static class MensagensSistema
    {
        /// <summary>
        /// The app's display name rather than a message; its value differs from the constant's
        /// name, so search by value when tracing where it appears.
        /// </summary>
        public const string eSocialEmpregador = "eSocial Doméstico";
        /// <summary>
        /// Shown when no data connection is active; the text names no operation, so it fits any
        /// call.
        /// </summary>
        public const string MSG_SEM_CONEXAO = "Sem conexão de dados ativa.";
        /// <summary>
        /// Both biometric switch notices say the change takes effect on the next entry into the
        /// app, not in the current session.
        /// </summary>
        public const string MSG_BIOMETRIA_HABILITADA = "Você poderá acessar o sistema utilizando a Biometria na próxima vez em que você entrar no aplicativo.";
        public const string MSG_BIOMETRIA_DESABILITADA = "O acesso ao sistema utilizando a Biometria será desabilitado na próxima vez que você entrar no aplicativo.";
        /// <summary>
        /// Fallback notice when biometrics are not recognised: it tells the user to type the
        /// password and press the button captioned Acessar.
        /// </summary>
        public const string MSG_BIOMETRIA_NAO_IDENTIFICADA = "Informações biométricas não identificadas. Digite a senha e clique em Acessar para entrar no aplicativo.";
        /// <summary>
        /// Validation texts for the two login forms: CPF plus password, and the access code field.
        /// </summary>
        public const string MSG_LOGIN_USUARIO_OU_SENHA_OBRIGATORIO = "Campos CPF e Senha são obrigatórios.";
        public const string MSG_LOGIN_CODIGO_ACESSO_OBRIGATORIO = "Campo Código de Acesso é obrigatório.";
        /// <summary>
        /// Generic login failure, separate from the Login Único error further down.
        /// </summary>
        public const string MSG_LOGIN_ERRO_GERAL = "Não foi possível efetuar login no momento, tente novamente mais tarde.";
        public const string MSG_LOGOUT_CONFIRMACAO = "Deseja sair do aplicativo?";
        /// <summary>
        /// Both texts warn that the user is about to leave for the web environment, one to create
        /// an access code and one to recover the code or password.
        /// </summary>
        public const string MSG_CADASTRAR_NA_WEB = "Você será direcionado para o ambiente web para gerar o código de acesso.";
        public const string MSG_RECUPERAR_CODIGO_SENHA = "Você será direcionado para o ambiente web para recuperar seu código de acesso ou senha.";
        public const string MSG_FOLHA_ERRO_CARGA = "Não foi possível carregar a folha de pagamento. Tente mais tarde ou utilize a aplicação web.";
        public const string MSG_FOLHA_VAZIA = "A folha deste período não possui trabalhadores.";
        /// <summary>
        /// Says the December payroll stays unavailable until the 13th-salary payroll has been
        /// closed.
        /// </summary>
        public const string MSG_FOLHA_DEZEMBRO_INDIPONIVEL = "A folha de dezembro somente estará disponível após o encerramento da folha de 13º salário";
        public const string MSG_FOLHA_ENCERRAR_PERGUNTA = "Deseja realmente encerrar a folha?";
        /// <summary>
        /// Refuses closing while any active worker lacks pay data, and asks for pay for all active
        /// workers first.
        /// </summary>
        public const string MSG_ERRO_ENCERRAR_FOLHA = "Existem trabalhadores ativos sem informação de remuneração. Antes de encerrar a folha você precisa informar a remuneração de todos os trabalhadores ativos!";
        public const string MSG_FOLHA_ENCERRADA_SUCESSO = "A folha foi encerrada com sucesso!";
        public const string MSG_FOLHA_ENCERRADA_ERRO = "A folha não foi encerrada, um erro ocorreu, favor tentar novamente mais tarde";
        /// <summary>
        /// Confirms that the DAE barcode was copied to the clipboard.
        /// </summary>
        public const string MSG_CODIGO_BARRAS_DAE_AREATRANSFERENCIA = "O código de barras do DAE foi copiado para a área de transferência";
        public const string MSG_FOLHA_EDITAR_ERRO = "A folha não foi editada, um erro ocorreu, favor tentar novamente mais tarde.";
        public const string MSG_SALARIO_EDITAR_ERRO = "O Salário não foi editado, um erro ocorreu, favor tentar novamente mais tarde.";
        /// <summary>
        /// Three placeholders in order: the person whose salary changes, the new monthly amount,
        /// and the start date. For example, a name, "R$ 1.500,00" and a start date read as: that
        /// person's salary becomes R$ 1.500,00 per month from that date. Passing fewer than three
        /// arguments to string.Format throws FormatException.
        /// </summary>
        public const string MSG_SALARIO_EDITAR_PERGUNTA = "O Salário de {0} passará a ser de {1} por mês a partir de {2}. Confirma a alteração?";
        /// <summary>
        /// The edit question and the edit success text each take one placeholder, the employee
        /// named in the text.
        /// </summary>
        public const string MSG_FOLHA_EDITAR_PERGUNTA = "Deseja realmente editar a folha do empregado {0}?";
        public const string MSG_FOLHA_EDITAR_SUCESSO = "A folha do empregado {0} foi editada com sucesso!";
        /// <summary>
        /// Rejects R$ 0,01 for the pay field named by {0}, and asks for another value before the
        /// edit can go on.
        /// </summary>
        public const string MSG_FOLHA_EDITAR_AVISO_UM_CENTAVO = "O valor R$ 0,01 não é um valor válido para o campo {0}. Digite outro valor para prosseguir com a edição da folha.";
        public const string MSG_FOLHA_REABRIR_PERGUNTA = "Deseja realmente reabrir a folha?";
        public const string MSG_FOLHA_REABRIR_SUCESSO = "A folha foi reaberta com sucesso!";
        /// <summary>
        /// Salary change validation texts: invalid date, invalid amount, and an amount equal to the
        /// current salary.
        /// </summary>
        public const string MSG_ERRO_DATA_INVALIDA = "A data para alteração de salário não é uma data válida.";
        public const string MSG_ERRO_NOVO_SALARIO_INVALIDO = "O novo valor de salário não é um valor válido.";
        public const string MSG_ERRO_NOVO_SALARIO_INALTERADO = "O novo salário é igual ao salário atual. Favor digitar um novo salário diferente do salário atual.";
        public const string MSG_REAJUSTAR_SALARIO_ERRO = "Ocorreu um erro ao tentar reajustar o salário do empregado, favor tentar novamente mais tarde.";
        public const string MSG_REAJUSTAR_SALARIO = "Salário do empregado reajustado com sucesso.";
        public const string MSG_LISTA_REAJUSTAR_SALARIO_VAZIA = "Nenhum empregado disponível para reajuste de salário.";
        /// <summary>
        /// This text and MSG_LISTA_TRABALHADORES_FERIAS_ERRO carry the same wording, so either
        /// constant shows the same notice.
        /// </summary>
        public const string MSG_LISTA_TRABALHADORES_FERIAS = "Ocorreu um erro ao tentar programar as férias do empregado, favor tentar novamente mais tarde.";
        public const string MSG_LISTA_TRABALHADORES_FERIAS_VAZIA = "Nenhum empregado disponível para programação de férias.";
        public const string MSG_LISTA_TRABALHADORES_FERIAS_ERRO = "Ocorreu um erro ao tentar programar as férias do empregado, favor tentar novamente mais tarde.";        
        /// <summary>
        /// {0} and {1} are the start and end of the acquisition period; the text says the next
        /// period opens only after every available vacation day has been taken.
        /// </summary>
        public const string MSG_RESUMO_PROGRAMACAO_FERIAS_INFO = "O período aquisitivo utilizado é de {0} a {1}. O próximo período somente será disponibilizado para programação após o gozo de todos os dias de férias disponíveis.";
        /// <summary>
        /// {0} is the employee and {1} the date before which overdue vacations exist; older open
        /// periods are sent to the full web application.
        /// </summary>
        public const string MSG_RESUMO_PROGRAMACAO_FERIAS_FERIAS_VENCIDAS = "O(A) empregado(a) {0} tem férias vencidas anteriores ao dia {1}. Para programação de períodos anteriores em aberto, utilize a ferramenta completa na aplicação web no www.gov.br/esocial.";
        public const string MSG_VALORES_PAGOS_ERRO = "Não foi possível exibir a lista de Valores Pagos, favor tentar novamente mais tarde.";
        public const string MSG_VALORES_PAGOS_VAZIO = "Não foi localizado nenhum valor pago até o momento para esta competência.";
        public const string MSG_DETALHAR_FOLHA__ERRO = "Não foi possível detalhar a folha do empregado, um erro ocorreu, favor tentar novamente mais tarde";
        public const string MSG_EMITIR_RECIBO_ERRO = "O recibo do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde";
        /// <summary>
        /// Texts of this kind ask the user to enable the app's storage permission, called Memória
        /// here, in the phone settings; each document kind has one, next to its plain failure text.
        /// </summary>
        public const string MSG_EMITIR_RECIBO_ERRO_MEMORIA = "Para obter o recibo do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.";
        public const string MSG_EMITIR_RECIBO_FERIAS_ERRO = "O recibo de férias do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde";
        public const string MSG_EMITIR_RECIBO_FERIAS_ERRO_MEMORIA = "Para obter o recibo de férias do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.";
        public const string MSG_EMITIR_INFORME_RENDIMENTO_ERRO = "O informe de rendimentos do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde";
        public const string MSG_EMITIR_INFORME_RENDIMENTO_ERRO_MEMORIA = "Para obter o informe de rendimentos do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.";
        /// <summary>
        /// Shown when the chosen year has no income statement at all, as opposed to a failed
        /// emission.
        /// </summary>
        public const string MSG_EMITIR_INFORME_RENDIMENTO_ANO_SEM_INFORME = "Não existe informe de rendimentos para este ano.";
        public const string MSG_CARREGAR_LISTA_FOLHA_ERRO = "Ocorreu um erro ao carregar a lista das folhas, favor tentar novamente mais tarde.";
        public const string MSG_PRIVILEGIO_ESCRITA_ERRO_GUIA_PAGAMENTO = "Para obter a Guia de Pagamento habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.";
        public const string MSG_INFORMACOES_NAO_ENCONTRADAS = "Não foi possível obter informações no servidor.";
        /// <summary>
        /// Same text as MSG_INFORMACOES_NAO_ENCONTRADAS, plus a request to log in again.
        /// </summary>
        public const string MSG_INFORMACOES_NAO_ENCONTRADAS_TOKEN = "Não foi possível obter informações no servidor. Favor logar novamente";
        /// <summary>
        /// Session-ended notice; StatusRetornoServico.SESSAO_EXPIRADA matches it in meaning, though
        /// nothing here links the two.
        /// </summary>
        public const string MSG_SESSAO_EXPIRADA = "A sessão foi finalizada. Favor executar o login novamente.";
        public const string MSG_ERRO_GERAL = "Ocorreu um erro ao tentar efetuar a operação. Tente novamente mais tarde.";
        /// <summary>
        /// States that the 13th-salary payroll allows only salary changes.
        /// </summary>
        public const string MSG_INFO_DECIMO_TERCEIRO = "A folha de 13º terceiro só permite alteração de salário.";
        public const string MSG_ERRO_INICIAR_TELA_INICIAL_FERIAS = "Ocorreu um problema ao carregar as informações desta programação de férias.";
        public const string MSG_PROGRAMAR_FERIAS_CONFIRMACAO = "Deseja realmente programar as férias?";
        public const string MSG_EXCLUIR_FERIAS_CONFIRMACAO = "Deseja realmente excluir esta programação de férias?";
        public const string MSG_ERRO_EXCLUIR_FERIAS = "Ocorreu um erro ao tentar excluir as férias. Tente novamente mais tarde.";
        /// <summary>
        /// {0} is the maximum number of vacation days; the text reports that scheduling stopped
        /// because more days were requested.
        /// </summary>
        public const string MSG_PROGRAMAR_FERIAS_ERRO_DIAS = "Programação de férias não concluída: o número de dias de férias deve ser igual ou inferior a {0}.";
        public const string MSG_PROGRAMAR_FERIAS_ERRO = "Ocorreu um erro na programação das ferias, por favor tente novamente mais tarde";
        public const string MSG_PROGRAMAR_FERIAS_SUCESSO = "Férias programadas com sucesso!";
        /// <summary>
        /// A confirmation, not an error: days scheduled past the limit date are paid double, and
        /// the user may still accept.
        /// </summary>
        public const string MSG_PROGRAMAR_FERIAS_EXCEDE_LIMITE = "Atenção: o período selecionado ultrapassa a data limite em que as férias devem ser usufruídas. Os dias de férias programados após essa data serão pagos em dobro. Confirma a programação de férias?";
        public const string MSG_EMITIR_TERMO_RECISAO = "Para obter o termo de recisão do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.";
        public const string MSG_EMITIR_TERMO_RECISAO_ERRO = "O termo de recisão do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde";
        public const string MSG_EMITIR_DAE_RECIOSORIO = "Para obter o DAE recisório do empregado habilite a permissão Memória do aplicativo eSocial Doméstico nas configurações do celular.";
        public const string MSG_EMITIR_DAE_RECISORIO_ERRO = "O DAE recisório do empregado não foi emitido, um erro ocorreu, favor tentar novamente mais tarde";
        public const string MSG_ERRO_LOGIN_UNICO = "Ocorreu um erro no processo de Login Único. Tente novamente mais tarde.";
        /// <summary>
        /// Device registration for informative messages failed; the text tells the user another
        /// attempt comes on the next access.
        /// </summary>
        public const string MSG_ERRO_CADASTRO_DISPOSITIVO = "Não foi possível cadastrar seu dispositivo para receber mensagens informativas do eSocial. Não se preocupe, no próximo acesso tentaremos novamente.";
        public const string MSG_ERRO_EXIBIR_WEBVIEW = "Não foi possível exibir as informações, por favor tente novamente mais tarde.";
    }
}
