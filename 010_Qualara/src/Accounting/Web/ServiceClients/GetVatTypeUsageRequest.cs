/*
 * Request carrying one required VatTypeId integer that callers must supply.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetVatTypeUsageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int VatTypeId { get; set; }
}
