/*
 * Asks whether Pattern is unique as a unit display name under the given parent.
 * ParentOrganizationalUnitId must be set but may be null.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class IsOrganizationalUnitDisplayNameUniqueRequest : IIsStringUniqueRequest
{
		public Optional<List<int>> IdsToExclude { get; set; }

		public required int? ParentOrganizationalUnitId { get; set; }
		
		public required string Pattern { get; set; }
}
