/*
 * Request for all creditor preferences of one actor, given by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAllActorCreditorPreferencesRequest : IRequest
{
    public required int ActorId { get; set; }
}
