// Stand-in for Prism.DryIoc.PrismApplication (Prism.DryIoc.Forms 8): the application base class of
// the app. Prism's DryIoc container is replaced by the Microsoft.Extensions.DependencyInjection one
// that PrismApplicationBase (in the Prism.Forms stand-in) builds.
using Prism.Ioc;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication() : this(null)
        {
        }

        protected PrismApplication(IPlatformInitializer platformInitializer) : base(platformInitializer)
        {
        }
    }
}
