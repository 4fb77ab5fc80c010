/*
 * Push payload with no members, so the type alone carries the message.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CancelLatestCardTransactionMessagePayload : IPushMessagePayload, IPolymorphicModel
{
}
