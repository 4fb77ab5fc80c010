using Hangfire;
using Hangfire.Storage.SQLite;
using Qualara.SyncTool.Common.Session;

namespace Qualara.SyncTool.Common
{
    /// <summary>
    /// The desktop's scheduler: Hangfire with its storage in the program's data folder (schedule.db), so the
    /// schedule outlasts a restart, and a server in this process, so recurring jobs run while the program is open.
    /// <see cref="ScheduleClient"/> does the storage work.
    /// </summary>
    public class HangfireSchedulerController
    {
        private readonly Model _model;
        private ScheduleClient _client;
        private BackgroundJobServer _server;

        public HangfireSchedulerController(Model model)
        {
            _model = model;
        }

        /// <summary>No dashboard is hosted by this process.</summary>
        public string DashboardUrl => null;

        public bool TryInitializeScheduler()
        {
            try
            {
                var folder = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QualaraSyncTool"));
                // The queue is polled each second (the storage's default is 15 s), so "Run now" starts at once as before.
                GlobalConfiguration.Configuration.UseSQLiteStorage(Path.Combine(folder.FullName, "schedule.db"), new SQLiteStorageOptions { QueuePollInterval = TimeSpan.FromSeconds(1) });
                GlobalJobFilters.Filters.Add(new AmbientJobIdFilter());
                _server = new BackgroundJobServer();
                _client = new ScheduleClient(JobStorage.Current);
                return true;
            }
            catch (Exception ex)
            {
                _model.AddError("The scheduler could not be started: " + ex.Message);
                return false;
            }
        }

        public void LoadJobs() => Show(_client.ListJobs());

        public async Task LoadJobsAsync() => Show(await Task.Run(() => _client.ListJobs()));

        public string EnqueueJobNow(string settingsFile, string valueSetName) => _client.EnqueueJobNow(settingsFile, valueSetName);

        public void ScheduleRecurringJob(string jobId, string settingsFile, string valueSetName, string cronExpression) =>
            _client.ScheduleRecurringJob(jobId, settingsFile, valueSetName, cronExpression);

        public void RemoveRecurringJob(string jobId) => _client.RemoveRecurringJob(jobId);

        /// <summary>
        /// A plain description of a five-field cron expression ("0 2 * * *" is "At 02:00, every day"),
        /// or a note that it isn't one.
        /// </summary>
        public static string GetCronDescription(string cronExpression)
        {
            var fields = (cronExpression ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length != 5)
            {
                return "Not a cron expression (minute hour day month weekday)";
            }
            string Every(string field, string unit) => field == "*" ? null
                : field.StartsWith("*/") ? $"every {field.Substring(2)} {unit}s" : $"{unit} {field}";
            var (minute, hour, day, month, weekday) = (fields[0], fields[1], fields[2], fields[3], fields[4]);
            var time = int.TryParse(minute, out var m) && int.TryParse(hour, out var h)
                ? $"At {h:00}:{m:00}"
                : string.Join(", ", new[] { Every(minute, "minute") ?? "Every minute", Every(hour, "hour") }.Where(it => it != null));
            var days = new[] { Every(day, "day"), Every(month, "month"), weekday == "*" ? null : $"weekday {weekday}" }.Where(it => it != null).ToList();
            return time + ", " + (days.Count == 0 ? "every day" : string.Join(", ", days));
        }

        private void Show(IEnumerable<ScheduledJob> jobs)
        {
            _model.ScheduledJobs.Clear();
            foreach (var job in jobs)
            {
                _model.ScheduledJobs.Add(new JobScheduleInfo
                {
                    JobId = job.JobId,
                    CronExpression = job.Cron,
                    CronDescription = job.CronDescription,
                    JobState = job.State,
                    LastExecutionTime = job.LastRun,
                    NextExecutionTime = job.NextRun,
                });
            }
        }
    }
}
