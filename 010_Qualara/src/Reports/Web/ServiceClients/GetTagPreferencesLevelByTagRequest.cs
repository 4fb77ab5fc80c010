using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Reports.Web.ServiceClients
{
	/// <summary>
	/// Looks up a tag preferences level by the tag's system name.
	/// </summary>
	public class GetTagPreferencesLevelByTagRequest : IRequest
	{
		/// <summary>
		/// If this is not specified, returns the level for the current login's organization unit.
		/// </summary>
		public Optional<int> OrganizationalUnitId { get; set; }
		public required string TagSystemName { get; set; }
	}
}
