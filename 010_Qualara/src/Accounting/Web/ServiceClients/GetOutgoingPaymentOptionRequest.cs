/*
 * Request holding one required integer Id, which every object initializer must set.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetOutgoingPaymentOptionRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int Id { get; set; }
}
