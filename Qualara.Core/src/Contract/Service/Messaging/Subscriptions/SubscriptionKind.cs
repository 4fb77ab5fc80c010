/*
 * Subscription kinds about missed messages, with explicit numeric values from 0 to 2.
 */
namespace Qualara.Core.Contract.Service.Messaging.Subscriptions
{
	public enum SubscriptionKind
	{
		ReceiveMissed = 0,
		IgnoreMissed = 1,
		ReceiveMissedSinceFirstSubscription = 2
	}
}
