/*
 * Asks whether a filtered IP address is unique within one organizational unit.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class IsFilteredIpAddressUniqueRequest : IRequest
{
	public required string IpAddress { get; set; }

	public required int OrganizationalUnitId { get; set; }
}
