/*
 * Push message payload with no fields of its own.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintLastCardTransactionMessagePayload :IPushMessagePayload
{
}
