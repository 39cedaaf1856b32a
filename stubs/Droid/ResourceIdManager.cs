// Stand-in for Android.Runtime.ResourceIdManager (Mono.Android), which the generated Resource class calls
// to fix up the resource ids of referenced Android libraries; this head has none to fix up.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
