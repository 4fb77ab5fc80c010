namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>
  /// A client that shares one throttle across every plan it executes.
  /// </summary>
  public interface IThrottledBulkClient
  {
    /// <summary>
    /// Sharing one throttle keeps parallel plans from together overrunning the service.
    /// </summary>
    IBulkThrottle Throttle { get; }
  }
}
