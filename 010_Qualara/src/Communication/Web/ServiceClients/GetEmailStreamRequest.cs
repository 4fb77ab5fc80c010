/*
 * Request naming one email by its Id, which every initializer must set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetEmailStreamRequest : IRequest
{
    public required int Id { get; set; }
}
