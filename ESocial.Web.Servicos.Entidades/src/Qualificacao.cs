/*
 * Qualification codes with fixed, gapped numbers (16, 46, up to 125), and Nenhum is 0. Once a
 * value is cast to int only the number remains, so renumbering a member would change what existing
 * numbers mean.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum Qualificacao
    {
        Nenhum = 0,
        Titular = 16,
        Arrendatario = 46,
        Comodatario = 50,
        Dono = 57,
        Meeiro = 65,
        Parceiro = 68,
        Proprietario = 70,
        Condomino = 108,
        Acampado = 116,
        Assentado = 117,
        ExtrativistaSeringueiro = 118,
        Foreiro = 119,
        Mariscador = 120,
        PescadorArtesanal = 121,
        PosseiroPossuidor = 122,
        ProfissionalLiberalAutonomo = 123,
        Usufrutuario = 124,
        Outras = 125
    }
}
