/*
 * Asks for the parent chain of the unit given by OrganizationalUnitId.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetOrganizationalUnitsParentChainRequest : IRequest
{
	public required int OrganizationalUnitId { get; set; }
}
