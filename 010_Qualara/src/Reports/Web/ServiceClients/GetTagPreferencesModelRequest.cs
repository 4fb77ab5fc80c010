using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	/// <summary>
	/// Gets the tag preferences model; the summary below explains how an unset organizational unit
	/// is resolved.
	/// </summary>
	public class GetTagPreferencesModelRequest : IRequest
	{
		/// <summary>
		/// If this is not specified, returns the level for the current login's organization unit.
		/// If settingLevel specified, but not organizationalUnitId, then this is taken as the default value for the organizationalUnitId.
		/// </summary>
		public Optional<int> OrganizationalUnitId { get; set; }

		/// <summary>
		/// When this is set and OrganizationalUnitId is not, it also supplies the organizational
		/// unit.
		/// </summary>
		public Optional<LevelId> SettingLevel { get; set; }
		public required string TagSystemName { get; set; }
	}
}
