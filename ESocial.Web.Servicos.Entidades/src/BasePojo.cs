/*
 * Base type whose long Id can be assigned only by itself and its subclasses.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public class BasePojo
    {
        public long Id { get; protected set; }
    }


}
