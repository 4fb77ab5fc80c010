/*
 * Holds configuration setting names as strings, each built with nameof so every key equals its own
 * property name; the values are fixed at type initialization and are read-only.
 */
namespace Qualara.Core.Config
{
	public static class ConfigKeys
	{
		public static string BuildTag { get; } = nameof(BuildTag);
		public static string BuildBranch { get; } = nameof(BuildBranch);
		public static string BuildCommitsCount { get; } = nameof(BuildCommitsCount);
		public static string BuildCommitHash { get; } = nameof(BuildCommitHash);
		public static string DeploymentName { get; } = nameof(DeploymentName);
		public static string DeploymentServiceName { get; } = nameof(DeploymentServiceName);
		public static string BaseUrl { get; } = nameof(BaseUrl);
		public static string DataFolder { get; } = nameof(DataFolder);
		public static string DbConnectionString { get; } = nameof(DbConnectionString);

		public static string PerformanceFullLogThresholdInMs { get; } = nameof(PerformanceFullLogThresholdInMs);
	}
}
