/*
 * Takes monitoring events for logging, one event per call.
 */
namespace Qualara.Core.Monitoring
{
	public interface IMonitoringLog
	{
		void Log(MonitoringEvent monitoringEvent);
	}
}
