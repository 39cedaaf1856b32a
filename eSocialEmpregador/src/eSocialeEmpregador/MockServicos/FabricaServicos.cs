/*
 * Creates the eSocial service object by reflection, instantiating a class named by a full type
 * string from this factory's own assembly.
 */
using eSocialeEmpregador.Servicos;
using System.Reflection;

namespace eSocialeEmpregador.MockServicos
{
    public class FabricaServicos
    {

        #region Fields

        /// <summary>
        /// Must be the full type name, namespace included, for CreateInstance to find it.
        /// </summary>
        private static string NomeClasseConcreta = "eSocialEmpregador.MockServicos.ServicosEsocialMock";

        #endregion Fields

        #region Methods

        public static IServicosEsocial CriarObjServico()
        {
            var assembly = typeof(FabricaServicos).GetTypeInfo().Assembly;
            // CreateInstance calls the parameterless constructor.
            return (IServicosEsocial)assembly.CreateInstance(NomeClasseConcreta);
        }

        #endregion Methods
    }
}
