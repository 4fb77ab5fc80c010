/*
 * Request that names one incoming email category by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetIncomingEmailCategoryRequest : IRequest
{
    public required int Id { get; set; }
}
