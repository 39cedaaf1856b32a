/*
 * Topic names, one general and one per mobile platform, visible only inside this assembly.
 */
namespace eSocialEmpregador.Enums
{
    enum EnumTopic
    {
        all,
        ios,
        android,
    }
}
