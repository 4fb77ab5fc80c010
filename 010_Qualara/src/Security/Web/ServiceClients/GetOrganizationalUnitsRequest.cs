/*
 * Filters organizational units by ids to include or exclude and by whether archived ones count.
 * All three are Optional.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetOrganizationalUnitsRequest : IRequest 
{
	public Optional<IList<int>> Ids { get; set; }

	public Optional<IList<int>> IdsToExclude { get; set; }

	public Optional<bool> IncludeArchived { get; set; }
}
