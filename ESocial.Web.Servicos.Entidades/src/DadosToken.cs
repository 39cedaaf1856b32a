namespace ESocial.Web.Servicos.Entidades
{
    /// <summary>
    /// Values used to issue a token: identifier, client IP and certificate in Base64.
    /// </summary>
    public class DadosToken
    {
        public string Ni { get; set; }
        public string Ip { get; set; }
        public string CertificadoBase64 { get; set; }
    }
}
