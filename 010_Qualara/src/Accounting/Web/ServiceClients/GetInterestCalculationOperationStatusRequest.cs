/*
 * Request carrying one required integer Id, which every initializer must supply.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetInterestCalculationOperationStatusRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int Id { get; set; }
}
