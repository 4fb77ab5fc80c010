/*
 * Asks for one group. QueryBy is required, while the id, name and settings flag are Optional and
 * may stay unset.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

public class GetGroupRequest : IRequest 
{
	public Optional<int> GroupId { get; set; }

	public Optional<bool> IncludeSettings { get; set; }

	public Optional<string> Name { get; set; }

	public required QueryGroupBy QueryBy { get; set; }
}
