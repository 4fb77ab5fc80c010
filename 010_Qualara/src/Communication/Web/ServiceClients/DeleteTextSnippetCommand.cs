/*
 * Command deleting a text snippet, given both its entity id and its organizational unit id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class DeleteTextSnippetCommand : ICommand
{
	public required int EntityId { get; set; }

	public required int OrganizationalUnitId { get; set; }
}
