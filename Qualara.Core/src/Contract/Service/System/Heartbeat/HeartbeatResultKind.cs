/*
 * Heartbeat outcomes. Numbering starts at 1, so the default value 0 matches neither member.
 */
namespace Qualara.Core.Contract.Service.System.Heartbeat
{
	public enum HeartbeatResultKind
	{
		Success = 1,
		SessionIdMismatch = 2
	}
}
