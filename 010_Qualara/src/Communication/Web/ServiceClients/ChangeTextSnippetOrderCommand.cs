/*
 * Command that changes the order of one text snippet item in an organizational unit, with the
 * direction given as an InheritanceListItemOrderChangeDirection; all three values are required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class ChangeTextSnippetOrderCommand : ICommand
{
	public required int ItemId { get; set; }

	public required InheritanceListItemOrderChangeDirection OrderChangeDirection { get; set; }

	public required int OrganizationalUnitId { get; set; }
}
