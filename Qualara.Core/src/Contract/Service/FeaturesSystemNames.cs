/*
 * Holds the feature names that the Feature attributes on API services refer to, as the diagnostic,
 * messaging and system services show. Two of the names carry a Gateway. prefix.
 */
namespace Qualara.Core.Contract.Service
{
	public static class FeaturesSystemNames
	{
		public const string ServiceRegistry = "Gateway.ServiceRegistry";
		public const string TokenRegistry = "Gateway.TokenRegistry";
		public const string System = "System";
		public const string Messaging = "Messaging";
		public const string EavFields = "EavFields";
		public const string Fields = "Fields";
		public const string UiPreferences = "UiPreferences";
		public const string TenantDeployment = "TenantDeployment";
	}
}
