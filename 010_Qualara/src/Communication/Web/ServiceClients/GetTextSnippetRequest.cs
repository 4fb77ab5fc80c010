/*
 * Request that names one text snippet by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetTextSnippetRequest : IRequest
{
    public required int Id { get; set; }
}
