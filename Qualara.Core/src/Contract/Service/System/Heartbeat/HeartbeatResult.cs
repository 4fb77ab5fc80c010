/*
 * Result of a heartbeat as a kind value, exposed through two shared instances.
 */
namespace Qualara.Core.Contract.Service.System.Heartbeat
    ;

public class HeartbeatResult
{
    /// <summary>
    /// These instances are shared by every caller; because Kind has a private setter, outside code
    /// cannot change them.
    /// </summary>
    public static readonly HeartbeatResult Success
        = new HeartbeatResult { Kind = HeartbeatResultKind.Success };

    public static readonly HeartbeatResult SessionIdMismatch
        = new HeartbeatResult { Kind = HeartbeatResultKind.SessionIdMismatch };

    public HeartbeatResultKind Kind { get; private set; }
}
