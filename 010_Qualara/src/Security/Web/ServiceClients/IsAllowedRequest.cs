/*
 * Asks whether a trustee holds a named permission on an entity within its unit. TrusteeId is
 * Optional.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

public class IsAllowedRequest : IRequest
{
	public required EntityReferenceWithUnit EntityReferenceWithUnit { get; set; }

	public required string PermissionTypeSystemName { get; set; }

	public Optional<int> TrusteeId { get; set; }
}
