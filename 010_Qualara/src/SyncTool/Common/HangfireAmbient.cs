namespace Qualara.SyncTool.Common;

/// <summary>
/// The identifier of the background job that runs on this thread (set by <see cref="AmbientJobIdFilter"/>);
/// empty outside a job.
/// </summary>
public static class HangfireAmbient
{
	private static readonly AsyncLocal<(string JobId, string RecurringJobId)> Current = new();

	public static string JobId => Current.Value.JobId;

	public static string RecurringJobId => Current.Value.RecurringJobId;

	public static void SetJobId(string jobId, string recurringJobId) => Current.Value = (jobId, recurringJobId);

	public static void Clear() => Current.Value = default;
}
