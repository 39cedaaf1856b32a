// Stand-in for Plugin.FirebasePushNotification: keeps the topics the app subscribes to.
using System.Collections.Generic;
using System.Linq;

namespace Plugin.FirebasePushNotification
{
    public interface IFirebasePushNotification
    {
        string[] SubscribedTopics { get; }
        void Subscribe(string[] topics);
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationImplementation();

        class FirebasePushNotificationImplementation : IFirebasePushNotification
        {
            readonly List<string> topics = new List<string>();

            public string[] SubscribedTopics
            {
                get { lock (topics) return topics.ToArray(); }
            }

            public void Subscribe(string[] topics)
            {
                // The topics are only recorded in memory and nothing is subscribed with Firebase,
                // unlike the plugin.
                lock (this.topics)
                    this.topics.AddRange(topics.Where(t => !this.topics.Contains(t)).Distinct());
            }
        }
    }
}
