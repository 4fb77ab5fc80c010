/*
 * Request carrying two required strings, CompanyId and TenantId, and the compiler rejects any
 * initializer that omits either one.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetIsValidBCMicrosoftCloudCompanyIdRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required string CompanyId { get; set; }
    public required string TenantId { get; set; }
}
