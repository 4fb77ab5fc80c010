/*
 * Request with no members for appendixes that carry reservations.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAppendixesWithReservationsRequest : IRequest
{
}
