/*
 * Request for BCMicrosoftCloud dimension values, naming the tenant, the company and the dimension
 * code as required strings.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetBCMicrosoftCloudDimensionValuesRequest : IRequest
{
    public required string CompanyId { get; set; }

    public required string DimensionCode { get; set; }

    public required string TenantId { get; set; }
}
