namespace Qualara.Core.Tasks
{
    public class TimerConfig
    {
        public TimerConfig()
        {
        }

        /// <summary>
        /// A due time of -1 equals Timeout.Infinite, so the timer stays disarmed until started.
        /// </summary>
        public TimerConfig(int periodInMilliseconds)
            : this(-1, periodInMilliseconds)
        {
        }

        public TimerConfig(int dueTimeInMilliseconds, int periodInMilliseconds)
        {
            PeriodInMilliseconds = periodInMilliseconds;
            DueTimeInMilliseconds = dueTimeInMilliseconds;
        }

        public const int DefaultPeriodInMs = 1000;

        public int PeriodInMilliseconds { get; set; }

        public int DueTimeInMilliseconds { get; set; }

        /// <summary>
        /// Shared mutable instance. TimerService starts with it; its Start and Stop leave the
        /// config unchanged.
        /// </summary>
        public static readonly TimerConfig Default = new TimerConfig(-1, DefaultPeriodInMs);
    }
}
