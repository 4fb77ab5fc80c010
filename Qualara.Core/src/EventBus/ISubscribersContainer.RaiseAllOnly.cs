/*
 * Internal contract that passes one event to all subscribers it holds.
 */
namespace Qualara.Core.EventBus
{
	internal interface ISubscribersContainer
	{
		void RaiseAll(IEvent eventInfo);
	}
}
