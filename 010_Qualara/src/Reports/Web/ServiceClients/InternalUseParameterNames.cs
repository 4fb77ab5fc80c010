/*
 * Parameter key for an access token, compiled into callers as a const.
 */
#nullable enable

namespace Qualara.Reports.Web.ServiceClients
{
	public static class InternalUseParameterNames
	{
		public const string AccessToken = "accessToken";
	}
}
