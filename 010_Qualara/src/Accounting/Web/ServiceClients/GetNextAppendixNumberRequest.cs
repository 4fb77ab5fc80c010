/*
 * Request carrying one required DraftId integer that every initializer must set.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetNextAppendixNumberRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int DraftId { get; set; }
}
