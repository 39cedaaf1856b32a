/*
 * Holds a description and a value that is kept as ready-made text.
 */
namespace eSocialEmpregador.EntidadesSimplificadas.DTO
{
    public class DynamicGridViewItemDTO
    {
        public string Descricao { get; set; }

        public string ValorFormatado { get; set; }
    }
}
