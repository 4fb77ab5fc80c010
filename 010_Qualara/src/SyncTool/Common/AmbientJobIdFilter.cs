using Hangfire;
using Hangfire.Common;
using Hangfire.Server;

namespace Qualara.SyncTool.Common;

/// <summary>
/// Server-level filter: publishes the running background job's identifier into the
/// per-thread <see cref="HangfireAmbient"/> slot around every performance, so
/// any code the job calls can read it without any API-signature change.
/// Outside a background job the slot stays empty.
/// </summary>
public sealed class AmbientJobIdFilter : JobFilterAttribute, IServerFilter
{
	public void OnPerforming(PerformingContext filterContext)
	{
		// The recurring-job identifier is read from the job parameter and is empty for jobs not
		// started by a schedule.
		HangfireAmbient.SetJobId(filterContext?.BackgroundJob?.Id, filterContext?.GetJobParameter<string>("RecurringJobId"));
	}

	public void OnPerformed(PerformedContext filterContext)
	{
		// Cleared after every performance so a pooled worker thread never carries the previous
		// job's identifier.
		HangfireAmbient.Clear();
	}
}
