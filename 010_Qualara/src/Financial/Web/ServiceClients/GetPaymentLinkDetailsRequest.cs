/*
 * Request keyed by a Guid link id together with the tenant name it belongs to.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPaymentLinkDetailsRequest : IRequest
{
    public required Guid LinkExternalId { get; set; }
    public required string TenantName { get; set; }
}
