namespace eSocialEmpregador.Entidades
{
    /// <summary>
    /// Classe: ItemMenu
    /// Desc.: Criado para a listagem do menu lateral esquerdo
    /// </summary>
    public class ItemMenu
    {
        /// <summary>
        /// Text shown for the item in the side menu.
        /// </summary>
        public string Titulo { get; set; }

        public string Icone { get; set; }

        /// <summary>
        /// Refere-se ao tipo de operação a ser performada pelo sistema.
        /// </summary>
        public int Tipo { get; set; }

        /// <summary>
        /// Refere-se a página a ser redirecionada pelo sistema
        /// </summary>
        public string NavigationPage { get; set; }

        /// <summary>
        /// Address used by the item, alongside or instead of NavigationPage.
        /// </summary>
        public string Url { get; set; }
            
    }
}
