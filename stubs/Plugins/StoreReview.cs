// Stand-in for Plugin.StoreReview: there is no app store here, so reviews are not supported.
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        Task RequestReview(bool testMode);
    }

    public static class CrossStoreReview
    {
        public static bool IsSupported => false;

        public static IStoreReview Current { get; } = new StoreReviewImplementation();

        class StoreReviewImplementation : IStoreReview
        {
            /// <summary>With no store, there is nothing to ask.</summary>
            public Task RequestReview(bool testMode) => Task.CompletedTask;
        }
    }
}
