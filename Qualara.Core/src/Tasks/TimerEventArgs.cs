/*
 * Tick event data with no payload; both timers pass the shared Empty instance.
 */
namespace Qualara.Core.Tasks
{
    public class TimerEventArgs
    {
        public TimerEventArgs()
        {
        }

        public static readonly TimerEventArgs Empty = new TimerEventArgs();
    }
}
