/*
 * Request that identifies one loyalty program by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetLoyaltyProgramRequest : IRequest
{
    public required int Id { get; set; }
}
