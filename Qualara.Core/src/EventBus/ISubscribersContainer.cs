/*
 * Non-generic view of a per-type subscriber list, so EventBus can store and raise containers of
 * different event types.
 */
namespace Qualara.Core.EventBus
{
    internal interface ISubscribersContainer 
    {
        void RaiseAll(IEvent eventInfo);
        void Remove(object subscriptionKey);
    }
}
