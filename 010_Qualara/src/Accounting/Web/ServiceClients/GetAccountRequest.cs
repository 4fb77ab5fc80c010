/*
 * Request model that names a single account by its required integer Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountRequest : IRequest
{
    public required int Id { get; set; }
}
