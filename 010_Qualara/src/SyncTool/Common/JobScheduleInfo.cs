namespace Qualara.SyncTool.Common;

/// <summary>One recurring job as the schedule grid shows it.</summary>
public class JobScheduleInfo
{
	public string JobId { get; set; }
	public string CronExpression { get; set; }
	public string CronDescription { get; set; }
	public string JobState { get; set; }
	public DateTime? LastExecutionTime { get; set; }
	public DateTime? NextExecutionTime { get; set; }
}
