/*
 * Request for the BCMicrosoftCloud journals of one company, given by required tenant and company
 * Ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetBCMicrosoftCloudJournalsRequest : IRequest
{
    public required string CompanyId { get; set; }

    public required string TenantId { get; set; }
}
