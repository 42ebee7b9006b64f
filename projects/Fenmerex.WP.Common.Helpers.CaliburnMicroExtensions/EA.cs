/*
 * Static shortcuts that fetch Caliburn.Micro's event aggregator from the IoC locator on every call
 * and use it to publish, subscribe or unsubscribe.
 */
using Caliburn.Micro;

namespace Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions
{
    public static class EA
    {
        public static void Publish<T>(T instance)
        {
            var ea = IoC.Get<IEventAggregator>();
            var publishing = ea.PublishOnUIThreadAsync(instance);
            // The publish task is not awaited, so only a failure that has already happened is
            // rethrown here through GetResult.
            if (publishing.IsFaulted)
                publishing.GetAwaiter().GetResult();
        }

        public static void Subscribe(object instance)
        {
            var ea = IoC.Get<IEventAggregator>();
            ea.SubscribeOnPublishedThread(instance);
        }
        public static void Unsubscribe(object instance)
        {
            var ea = IoC.Get<IEventAggregator>();
            ea.Unsubscribe(instance);
        }
    }
}
