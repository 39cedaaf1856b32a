/*
 * Worker base holding a numeric CPF; the protected constructor means only derived types can create
 * instances.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public class Trabalhador
    {
        protected Trabalhador() { }

        public virtual long Cpf { get; set; }
    }
}
