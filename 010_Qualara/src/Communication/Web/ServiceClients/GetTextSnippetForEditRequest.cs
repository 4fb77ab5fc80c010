/*
 * Request that names, by required Id, one text snippet to load for editing.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetTextSnippetForEditRequest : IRequest
{
    public required int Id { get; set; }
}
