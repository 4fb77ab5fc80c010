/*
 * Exposes fixed string keys, named for cookies, as compile-time constants. A const value is copied
 * into the calling assemblies at compile time, so changing one means those callers must be
 * rebuilt.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Client
{
	[PublicModel]
	public static class CoreCookieNames
	{
		public const string GatewayUrlKey = "_gateway_Url_";
		public const string AppVersionKey = "_app_version_";
		public const string AppNameKey = "_app_name_";
		public const string IsClientUiProductionModeEnabled = "_is_client_ui_production_mode_enabled_";
	}
}
