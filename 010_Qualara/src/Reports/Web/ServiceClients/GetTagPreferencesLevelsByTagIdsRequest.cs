using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	/// <summary>
	/// Batch form of the by-tag level lookup, taking tag ids.
	/// </summary>
	public class GetTagPreferencesLevelsByTagIdsRequest : IRequest
	{
		/// <summary>
		/// If this is not specified, returns the level for the current login’s organization unit.
		/// </summary>
		public Optional<int> OrganizationalUnitId { get; set; }
		public required IList<int> TagIds { get; set; }
	}
}
