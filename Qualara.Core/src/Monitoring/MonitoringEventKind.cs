/*
 * Kinds of monitoring event; only the end of a service call is defined.
 */
namespace Qualara.Core.Monitoring
{
	public enum MonitoringEventKind
	{
		ServiceCallEnded
	}
}
