namespace Qualara.SyncTool.OleDbConnector
{
    /// <summary>
    /// Helper that periodically pumps the watchdog heartbeat for an operation.
    /// Used around long-running operations (xlsx_str_v2 loading, CSV Bulk Copy)
    /// so the watchdog does not treat a healthy long-running file as a hang.
    /// </summary>
    public sealed class WatchdogHeartbeatPump : System.IDisposable
    {
        private readonly System.Threading.Timer _timer;

        public WatchdogHeartbeatPump(string opId, System.TimeSpan interval)
        {
            // The first beat fires immediately (due time zero), then every interval on a
            // thread-pool thread; a null opId makes each beat a no-op.
            _timer = new System.Threading.Timer(_ => WatchdogRunner.Heartbeat(opId), null,
                System.TimeSpan.Zero, interval);
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
