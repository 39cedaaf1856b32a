namespace ESocial.Web.Servicos.Entidades
{
    public partial class EmpregadorWeb
    {
        /// <summary>
        /// e-CPF/e-CNPJ certificate sent as a file (its content is kept in base64).
        /// </summary>
        public bool IsCertificadoE1() => !string.IsNullOrEmpty(CertificadoDigitalBase64);

        /// <summary>
        /// A3 certificate (token or card): only its thumbprint reaches the server.
        /// </summary>
        public bool IsCertificadoA3() => !string.IsNullOrEmpty(ThumbPrint) && string.IsNullOrEmpty(CertificadoDigitalBase64);

        /// <summary>
        /// Certificate of a CPF or CNPJ registration carrying both the file and its thumbprint.
        /// </summary>
        public bool IsCertificadoE2CpfCnpj() => !string.IsNullOrEmpty(ThumbPrint) && IsCertificadoE1()
            && (TipoInscricao == TipoInscricao.Cpf || TipoInscricao == TipoInscricao.Cnpj);
    }
}
